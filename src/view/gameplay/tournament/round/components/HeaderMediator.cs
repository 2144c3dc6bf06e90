/*
 * On registration, passes the lobby's selected game to the Header view so the header title matches
 * the game being played.
 */
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.model.tournament.api;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.gameplay.tournament.round.components
{
	public class HeaderMediator : EventMediator
	{
		[Inject]
		public ITournamentGameplayModel TournamentModel { get; set; }

		[Inject]
		public Header View { get; set; }

		[Inject]
		public ILobbyModel LobbyModel { get; set; }

		public override void OnRegister()
		{
			View.SetTemplate(LobbyModel.SelectedGame);
		}
	}
}
