/*
 * Shows a notice that another player won the jackpot: the winner's name, passed through
 * UnicodeName.DecodeName, the new jackpot total, and the winner's avatar.
 * JackpotAnotherPlayerWinMediator sets all three.
 */
using com.telrania.dice.legends.service.assetmanagement.api;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.util;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;


namespace com.telrania.dice.legends.view.gameplay.jackpot.components
{
    public class JackpotAnotherPlayerWin : View
    {
        [SerializeField]
        private UserImage _userImage;

        [SerializeField]
        private TextMeshProUGUI _userName;

        [SerializeField]
        private TextMeshProUGUI _jackpot;


        public void SetPayload(string playerName, double newJackpot)
        {
            _userName.text = UnicodeName.DecodeName(playerName);
            // "N0" formats with group separators and no decimals, so 1234567.6 shows as 1,234,568
            // under an English culture.
            _jackpot.text = newJackpot.ToString("N0");
        }

        public void SetImage(Texture2D texture)
        {
            _userImage.SetSprite(SpriteUtil.CreateSquareSprite(texture));
        }
    }
}
