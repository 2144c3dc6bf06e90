/*
 * Handles one in-app message popup. Once InappMessageView is configured with its message, the
 * mediator downloads the message image and hands it to the view. It reports the message as
 * collected: true on accept, false on decline or on a failed download.
 */
using com.telrania.dice.legends.service.inapps.api;
using com.telrania.dice.legends.service.restservice;
using strange.extensions.mediation.impl;


namespace com.telrania.dice.legends.view.inapps
{
    public class InappMessageMediator : Mediator
    {
        [Inject]
        public InappMessageView View { get; set; }

        [Inject]
        public IRestService RestService { get; set; }

        [Inject]
        public IInappsService InappService { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            // Configured is raised by View.Setup, and the image download starts only from that
            // event.
            View.Configured += OnViewReady;
            View.Decline += OnViewDecline;
            View.Accept += OnViewAccept;
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.Configured -= OnViewReady;
            View.Decline -= OnViewDecline;
            View.Accept -= OnViewAccept;
        }

        void OnViewReady()
        {
            RestService.Get(View.MessageSettings.MessageUrl, OnMessageLoaded);
        }

        void OnViewAccept()
        {
            InappService.CollectMessage(View.MessageSettings.MessageId, true);
        }

        void OnViewDecline()
        {
            InappService.CollectMessage(View.MessageSettings.MessageId, false);
        }

        void OnMessageLoaded(UnityEngine.WWW www)
        {
            // WWW signals success with an empty error string. On failure the popup closes without
            // ever enabling its buttons.
            if (string.IsNullOrEmpty(www.error))
            {
                View.SetBodyImage(www.texture);
            }
            else
            {
                View.Close();
                InappService.CollectMessage(View.MessageSettings.MessageId, false); // Failed to load image, skip message
            }
        }
    }
}
