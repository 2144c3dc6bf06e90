/*
 * Keeps the tournament bar in step with the rating list. Each change assigns zero-based places,
 * fills one row per player and scrolls to the local player. Avatars load once per user through the
 * user service, a null cache entry marks a request in flight, and the loaded texture is applied to
 * whichever row shows that user when it arrives.
 */
using System.Linq;
using System.Collections.Generic;
using com.telrania.dice.legends.model.tournament.api;
using com.telrania.dice.legends.service.userservice.api;

using strange.extensions.mediation.impl;
using Sfs2X.Entities;

namespace com.telrania.dice.legends.view.gameplay.tournament.round.components
{
	public class TournamentBarMediator : Mediator
	{
		[Inject]
		public IUserService UserService { get; set; }
		[Inject]
		public ITournamentGameplayModel TournamentModel { get; set; }
		[Inject]
		public TournamentBar View { get; set; }

		private readonly IDictionary<User, UnityEngine.Texture2D> _userImageCache = new Dictionary<User, UnityEngine.Texture2D>();

		public override void OnRegister()
		{
			TournamentModel.RatingListChanged += OnRatingListChanged;
		}

		public override void OnRemove()
		{
			TournamentModel.RatingListChanged -= OnRatingListChanged;
		}

		public void OnRatingListChanged(IEnumerable<IPlayerRating> players)
		{
			// Reuses the sequence if it is already a list, which avoids enumerating it a second
			// time.
			var ratings = players as IList<IPlayerRating> ?? players.ToList();
			for(var i = 0; i < ratings.Count; i++)
			{
				var player = ratings[i];
				player.Place = i;

				if(player.User.IsItMe)
				{
					View.ScrollToPlayer(i);
				}

				var container = View.GetPlayerContainer(i);
				container.SetPlayer(player);
				UpdateImage(player, container);
			}
		}

		private void UpdateImage(IPlayerRating player, TournamentPlayerInfo container)
		{
			UnityEngine.Texture2D texture;
			// A cached null means the load is still pending, so nothing is drawn and no new
			// request is made.
			if (_userImageCache.TryGetValue(player.User, out texture))
			{
				if(texture != null)
				{
					container.SetImage(texture);
				}
			}
			else
			{
				_userImageCache.Add(player.User, null);
				UserService.GetUserImage(player.Image, t => PlayerImageLoaded(player.User, t));
			}
		}

		private void PlayerImageLoaded(User user, UnityEngine.Texture2D texture)
		{
			_userImageCache[user] = texture;
			// Rows may have been reassigned since the request, so the row is found by matching the
			// user at load time. Only the first match is updated.
			for(var i = 0; i < View.ContainerCount; i++)
			{
				var container = View.GetPlayerContainer(i);
				if(container.Player.User == user)
				{
					container.SetImage(texture);
					break;
				}
			}
		}
	}
}
