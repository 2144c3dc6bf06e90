/*
 * Holds the gift screen's state (friends who can receive gifts, received coupons, daily gifts,
 * user stats and the selected tab) and announces changes through its events. The service pushes
 * server results in through UpdateGifts, UpdateDailyGifts, UpdateUserStats, GiftSent and
 * GiftCollected. UpdateFriends instead pulls the local social user's friends and asks the game
 * server which of them are registered. Methods that replace or collect coupons or daily gifts end
 * in ChangedGiftsCount, which raises GiftsCountChanged. GotFriendsListFromServer reads UserStats,
 * so stats must be loaded before friends are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.controller.social.facebook;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.gift.api;
using com.telrania.dice.legends.service.gift.dto;
using com.telrania.dice.legends.service.network.api;
using UnityEngine.SocialPlatforms;

namespace com.telrania.dice.legends.service.gift
{
	public class GiftsModel : IGiftsModel
	{
		#region events

		public event Action<CollectResponse> CouponCollected;
		public event Action<IEnumerable<FriendToSend>> FriendsUpdated;
		public event Action<UserStatsResponse> StatsUpdated;
		public event Action<IEnumerable<CouponInfo>> GiftsUpdated;
		public event Action<IEnumerable<DailyGift>> DailyGiftsUpdated;
		public event Action<int> GiftsCountChanged;

		#endregion	

		#region members

		[Inject]
		public IGameServer GameServer { get; set; }

		[Inject]
		public ISocialPlatform SocialPlatform { get; set; }

		public IEnumerable<FriendToSend> Friends { get; private set; }

		public IEnumerable<CouponInfo> Gifts { get; private set; }	

		public IEnumerable<DailyGift> DailyGifts { get; private set; }

		public UserStatsResponse UserStats { get; private set; }

		public GiftsTab CurrentTab { get; private set; }

		public int GiftsCount { get; private set; }

		#endregion

		#region methods

		public void GiftSent(GiftSentResponse response)
		{
			// FirstOrDefault paired with IsNullOrEmpty works as a contains test, so a friend is
			// marked sent when its profile id is among the receivers. A null or empty id never
			// matches.
			IEnumerable<FriendToSend> sentFriends = from fr in Friends where !string.IsNullOrEmpty(response.Receivers.FirstOrDefault(id => id == fr.UserProfile.id)) select fr;
			foreach(FriendToSend friend in sentFriends)
				friend.SendThis();

			// Coupons whose sender is now one of the receivers are flagged as already gifted back,
			// which turns off IsGiftBackAllowed on them.
			IEnumerable<CouponInfo> sentGifts = from g in Gifts where !string.IsNullOrEmpty(response.Receivers.FirstOrDefault(id => id == g.SenderSnId)) select g;
			foreach(CouponInfo gift in sentGifts)
				gift.GiftBackSentAlready();
		}

		public void GiftCancelSend(string userId)
		{
			// This only raises the friend's Cancel event; AlreadySent is left as it was.
			FriendToSend mybe = Friends.First(f => f.UserProfile.id == userId);
			mybe.CancelThis();
		}

		public void GiftCollected (CollectResponse response)
		{
			if(Gifts != null)
			{
				// Every coupon with the response's token is marked collected. When Gifts is null,
				// the marking is skipped but the event and the recount still run.
				foreach(CouponInfo gift in Gifts.Where(gift => gift.Token == response.Token))
				{
					gift.CollectThis();
				}	
			}


			if (CouponCollected != null)
				CouponCollected (response);

			ChangedGiftsCount ();
		}

		public void DailyGiftCollected (DailyGift gift)
		{
			// Except yields a lazily evaluated sequence over the old list. It uses DailyGift's
			// default equality and also collapses any duplicates.
			DailyGifts = DailyGifts.Except(new List<DailyGift>{gift});

			ChangedGiftsCount ();
		}

		public void Clear()
		{
			// The lists are reset to empty rather than null, so the recount gives 0. CurrentTab
			// and UserStats are kept.
			Friends = new List<FriendToSend> ();
			Gifts = new List<CouponInfo>();
			DailyGifts = new List<DailyGift>();

			ChangedGiftsCount ();
		}

		public void UpdateUserStats (UserStatsResponse stats)
		{
			// A null argument keeps the previous UserStats, but StatsUpdated still fires with that
			// older value.
			if (stats != null)
				UserStats = stats;
			
			if(StatsUpdated != null)
				StatsUpdated(UserStats);
		}

		public void SelectTab (GiftsTab tab)
		{
			CurrentTab = tab;
		}

		public void UpdateFriends ()
		{
			// If friends are not loaded yet, they are loaded first. Validation runs only when the
			// load succeeds and yields a list; a failed load raises no event.
			if(SocialPlatform.localUser.friends == null)
				SocialPlatform.localUser.LoadFriends(b => { if (b && SocialPlatform.localUser.friends != null) ValidateFriends(); });
			else
				ValidateFriends();
		}

		private void ValidateFriends()
		{
			// Every friend's id is sent to the PROFILE service. The reply maps registered ids to
			// an int, which becomes FriendToSend.Level.
			var request = new ValidateExistSnIdRequest ()
			{
				SnIds = SocialPlatform.localUser.friends.Select(f => f.id).ToArray()
			};

			GameServer.SendRequest<ValidateExistSnIdRequest, ValidateExistSnIdResponse> (ServiceType.PROFILE, request, GotFriendsListFromServer);
		}

		private void GotFriendsListFromServer(ValidateExistSnIdResponse registered)
		{
			// Receivers recorded under type 1 of group 1 mark friends as AlreadySent. If group 1
			// has no type 1, no friend is marked.
			UserStatsResponse.TypeInfo group1TypeInfo = UserStats.UserToUserStats.GeTypeInfoByTypeId (1);

			IList<string> alreadySent = new List<string> ();
			if (group1TypeInfo != null)
				alreadySent = group1TypeInfo.Receivers.ToList ();

			IEnumerable<IUserProfile> friends = from u in SocialPlatform.localUser.friends select u;
			IEnumerable<IUserProfile> registeredFriends = from f 
				in friends where registered.SnIds.Keys.Contains (f.id) 
				select f;

			var frr = registeredFriends.Select (u => new KeyValuePair<IUserProfile, int>(u, registered.SnIds[u.id])).ToList ();
			// The sort is descending by the server's int, so values 7, 12 and 3 give the order 12,
			// 7, 3.
			frr.Sort ((lhs, rhs) => {
				return rhs.Value.CompareTo(lhs.Value);
			});

			// Friends is replaced by a new list, so FriendToSend objects from an earlier call no
			// longer receive GiftSent or GiftCancelSend updates.
			Friends = new List<FriendToSend> ();

			foreach (KeyValuePair<IUserProfile, int> f in frr) 
			{
				var fr = new FriendToSend(f.Key, f.Value) { AlreadySent = alreadySent.Contains(f.Key.id) };
				((IList<FriendToSend>)Friends).Add (fr);
			}

			if (FriendsUpdated != null)
				FriendsUpdated (Friends);
		}

		public void UpdateGifts (IEnumerable<CouponInfo> gifts)
		{
			// The gifts are copied, then sorted oldest first by CreatedDate, so the caller's
			// sequence keeps its order.
			var gl = gifts.ToList ();
			gl.Sort ((lhs, rhs) => {
				return lhs.CreatedDate.CompareTo(rhs.CreatedDate);
			});
			Gifts = gl;
			
			if(GiftsUpdated != null)
				GiftsUpdated(Gifts);

			ChangedGiftsCount ();
		}

		public void UpdateDailyGifts(IEnumerable<DailyGift> dailyGifts)
		{
			DailyGifts = dailyGifts;

			if(DailyGiftsUpdated != null)
				DailyGiftsUpdated(DailyGifts);

			ChangedGiftsCount ();
		}

		private void ChangedGiftsCount()
		{
			// Collected coupons are left out, but every remaining daily gift counts. For example,
			// 3 uncollected coupons plus 2 daily gifts give 5.
			GiftsCount = ((Gifts != null) ? Gifts.Count (g => !g.AlreadyCollected) : 0) + ((DailyGifts != null) ? DailyGifts.Count () : 0);
			if(GiftsCountChanged != null)
				GiftsCountChanged (GiftsCount);
		}

		#endregion	
	}
}
