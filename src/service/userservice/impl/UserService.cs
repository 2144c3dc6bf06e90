/*
 * Builds and caches per-user models and loads avatar textures. CreateUserModel returns the
 * injected local model for the current user. For other users it builds a UserModel from the
 * SmartFox PROFILE user variable and caches it until RemoveUserModel drops it. UpdateUserProfile
 * refreshes the local model from a REST profile request, and a push handler registered after
 * injection replaces the local model's items. Avatars for both kinds of model come through
 * GetUserImage, which falls back to the injected default texture.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.network;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.network.impl;
using com.telrania.dice.legends.service.restclient;
using com.telrania.dice.legends.service.restservice;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.view.analytics;
using com.telrania.dice.legends.view.analytics.analyticsevent;
using com.telrania.dice.legends.view.analytics.api;
using UnityEngine;
using ApplicationContext = com.telrania.dice.legends.ApplicationContext;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using com.telrania.dice.legends.service.network.requsetbuilder;

namespace com.telrania.dice.legends.service.userservice.impl
{
	public class UserService : IUserService
	{
		/// <summary>
		/// Holds models for users other than the local one, keyed by the SmartFox User;
		/// CreateUserModel fills it and RemoveUserModel empties it one entry at a time.
		/// </summary>
		private readonly IDictionary<User, IUserModel> _users = new Dictionary<User, IUserModel>();

		[Inject(ApplicationContext.Variable.DefaultUserImage)]
		public Texture2D DefaultUserImage { get; set; }

		[Inject]
		public IUserModel UserModel { get; set; }

		[Inject]
		public IGameServer GameServer { get; set; }

		[Inject]
		public IAnalyticsTracker AnalyticsTracker { get; set; }

		[Inject]
		public IRestClient RestClient { get; set; }

		[Inject]
		public IRestService RestService { get; set; }

		[Inject]
		public IRequestBuidler<ClientServiceRequestBuilder.RequestType> RequestBuidler { get; set; }

		/// <summary>
		/// Runs after injection, so GameServer and UserModel are set when the handler is
		/// registered; each UserItemPush on the PROFILE service overwrites the local model's Items.
		/// </summary>
		[PostConstruct]
		public void RegisterPushMessageHandlers()
		{
			GameServer.AddResponseHandler<UserItemPush>(ServiceType.PROFILE, m => { UserModel.Items = m.Items; });
		}

		public IUserModel CreateUserModel(User user)
		{
			if (user.IsItMe)
			{
				return UserModel;
			}

			IUserModel model;
			if (_users.TryGetValue(user, out model))
			{
				return model;
			}

			// On a cache miss, the profile is read from the SFS object under the PROFILE variable,
			// and its "data" class is cast to ProfileDataResponse; any other class stored there
			// makes the cast throw.
			var o = new SmartFoxUserProxy<GameUserVariable>(){User = user}.GetVariable<ISFSObject>(GameUserVariable.PROFILE);
			var profilDataResponse = (ProfileDataResponse) o.GetClass("data");

			// The model is cached before the avatar request starts, so a repeat call returns this
			// same instance; its Image is set later by the callback and may still be null when the
			// model is returned.
			model = _users[user] = new UserModel()
			{
			    User = user,
				Name = profilDataResponse.UserProfile.FirstName,
				Level = profilDataResponse.UserBalance.Level,
			    Items = profilDataResponse.Items
			};
			GetUserImage(profilDataResponse.UserProfile.Avatar, t => { model.Image = t; });

			return model;
		}

		public void RemoveUserModel(User user)
		{
			_users.Remove(user);
		}

		public void UpdateUserProfile()
		{
			var request = RequestBuidler.CreateRequest(ClientServiceRequestBuilder.RequestType.Profile).Build();
			RestClient.Get<ProfileDataResponse>(request, null, response =>
			{
				// LevelUp is tracked on every profile response while the level is not -1, pairing
				// the response level with UserModel.Level as read before SetProfileData runs
				// below.
				if (UserModel.Level != -1)
				{
					AnalyticsTracker.HandleTrigger(AnalyticsTriggerType.LevelUp, new AnalyticsEventValue(
						new Dictionary<AnalyticsEventAttributeType, object>
						{
							{AnalyticsEventAttributeType.CurrentLevel, response.UserBalance.Level},
							{AnalyticsEventAttributeType.PreviousLevel, UserModel.Level},
						}));
				}
				
				
				if (UserModel.Image == null)
				{
					GetUserImage(response.UserProfile.Avatar, t => { UserModel.Image = t; });
				}

				UserModel.SetProfileData(response.UserId, response.SessionId, response.UserProfile.FirstName,
					response.UserBalance, response.UserStatistic, response.Items);

				UserModel.SetLevelProgress(response.UserBalance.Experience, response.PreviousExperience, response.NextExperience);
			});
		}

		public void GetUserImage(string url, Action<Texture2D> complete)
		{
			// An empty or null URL completes synchronously with the default texture and makes no
			// request; a download that reports an error also hands the caller the default texture.
			if (string.IsNullOrEmpty(url))
			{
				complete(DefaultUserImage);
				return;
			}

			RestService.Get(url, www =>
			{
				if (string.IsNullOrEmpty(www.error))
				{
					complete(www.texture);
				}
				else
				{
					complete(DefaultUserImage);
					Debug.LogErrorFormat("Error loading Image: {0}", www.url);
				}
			});
		}

		public void GetUserImageByFbId(string userId, Action<Texture2D> complete)
		{
			if (string.IsNullOrEmpty(userId))
			{
				complete(DefaultUserImage);
				return;
			}

			var url = "http://graph.facebook.com/" + userId + "/picture?type=normal";
			this.GetUserImage(url, complete);
		}
	}
}
