/*
 * Dialog for an in-app message. Setup stores the message settings and raises Configured. The body
 * stays locked behind a spinner until SetBodyImage receives the downloaded texture. Clicking the
 * body closes the dialog and raises Accept; the close button closes it and raises Decline.
 */
using System;
using com.telrania.dice.legends.service.inapps.dto;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.overlay.popup;
using UnityEngine;
using UnityEngine.UI;


namespace com.telrania.dice.legends.view.inapps
{
    public class InappMessageView : AnimatedDialog, IWidget
    {
        [SerializeField]
        private Button _closeButton;

        [SerializeField]
        private Button _bodyButton;

        [SerializeField]
        private RectTransform _container;

        [SerializeField]
        private Image _bodyImage;

        [SerializeField]
        private GameObject _spinner;

        public event Action Configured;

        public event Action Decline;

        public event Action Accept;

        public InappMessageDto MessageSettings { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            // Both buttons start non-interactive and the close button starts hidden, so nothing
            // can be accepted or declined before the image is shown.
            _bodyButton.interactable = false;
            _closeButton.interactable = false;

            _closeButton.gameObject.SetActive(false);
            _closeButton.onClick.AddListener(() =>
            {
                Close();

                if (Decline != null)
                    Decline();
            });

            _bodyButton.onClick.AddListener(() =>
            {
                // Disabling the body button first keeps a second click from raising Accept again
                // while the dialog closes.
                _bodyButton.interactable = false;
                Close();

                if (Accept != null)
                    Accept();
            });
        }

        public void SetBodyImage(Texture2D texture)
        {
            _bodyImage.sprite = Sprite.Create(texture, new Rect(0, 0, (float) texture.width, (float) texture.height), Vector2.zero);
            _bodyImage.color = new Color(1f, 1f, 1f, 1f);
            _bodyImage.type = Image.Type.Simple;
            _bodyImage.preserveAspect = true;
            // The smaller ratio fits the whole texture inside the container. For example, 1600x900
            // in 800x600 gives min(0.5, 0.667) = 0.5, which makes an 800x450 image.
            var textureToContainerRatio = Mathf.Min(_container.rect.width/texture.width, _container.rect.height/texture.height);
            var _bodyImageRect = _bodyImage.gameObject.GetComponent<RectTransform>();
            _bodyImageRect.sizeDelta = new Vector2(texture.width*textureToContainerRatio, texture.height*textureToContainerRatio);

            var _closeButtonRect = _closeButton.gameObject.GetComponent<RectTransform>();
            // Half the size difference places the close button in the image's top-right corner
            // when both share the same centre. For a 60x60 button on an 800x450 image, that gives
            // (800-60)/2 = 370 by (450-60)/2 = 195.
            var _closeButtonPosition = new Vector3((_bodyImageRect.rect.width - _closeButtonRect.rect.width)/2,
                (_bodyImageRect.rect.height - _closeButtonRect.rect.height)/2, 0);
            _closeButtonRect.localPosition = _closeButtonPosition;

            _spinner.SetActive(false);
            _bodyButton.interactable = true;
            _closeButton.interactable = true;

            _closeButton.gameObject.SetActive(true);
        }

        public void Setup(object data)
        {
            MessageSettings = (InappMessageDto) data;
            if (Configured != null)
                Configured();
        }
    }
}
