/*
 * One row of the hall-of-fame list. It can be filled from a UserRating through SetPayload or from
 * a JackpotHallOfFameDto through SetData. Either way it keeps the user id and image URL, so the
 * list can fetch the avatar and pass it back through SetImage.
 */
using UnityEngine;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.jackpot.halloffame;
using com.telrania.dice.legends.view.common.collection.api;
using com.telrania.dice.legends.view.common.components;
using TMPro;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.gameplay.jackpot.collection;
using System;

namespace com.telrania.dice.legends.view.gameplay.jackpot.halloffame
{
    public class JackpotHallOfFameUser : MonoBehaviour, IPlayerListItemView, IJackpotPlayerItemView
    {
        [SerializeField]
        private TextMeshProUGUI _position;

        [SerializeField]
        private TextMeshProUGUI _name;

        [SerializeField]
        private TextMeshProUGUI _resultValue;

        [SerializeField]
        private TextMeshProUGUI _resultLabel;

        [SerializeField]
        private TextMeshProUGUI _level;

        [SerializeField]
        private UserImage _userImage;

        [SerializeField]
        private GameObject _background;

        public void SetPayload(int position, UserRating userRating)
        {
            // SetPayload fills only id, image URL, position and name, and shows the name as given,
            // whereas SetData decodes it.
            UserId = userRating.UserId;
            ImageUrl = userRating.UserImage;
            _position.text = position.ToString();
            _name.text = userRating.FirstName;
        }

        public long UserId { get; private set; }

        public string ImageUrl { get; private set; }

        public GameObject GameObject { get { return gameObject; } }

        public void SetImage(Texture2D texture)
        {
            _userImage.SetSprite(Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)));
        }

        public void SetData(IPlayerListItemModel itemModel)
        {
            // The model must be a JackpotHallOfFameDto; the cast throws for any other type.
            var itemDTO = (JackpotHallOfFameDto)itemModel;
            UserId = itemDTO.UserId;
            ImageUrl = itemDTO.ImageUrl;

            _name.text = UnicodeName.DecodeName(itemDTO.UserName);
            _position.text = itemDTO.Place.ToString();
            _resultValue.text = itemDTO.Result.ToString("N0");
            // Exactly 1 reads "Win"; 0 and anything above 1 read "Wins".
            _resultLabel.text = itemDTO.Result == 1 ? "Win" : "Wins";
            // The level text and the background are optional in the prefab and are skipped when
            // not assigned.
            if (_level != null)
            {
                _level.text = itemDTO.Level.ToString("N0");
            }
            if (_background != null)
            {
                // The background shows only on even places, so places 2 and 4 get the striped
                // look.
                _background.SetActive(itemDTO.Place % 2 == 0);
            }

        }

        public void Clear()
        {
            // Clear resets only the user id to -1; the texts keep their old values.
            UserId = -1;
        }

        public void UpdateTime()
        {
            throw new NotSupportedException();
        }
    }
}
