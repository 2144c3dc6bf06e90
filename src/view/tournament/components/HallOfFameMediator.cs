/*
 * Fills the hall-of-fame panel with the top three tournament players for the selected game. On
 * registration it sends a top-3 rating request to the tournament service; the response gives the
 * view its users and starts loading their images, while Start hands over the default user texture.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.service.network.api;
using strange.extensions.mediation.impl;
using System.Linq;
using UnityEngine;

namespace com.telrania.dice.legends.view.tournament.components
{
    public class HallOfFameMediator : Mediator
    {
        [Inject(ApplicationContext.Variable.DefaultUserImage)]
        public Texture2D DefaultUserImage { get; set; }

        [Inject]
        public HallOfFameView View { get; set; }        

        [Inject]
        public IGameServer GameServer { get; set; }

        [Inject]
        public ILobbyModel LobbyModel { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            GameServer.SendRequest<GetTopRatingTournamentRequest, GetTopRatingTournamentResponse>(
                    ServiceType.TOURNAMENT,
                    new GetTopRatingTournamentRequest(LobbyModel.SelectedGame.Id, TopRatingLimitType.TOP_3),
                    OnTop3Received);
        }

        /// <summary>
        /// Start is Unity's first-frame call for this component; the injected default image is
        /// assigned to the view's DefaultImage.
        /// </summary>
        public void Start()
        {
            View.DefaultImage = DefaultUserImage;
        }

        private void OnTop3Received(GetTopRatingTournamentResponse top3)
        {
            View.SetUsers(top3.TopUserRating.ToList());
            View.LoadImages();
        }
    }
}
