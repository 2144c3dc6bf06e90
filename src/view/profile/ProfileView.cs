/*
 * Profile popup whose close button calls AnimatedDialog.Close, raising CloseDialog for its
 * container. SetUser writes the name, level and balance from the user model. ProfileMediator calls
 * it again on every profile change.
 */
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.view.overlay.popup;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.profile
{
    /// <summary>
    /// The player's profile popup, opened from the lobby's user bar: name, level and balance.
    /// </summary>
    public class ProfileView : AnimatedDialog
    {
        [SerializeField] private Button _closeButton;
        [SerializeField] private TextMeshProUGUI _name;
        [SerializeField] private TextMeshProUGUI _level;
        [SerializeField] private TextMeshProUGUI _balance;

        protected override void Awake()
        {
            base.Awake();
            // base.Awake runs first so the dialog's animator is set up before the popup can be
            // closed.
            _closeButton.onClick.AddListener(Close);
        }

        public void SetUser(IUserModel user)
        {
            _name.text = user.Name;
            _level.text = user.Level.ToString();
            // N0 shows the balance with grouped thousands and no decimals, e.g. 15000 as "15,000"
            // in en-US.
            _balance.text = user.CoinsBalance.ToString("N0");
        }
    }
}
