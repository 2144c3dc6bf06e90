/*
 * Shows one win in the live feed and keeps its age current against the device clock. SetData reads
 * a LiveFeedItemDto, stores the user id and avatar URL, writes the name and score, and keeps the
 * win time. It then draws the age at once. JackpotLiveFeedView calls UpdateTime again on every
 * refresh tick to recompute that age.
 */
using System;
using com.telrania.dice.legends.model.game.jackpot.livefeed;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.common.collection.api;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.gameplay.jackpot.collection;
using com.telrania.dice.legends.view.gameplay.jackpot.components;
using com.telrania.dice.legends.view.util;
using TMPro;
using UnityEngine;

namespace com.telrania.dice.legends.view.gameplay.jackpot.livefeed
{
    /// <summary>
    /// One row of the live feed: who won, with what score and how long ago.
    /// </summary>
    public class JackpotLiveFeedUser : MonoBehaviour, IJackpotPlayerItemView
    {
        [SerializeField]
        private TextMeshProUGUI _name;

        [SerializeField]
        private TextMeshProUGUI _score;

        [SerializeField]
        private TextMeshProUGUI _time;

        [SerializeField]
        private UserImage _userImage;

        /// <summary>
        /// Win time converted from the DTO's Unix time, kept so UpdateTime can recompute the age
        /// without the DTO.
        /// </summary>
        private DateTime _date;

        public long UserId { get; private set; }

        public string ImageUrl { get; private set; }

        public GameObject GameObject { get { return gameObject; } }

        public void SetImage(Texture2D texture)
        {
            _userImage.SetSprite(SpriteUtil.CreateSquareSprite(texture));
        }

        public void SetData(IPlayerListItemModel itemModel)
        {
            // The cast throws InvalidCastException if the list hands this row any other model
            // type.
            var item = (LiveFeedItemDto)itemModel;
            UserId = item.UserId;
            ImageUrl = item.ImageUrl;
            _name.text = UnicodeName.DecodeName(item.UserName);
            // N0 groups thousands with no decimals by the current culture, e.g. 1234567 becomes
            // "1,234,567" in en-US.
            _score.text = item.Result.ToString("N0");
            _date = TimeUtil.FromUnixTime(item.Date);
            UpdateTime();
        }

        public void Clear()
        {
            // Only the id is reset; texts and image still show the last user.
            UserId = -1;
        }

        public void UpdateTime()
        {
            _time.text = JackpotWinnerTimeFormatter.Format(DateTime.Now.Subtract(_date));
        }
    }
}
