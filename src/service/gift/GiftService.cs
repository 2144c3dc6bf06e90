/*
 * Fetches and sends gifts for the player and pushes every result into the injected gifts model.
 * Daily gifts come from the game server's GIFT service. Coupons, user stats, collecting and
 * sending go through REST URLs built by the coupon request builder. Coupon and stats requests need
 * a loaded profile, so while UserId is not positive they wait for one ProfileChanged event and
 * unsubscribe as it fires. Sending takes two steps: a Facebook app request is dispatched first,
 * and the gift is registered with the service only once that request's result lists the friend.
 */
using System.Collections.Generic;
using com.telrania.dice.legends.controller.social.facebook;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.gift.api;
using com.telrania.dice.legends.model.config;
using com.telrania.dice.legends.service.gift.dto;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.network.requsetbuilder;
using com.telrania.dice.legends.service.restclient;
using com.telrania.dice.legends.service.userservice.api;
using System;
using com.telrania.dice.legends.model.user.api;
using Facebook.Unity;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using System.Linq;

namespace com.telrania.dice.legends.service.gift
{
	public class GiftService : IGiftService
	{
		#region member fields

		/// <summary>
		/// These keys name the fields of the bodies that CollectGift and SendGiftToService post.
		/// </summary>
		private const string KeyFirstName = "firstName";
		private const string KeyLastName = "lastName";
		private const string TypeId = "typeId";
		private const string Token = "token";
		private const string Receiver = "receiver";

		#endregion

		#region properties

		[Inject]
		public IGameServer GameServer { get; set; }

		[Inject]
		public IGiftsModel GiftsModel { get; set; }

		[Inject]
		public IRestClient Rest { get; set; }

		[Inject]
		public IUserModel UserModel { get; set; }

		[Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
		public IEventDispatcher Dispatcher { get; set; }

		[Inject]
		public ISocialPlatformProxy SocialProxy { get; set; }

		[Inject]
		public IRequestBuidler<CouponServiceRequestBuilder.RequestType> RequestBuilder { get; set; }
		#endregion

		/// <summary>
		/// Raised with the gift's token when a collect call returns no response; subscribers get no
		/// other detail about the failure.
		/// </summary>
		public event Action<string> GiftCollectError;

		#region IGiftService

		public void GetList()
		{
			// The handler is registered before the request goes out, so the reply cannot arrive
			// unhandled. OnGotDailyGift removes it after the first reply, so each GetList call
			// pairs one handler with one request.
			GameServer.AddResponseHandler<GetDailyGiftResponse> (ServiceType.GIFT, OnGotDailyGift);
			GameServer.SendRequest (ServiceType.GIFT, new GetDailyGiftRequest (), null);

			// get gifts
			if (SocialProxy.ActivePlatformType != PlatformType.Facebook)
			{
				// Outside Facebook there are no coupons. The model still gets an empty list, so
				// GiftsUpdated fires and the gift count is recomputed.
				this.GiftsModel.UpdateGifts (new List<CouponInfo> ());
			}
			else if(UserModel.UserId > 0)
				SendCouponsRequest();
			else
				UserModel.ProfileChanged += GotProfileForCoupons;
		}

		/// <summary>
		/// A one-shot handler: it unsubscribes first so that later profile changes do not send the
		/// request again.
		/// </summary>
		private void GotProfileForCoupons(IUserModel userModel)
		{
			UserModel.ProfileChanged -= GotProfileForCoupons;

			SendCouponsRequest ();
		}

		private void SendCouponsRequest()
		{
			// A UserId of 0 (never loaded) or -1 (cleared) means no profile has loaded yet, so the
			// coupons request waits until one has.
			string url = RequestBuilder.CreateRequest (CouponServiceRequestBuilder.RequestType.Coupons).Build ();

			Rest.Get<CouponInfo[]>(url, null, r => {
				this.GiftsModel.UpdateGifts (r);
			});
		}

		/// <summary>
		/// Same wait-for-profile rule as GetList: with no UserId the stats request is deferred to
		/// the next ProfileChanged.
		/// </summary>
		public void GetUserStat()
		{
			if(UserModel.UserId > 0)
				SendUserStatsRequest();
			else
				UserModel.ProfileChanged += GotProfileForUserStats;
		}

		private void SendUserStatsRequest()
		{
			string url = RequestBuilder.CreateRequest(CouponServiceRequestBuilder.RequestType.UserStats)
				.Build();
			// The stats request sends no fields; only the URL built for UserStats sets it apart
			// from other requests.
			var data = new Dictionary<string, object>();
			Rest.Post<UserStatsResponse> (url, data, r => {
				this.GiftsModel.UpdateUserStats(r);
			});
		}

		private void GotProfileForUserStats(IUserModel userModel)
		{
			UserModel.ProfileChanged -= GotProfileForUserStats;

			SendUserStatsRequest ();
		}

		public void CollectGift (string giftToken)
		{
			var data = new Dictionary<string, object> { { Token, giftToken } };
			string url = RequestBuilder.CreateRequest(CouponServiceRequestBuilder.RequestType.Collect).Build();

			// A null response counts as a failure. The model is left unchanged and
			// GiftCollectError reports the token, so the caller can tell which gift failed.
			Rest.Post<CollectResponse> (url, data, r => {
				if(r!= null)
					this.GiftsModel.GiftCollected(r);
				else if(GiftCollectError != null)
					GiftCollectError(giftToken);
			});
		}

		public void SendGift (string userId)
		{
			// A cancelled or failed dialog reverts the friend in the model through GiftCancelSend.
			// Only a result with no error can lead to a service call.
			FacebookDelegate<IAppRequestResult> onRequestSent = (result) => 
			{
				if(result.Cancelled)
					this.GiftsModel.GiftCancelSend(userId);
				else if(string.IsNullOrEmpty(result.Error))
				{
					// If the request succeeded but userId is not among the recipients, nothing
					// happens: the friend is neither marked sent nor cancelled.
					if(result.To.Contains(userId))
						SendGiftToService(userId);
				}
				else
					this.GiftsModel.GiftCancelSend(userId);
			};

			// The Facebook request goes to exactly one recipient, userId, and onRequestSent
			// receives its result.
			Dispatcher.Dispatch(typeof(FbSendNotificationCommand), new FbSendNotificationCommand.Settings(
				"I've sent you a gift! Go to the game to colect it!",
				"Send gift to user",
				string.Empty,
				onRequestSent,
				new List<string> { userId },
				null,
				null,
				null));
		}

		#endregion region

		#region member methods

		private void OnGotDailyGift (GetDailyGiftResponse response)
		{
			// The handler removes itself before updating the model, which closes the pairing made
			// in GetList.
			GameServer.RemoveResponseHandler<GetDailyGiftResponse> (ServiceType.GIFT, OnGotDailyGift);
			GiftsModel.UpdateDailyGifts (response.Gifts);
		}

		private void SendGiftToService(string userId)
		{
			// The typeId "1" posted here is the same type id that GiftsModel reads from group 1 to
			// find friends who were already sent a gift.
			var data = new Dictionary<string, object> 
			{ 
				{ KeyFirstName, UserModel.Name },
				{ KeyLastName, UserModel.Name },
				{ TypeId, "1"},
				{ Receiver, userId}
			};
			string url = RequestBuilder.CreateRequest(CouponServiceRequestBuilder.RequestType.CreateSend).Build();

			// On success, GiftSent marks the matching friends and coupons. A null response leaves
			// the model untouched.
			Rest.Post<GiftSentResponse> (url, data, r => {
				if(r != null)
					this.GiftsModel.GiftSent(r);
			});
		}
		#endregion
	}
}
