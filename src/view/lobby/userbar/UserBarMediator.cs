/*
 * Connects the lobby user bar to the user model, the feature list, the social platform and server
 * pushes. OnRegister asks the user service for a user model built from the injected model's User,
 * subscribes to its change events and hands it to the view. Later handlers reach that same
 * instance through View.UserModel, and OnRemove unsubscribes from it. PROFILE progress pushes are
 * written into that model rather than into the view. Button clicks open the profile or payment
 * popup, or dispatch the Facebook connect command.
 */
using com.telrania.dice.legends.model.application;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.view.overlay;
using com.telrania.dice.legends.view.common.widgets;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.controller.social.facebook;
using com.telrania.dice.legends.service.userservice.platform.facebook;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.overlay.popup;

namespace com.telrania.dice.legends.view.lobby.userbar
{
    public class UserBarMediator : EventMediator
    {
        [Inject]
        public UserBar View { get; set; }

        [Inject]
        public IGameServer GameServer { get; set; }

        [Inject]
        public IUserModel UserModel { get; set; }

        [Inject]
        public IFeatureModel FeatureModel { get; set; }

        [Inject]
        public ISocialPlatformProxy SocialPlatform { get; set; }

        [Inject]
        public IAssetRegistry PopupAssetRegistry { get; set; }

        [Inject]
        public PopupSignal.ShowPopupSignal ShowPopupSignal { get; set; }

        [Inject]
        public IUserService UserService { get; set; }

        [Inject(ApplicationContext.Variable.DefaultUserImage)]
        public Texture2D DefaultUserImage { get; set; }

        public override void OnRegister()
        {
            GameServer.AddResponseHandler<ProgressDataPush>(ServiceType.PROFILE, OnProgressChanged);

            // This new instance, not the injected UserModel, is the one whose events drive the bar
            // and which the view keeps.
            var userModel = UserService.CreateUserModel(UserModel.User);
            userModel.BalanceChanged += OnBalanceChanged;
            userModel.ExpirienceChanged += OnExpirienceChanged;

            userModel.ProfileChanged += OnProfileChanged;
            userModel.LevelChanged += OnLevelChanged;
            userModel.ImageChanged += OnUserImageChanged;
            FeatureModel.FeatureListChanged += OnFeatureListChanged;

            View.ProfileButtonClick += OnProfileClick;
            View.GetChipsButtonClick += OnGetChipsClick;
            View.FbConnectButtonClick += OnFbConnectClick;
            View.SetUser(userModel);
            // At registration the connect button shows for any platform other than Facebook.
            View.SetFbButtonVisible((SocialPlatform.ActivePlatformType != PlatformType.Facebook));

            // Called once directly so the XP badge matches features that were already active
            // before any change event.
            OnFeatureListChanged();
        }

        public override void OnRemove()
        {
            GameServer.RemoveResponseHandler<ProgressDataPush>(ServiceType.PROFILE, OnProgressChanged);


            // Reads the model stored on the view, which is the instance subscribed in OnRegister.
            // If no model was set, the model unsubscribes are skipped.
            var userModel = View.UserModel;
            if (userModel != null)
            {
                userModel.BalanceChanged -= OnBalanceChanged;
                userModel.ExpirienceChanged -= OnExpirienceChanged;
                userModel.ProfileChanged -= OnProfileChanged;
                userModel.LevelChanged -= OnLevelChanged;
                userModel.ImageChanged -= OnUserImageChanged;
            }
            FeatureModel.FeatureListChanged -= OnFeatureListChanged;
            View.ProfileButtonClick -= OnProfileClick;
            View.GetChipsButtonClick -= OnGetChipsClick;
            View.FbConnectButtonClick -= OnFbConnectClick;
        }

        private void OnFeatureListChanged()
        {
            // The XP multiplier badge is visible only while the DOUBLE_EXPERIENCE feature is
            // active.
            View.ToggleXpMultiplier(FeatureModel.IsFeatureActive("DOUBLE_EXPERIENCE"));
        }

        private void OnUserImageChanged(Texture2D texture)
        {
            // A null texture falls back to the injected default image, so a cleared avatar shows
            // the default instead of the old picture.
            View.SetImage(texture ?? (DefaultUserImage));
        }

        private void OnProfileClick()
        {
            // The popup request carries the asset name and the bundle that the registry maps to
            // that name. The payment popup below is built the same way.
            ShowPopupSignal.Dispatch(new PopupData
                                     {
                                         AssetName = AssetName.GetAssetName(Widget.UserProfile),
                                         AssetBundleName = PopupAssetRegistry.GetAssetBundle(AssetName.GetAssetName(Widget.UserProfile)),
                                     });
        }

        private void OnGetChipsClick()
        {
            ShowPopupSignal.Dispatch(new PopupData
                                     {
                                         AssetName = AssetName.GetAssetName(Widget.PaymentPage),
                                         AssetBundleName = PopupAssetRegistry.GetAssetBundle(AssetName.GetAssetName(Widget.PaymentPage)),
                                     });
        }

        private void OnFbConnectClick()
        {
            // Sends the Facebook login command with the trigger that opens the connect popup.
            dispatcher.Dispatch(typeof(FbLoginCommand), FacebookConnectFsm.FbTrigger.FireConnectPopup);
        }

        private void OnProfileChanged(IUserModel userModel)
        {
            // After a profile change the button shows only for Guest, which is a narrower rule
            // than the not-Facebook check used at registration.
            View.SetFbButtonVisible(SocialPlatform.ActivePlatformType == PlatformType.Guest);
        }

        private void OnExpirienceChanged(long expirience)
        {
            // Shows the model's LevelProgress fraction instead of the raw experience count passed
            // in.
            View.SetProgress(View.UserModel.LevelProgress);
        }

        private void OnProgressChanged(ProgressDataPush response)
        {
            // There is no view call here. The bar changes only if these model setters raise the
            // events hooked in OnRegister.
            View.UserModel.CoinsBalance = response.UserBalance.Chips;
            // Passes current experience together with the previous and next experience thresholds
            // from the push.
            View.UserModel.SetLevelProgress(response.UserBalance.Experience, response.PreviousExperience, response.NextExperience);
            View.UserModel.Level = response.UserBalance.Level;
        }

        private void OnLevelChanged(int level)
        {
            View.SetLevel(level);
        }

        private void OnBalanceChanged(double userBalance)
        {
            View.SetChips(userBalance);
        }
    }
}
