/*
 * Mediates the settings context menu. Each time the view raises Enabled, the sound and music
 * toggles and the Facebook connect and disconnect buttons are refreshed from storage and the
 * active social platform. Toggle changes go out as mute signals with the value inverted. The
 * Facebook buttons dispatch login or logout commands on the cross-context dispatcher, rules and
 * about open popups through the popup signal, and rate-us opens the store page. Every button
 * action then hides the menu.
 */
using com.telrania.dice.legends.controller.social.facebook;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.persistentstorageproxy.api;
using com.telrania.dice.legends.service.persistentstorageproxy.impl;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.service.userservice.platform.facebook;
using com.telrania.dice.legends.view.audio;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.overlay;
using com.telrania.dice.legends.view.overlay.popup;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.common
{
    public class ContextMenuMediator : EventMediator
    {
        [Inject]
        public IPersistentStorage<DataKey> PersistentStorage { get; set; }

        [Inject]
        public ISocialPlatformProxy PlatformProxy { get; set; }

        [Inject]
        public ContextMenuView View { get; set; }

        [Inject]
        public SoundSignal.MuteAudioChannel MuteAudioChannelSignal { get; set; }

        [Inject]
        public PopupSignal.ShowPopupSignal ShowPopupSignal { get; set; }

        [Inject]
        public IAssetRegistry PopupAssetRegistry { get; set; }

        [Inject]
        public IUserModel UserModel { get; set; }

        [Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
        public IEventDispatcher Dispatcher { get; set; }

        public override void OnRegister()
        {
            // Starts hidden; the toggle and button state is filled in by OnEnable when the view
            // raises Enabled.
            View.gameObject.SetActive(false);

            View.SoundToggle.onValueChanged.AddListener(OnSoundToggle);
            View.MusicToggle.onValueChanged.AddListener(OnMusicToggle);

            // Both Facebook buttons are optional in the view, so each is wired only if assigned.
            if (View.FbConnectButton != null)
            {
                View.FbConnectButton.onClick.AddListener(OnFbConnect);
            }

            if (View.FbDisconnectButton != null)
            {
                View.FbDisconnectButton.onClick.AddListener(OnFbDisconnect);
            }

            View.GameRulesButton.onClick.AddListener(OnRulesButton);
            View.AboutButton.onClick.AddListener(OnAboutButton);
            View.RateUsButton.onClick.AddListener(OnRateUsButton);
            View.Enabled += OnEnable;
        }

        public override void OnRemove()
        {
            View.Enabled -= OnEnable;
        }

        private void OnEnable()
        {
            // A missing key counts as unmuted, so on first launch both toggles are on. Setting
            // isOn raises onValueChanged when the value changes, which sends the stored state back
            // as a mute signal.
            View.SoundToggle.isOn = !(PersistentStorage.HasKey(DataKey.MuteSound) &&
                                      PersistentStorage.LoadData<bool>(DataKey.MuteSound));

            View.MusicToggle.isOn = !(PersistentStorage.HasKey(DataKey.MuteMusic) &&
                                      PersistentStorage.LoadData<bool>(DataKey.MuteMusic));

            if (View.FbConnectButton != null)
            {
                // With both buttons present only one shows: connect unless Facebook is the active
                // platform, disconnect only when it is.
                View.FbConnectButton.gameObject.SetActive(PlatformProxy.ActivePlatformType != PlatformType.Facebook);
            }

            if (View.FbDisconnectButton != null)
            {
                View.FbDisconnectButton.gameObject.SetActive(PlatformProxy.ActivePlatformType == PlatformType.Facebook);
            }
        }

        private void OnFbConnect()
        {
            // Sent on the cross-context dispatcher with a FacebookConnectFsm trigger as the
            // payload.
            Dispatcher.Dispatch(typeof (FbLoginCommand), FacebookConnectFsm.FbTrigger.FireConnectPopup);
            View.Hide();
        }

        private void OnFbDisconnect()
        {
            Dispatcher.Dispatch(typeof (FbLogoutCommand));
            View.Hide();
        }

        private void OnRulesButton()
        {
            // The bundle is looked up in the registry by the same asset name, so the popup loads
            // from its registered bundle.
            var popupData = new PopupData
            {
                AssetName = AssetName.GetAssetName(Widget.HelpPopup),
                AssetBundleName =
                    PopupAssetRegistry.GetAssetBundle(AssetName.GetAssetName(Widget.HelpPopup))
            };

            ShowPopupSignal.Dispatch(popupData);
            View.Hide();
        }

        private void OnAboutButton()
        {
            // The payload carries the user id and a support link; CustomerSupport C, id 42 and
            // name Ann give C?user_id=42&user_name=Ann.
            var popupData = new PopupData
            {
                AssetName = AssetName.GetAssetName(Widget.AboutPopup),
                AssetBundleName =
                    PopupAssetRegistry.GetAssetBundle(AssetName.GetAssetName(Widget.AboutPopup)),
                Payload =
                    new AboutDialog.Settings(UserModel.UserId,
                        string.Format("{0}?user_id={1}&user_name={2}", RuntimeConfig.CustomerSupport, UserModel.UserId, UserModel.Name))
            };
            ShowPopupSignal.Dispatch(popupData);
            View.Hide();
        }

        private void OnRateUsButton()
        {
            Application.OpenURL(string.Format("market://details?id={0}", Application.bundleIdentifier));
            View.Hide();
        }

        private void OnSoundToggle(bool value)
        {
            // A toggle that is on means audible, so the flag sent is its inverse: switching sound
            // off sends Sfx with true.
            MuteAudioChannelSignal.Dispatch(DlAudioMixer.MixerChannel.Sfx, !value);
        }

        private void OnMusicToggle(bool value)
        {
            // The same inversion applies to the music channel.
            MuteAudioChannelSignal.Dispatch(DlAudioMixer.MixerChannel.Music, !value);
        }
    }
}
