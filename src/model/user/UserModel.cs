/*
 * Holds the current user's session, profile, balance and level progress, and raises a change event
 * from most setters. For the local player (User.IsItMe), the name, level and balance are also
 * pushed to AppoxeeBridge. SetProfileData assigns through those setters, so each field's own event
 * fires before ProfileChanged. The Level, CoinsBalance and Statistic setters ignore unchanged
 * values, while Name and Image always notify.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user.api;

using Sfs2X.Entities;

using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace  com.telrania.dice.legends.model.user
{
	public class UserModel : IUserModel
	{
		private Texture2D _image;
		private string _name;
		/// <summary>
		/// -1 marks no level; starting from it makes the first real level, including 0, raise
		/// LevelChanged.
		/// </summary>
		private int _level = -1;
		private double _coinsBalance;
		private UserStatistic _statistic;

		public event Action SessionChanged;
		public event Action<IUserProfile> GotSnProfile;
		public event Action<IUserModel> ProfileChanged;
		public event Action ProfileCleared;
		public event Action<UserStatistic> StatisticChanged;
		public event Action<double> BalanceChanged;
		public event Action<long> ExpirienceChanged;
		public event Action<int> LevelChanged;
		public event Action<string> NameChanged;
		public event Action<Texture2D> ImageChanged;

		public long UserId { get; private set; }

		public IEnumerable<UserItem> Items { get; set; }

		public long SessionId { get; private set; }

		public Texture2D Image
		{
			get { return _image; }

			set
			{
				_image = value;
				if (ImageChanged != null) {
					ImageChanged(_image);
				}
			}
		}

		public string Name
		{
			get { return _name; }

			set
			{
				_name = value;
				if (User != null && User.IsItMe)
					AppoxeeBridge.SetStringField("UserName", _name);
				if (NameChanged != null)
					NameChanged(_name);
			}
		}

		public int Level
		{
			get { return _level; }

			set
			{
				if (_level == value) {
					return;
				}

				_level = value;
				if (User != null && User.IsItMe)
					AppoxeeBridge.SetNumericField("UserLevel", _level.ToString());
				if (LevelChanged != null)
					LevelChanged(value);
			}
		}

		public double CoinsBalance
		{
			get { return _coinsBalance; }

			set
			{
				if (_coinsBalance.Equals(value))
					return;

				_coinsBalance = value;
				if (User != null && User.IsItMe)
					AppoxeeBridge.SetNumericField("UserBalance", _coinsBalance.ToString("G", CultureInfo.InvariantCulture));
				if (BalanceChanged != null)
					BalanceChanged(value);
			}
		}

		public float LevelProgress { get; private set; }

		public long Expirience { get; private set; }

		public long NextLevelExpirience { get; private set; }

		public long PreviousLevelExpirience { get; private set; }

		public User User { get; set; }

		public IUserProfile SnProfile { get; private set; }

		public UserStatistic Statistic
		{
			get { return _statistic; }
			set
			{
				if (_statistic == value) {
					return;
				}

				_statistic = value;
				if (StatisticChanged != null) {
					StatisticChanged(value);
				}
			}
		}


		public void SetSessionParameters(long userId, long sessionId)
		{
			UserId = userId;
			SessionId = sessionId;

			// PreloaderState waits on this event to leave LoginClientService.
			if (SessionChanged != null) {
				SessionChanged();
			}
		}

		public void SetProfileData(long userId, long sessionId, string name, UserBalance balance, UserStatistic statistic, IEnumerable<UserItem> items)
		{
			Name = name;
			Statistic = statistic;
			UserId = userId;
			SessionId = sessionId;
			// balance must not be null; by this point Name and Statistic have already been
			// assigned and their events raised.
			Level = balance.Level;
			CoinsBalance = balance.Chips;
			Items = items;

			if (ProfileChanged != null)
			{
				ProfileChanged(this);
			}
		}

		/// <summary>
		/// Resets the identity fields to -1 and the name to empty; balance, items and experience
		/// keep their values.
		/// </summary>
		public void ClearProfileData()
		{
			Name = string.Empty;
			Statistic = null;
			UserId = -1;
			SessionId = -1;
			Level = -1;
			Image = null;
			if (ProfileCleared != null) {
				ProfileCleared();
			}
		}

		public void SetSnProfile(IUserProfile profile)
		{
			SnProfile = profile;
			if (GotSnProfile != null) {
				GotSnProfile(profile);
			}
		}

		public void SetLevelProgress(long expirience, long previousLevelExpirience, long nextLevelExpirience)
		{
			// The check compares only experience, so new level bounds sent with an unchanged
			// experience are ignored.
			if (Expirience == expirience) {
				return;
			}

			Expirience = expirience;
			PreviousLevelExpirience = previousLevelExpirience;
			NextLevelExpirience = nextLevelExpirience;
			// Example: experience 150 between 100 and 200 gives 50/100 = 0.5; equal bounds give
			// NaN or infinity from float division, not an exception.
			LevelProgress = (float)(expirience - previousLevelExpirience) / (float)(nextLevelExpirience - previousLevelExpirience);

			if (ExpirienceChanged != null)
			{
				ExpirienceChanged(expirience);
			}
		}
	}
}
