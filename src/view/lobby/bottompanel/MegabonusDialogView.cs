using com.telrania.dice.legends.view.overlay.popup;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.lobby.bottompanel
{
    /// <summary>
    /// The mega bonus popup (Widget.MegabonusPopup) of the lobby; it only closes itself.
    /// </summary>
    public class MegabonusDialogView : AnimatedDialog
    {
        [SerializeField] private Button _closeButton;

        protected override void Awake()
        {
            base.Awake();
            _closeButton.onClick.AddListener(Close);
        }
    }
}
