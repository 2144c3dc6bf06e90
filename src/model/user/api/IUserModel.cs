/*
 * Profile and session state for one user: the Sfs2X user, name, image, level, coin balance,
 * experience bounds, items and statistics. Change events cover name, image, level, balance,
 * experience, statistics, the session, the social profile, and whole-profile changes and clears.
 * Ids arrive either alone through SetSessionParameters or together with name, balance, statistics
 * and items through SetProfileData. The experience values are read-only and are set as a group
 * through SetLevelProgress.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;
using Sfs2X.Entities;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace com.telrania.dice.legends.model.user.api
{
    public interface IUserModel
    {
        event Action SessionChanged;
        event Action<IUserProfile> GotSnProfile;
        event Action<IUserModel> ProfileChanged;
        event Action ProfileCleared;
        event Action<UserStatistic> StatisticChanged;
        event Action<double> BalanceChanged;
        event Action<long> ExpirienceChanged;
        event Action<string> NameChanged;
        event Action<Texture2D> ImageChanged;
        event Action<int> LevelChanged;

        User User { get; set; }
        IUserProfile SnProfile { get; }
        string Name { get; set; }
        Texture2D Image { get; set; }

        int Level { get; set; }
        double CoinsBalance { get; set; }

        /// <summary>
        /// LevelProgress is a float while the three experience values are longs; none of the four
        /// has a property setter.
        /// </summary>
        float LevelProgress { get; }
        long Expirience { get; }
        long NextLevelExpirience { get; }
        long PreviousLevelExpirience { get; }

        long SessionId { get; }
        long UserId { get; }

        IEnumerable<UserItem> Items { get; set; }
        UserStatistic Statistic { get; set; }

        /// <summary>
        /// The only setter shown for the read-only UserId and SessionId, apart from SetProfileData,
        /// which also takes both.
        /// </summary>
        void SetSessionParameters(long userId, long sessionId);
        void ClearProfileData();
        void SetProfileData(
            long userId,
            long sessionId,
            string name,
            UserBalance balance,
            UserStatistic statistic,
            IEnumerable<UserItem> items);

		/// <summary>
		/// Feeds the read-only SnProfile; GotSnProfile carries the same IUserProfile type.
		/// </summary>
		void SetSnProfile(IUserProfile profile);

        /// <summary>
        /// Takes current experience first, then the previous-level and next-level values, which is
        /// a different order from the read-only properties above, where next is listed before
        /// previous.
        /// </summary>
        void SetLevelProgress(long expirience, long previousLevelExpirience, long nextLevelExpirience);
    }
}
