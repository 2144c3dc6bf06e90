/*
 * Shows one leaderboard row from a LeaderboardItemDto. SetData stores the user id and avatar URL
 * and writes the place, decoded name, level and grouped balance. SetImage later replaces the
 * avatar with a square sprite built from a texture. Clear frees the row by id only, leaving its
 * texts as they were.
 */
using com.telrania.dice.legends.model.leaderboard;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.common.collection.api;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.util;
using TMPro;
using UnityEngine;

namespace com.telrania.dice.legends.view.leaderboard
{
    /// <summary>
    /// One row of the leaderboard list: the player's place, name, level, balance and avatar.
    /// </summary>
    public class LeaderboardItemView : MonoBehaviour, IPlayerListItemView
    {
        [SerializeField]
        private TextMeshProUGUI _place;

        [SerializeField]
        private TextMeshProUGUI _name;

        [SerializeField]
        private TextMeshProUGUI _level;

        [SerializeField]
        private TextMeshProUGUI _balance;

        [SerializeField]
        private UserImage _userImage;

        public long UserId { get; private set; }

        public string ImageUrl { get; private set; }

        public GameObject GameObject { get { return gameObject; } }

        public void SetImage(Texture2D texture)
        {
            _userImage.SetSprite(SpriteUtil.CreateSquareSprite(texture));
        }

        public void SetData(IPlayerListItemModel itemModel)
        {
            // The cast throws InvalidCastException if the list passes any other model type.
            var item = (LeaderboardItemDto)itemModel;
            UserId = item.UserId;
            ImageUrl = item.ImageUrl;
            _place.text = item.Place.ToString();
            // The DTO's UserName goes through UnicodeName.DecodeName before display, as in the
            // live feed row.
            _name.text = UnicodeName.DecodeName(item.UserName);
            _level.text = item.Level.ToString();
            // N0 groups thousands with no decimals by the current culture, e.g. 2500000 shows as
            // "2,500,000" in en-US.
            _balance.text = item.Balance.ToString("N0");
        }

        /// <summary>
        /// -1 marks the row as having no user.
        /// </summary>
        public void Clear()
        {
            UserId = -1;
        }
    }
}
