/*
 * Holds the Facebook and guest login buttons. Awake forwards their clicks to the LoginFb and
 * LoginGuest events, which a mediator handles.
 */
using System;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.login.components
{
    public class LoginButtons : View
    {
        [SerializeField]
        private Button _facebookLogin;
        [SerializeField]
        private Button _guestLogin;

        public event Action LoginFb;
        public event Action LoginGuest;

        /// <summary>
        /// Both buttons share one flag. Once it is false, neither login can be pressed again.
        /// </summary>
        public void SetButtonsInteractable(bool interactable)
        {
            _facebookLogin.interactable = interactable;
            _guestLogin.interactable = interactable;
        }

        protected override void Awake()
        {
            base.Awake();
            _facebookLogin.onClick.AddListener(OnFbLogin);
            _guestLogin.onClick.AddListener(OnGuestLogin);
        }

        private void OnGuestLogin()
        {
            if (LoginGuest != null)
                LoginGuest();
        }

        private void OnFbLogin()
        {
            if (LoginFb != null)
                LoginFb();
        }
    }
}
