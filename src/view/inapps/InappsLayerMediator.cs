/*
 * Feeds in-app messages into the dialog layer. When the INAPP feature is active, it asks the
 * service to load the message list. Whenever the model receives messages or the service asks for
 * the next one, it takes the next message from the model and dispatches a ShowPopupSignal for it.
 */
using com.telrania.dice.legends.model.application;
using com.telrania.dice.legends.model.inapps.api;
using com.telrania.dice.legends.service.inapps.api;
using com.telrania.dice.legends.service.inapps.dto;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.overlay;
using com.telrania.dice.legends.view.overlay.popup;
using strange.extensions.mediation.impl;


namespace com.telrania.dice.legends.view.inapps
{
    public class InappsLayerMediator : Mediator
    {
        [Inject]
        public DialogLayerView View { get; set; }

        [Inject]
        public IInappsService InappsService { get; set; }

        [Inject]
        public IInappsModel Model { get; set; }

        [Inject]
        public IFeatureModel FeatureModel { get; set; }

        [Inject]
        public PopupSignal.ShowPopupSignal ShowPopup { get; set; }

        [Inject]
        public IAssetRegistry PopupAssetRegistry { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            FeatureModel.FeatureListChanged += TryToEnableInapps;
            Model.MessagesReceived += ShowNextMessage;
            InappsService.ShowNext += ShowNextMessage;

            // The feature is checked once on registration and again on every FeatureListChanged,
            // so LoadList can run more than once.
            TryToEnableInapps();
        }

        public override void OnRemove()
        {
            FeatureModel.FeatureListChanged -= TryToEnableInapps;
            Model.MessagesReceived -= ShowNextMessage;
            InappsService.ShowNext -= ShowNextMessage;
            base.OnRemove();
        }

        void TryToEnableInapps()
        {
            if (!FeatureModel.IsFeatureActive("INAPP"))
                return;

            InappsService.LoadList();
        }

        public void ShowNextMessage()
        {
            var message = Model.GetNextMessage();
            // A null message ends the call without dispatching a popup.
            if (message == null)
                return;

            // Popups are enqueued rather than shown at once. Each is parented to this layer's
            // transform, identified by the message id, and carries the message as its payload.
            ShowPopup.Dispatch(new PopupData
            {
                AssetName = Widget.InappMessage.GetAssetName(),
                AssetBundleName = PopupAssetRegistry.GetAssetBundle(Widget.InappMessage.GetAssetName()),
                Payload = message,
                AppearMode = DialogContainer.AppearMode.Enqueue,
                Container = View.transform,
                Id = message.MessageId
            });
        }
    }
}
