/*
 * Dialog that lists CostItems as PaymentItemView children of _itemsContainer, toggles a spinner,
 * and forwards each item's buy click through its own BuyItem event. The close button first raises
 * PopupClose, which gathers the OnClose callbacks passed in through Settings, and then closes the
 * dialog.
 */
using com.telrania.dice.legends.service.payments.dto;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.overlay.popup;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.pp {
    public class PaymentPageView : AnimatedDialog, IWidget {

        public class Settings {
            public System.Action OnClose;

            public Settings(System.Action onClose) {
                OnClose = onClose;
            }
        }

        [SerializeField]
        private PaymentItemView _itemPrefab;
        [SerializeField]
        private Transform _itemsContainer;
        [SerializeField]
        private Button _closeButton;
        [SerializeField]
        private GameObject _spinner;

        public event System.Action PopupClose;
        public event System.Action<CostItem> BuyItem;

        protected override void Awake() {
            base.Awake();
            _closeButton.onClick.AddListener(OnCloseClick);
        }

        public void Clear() {
            // Each child is detached before Destroy because Destroy is deferred to the end of the
            // frame. Without SetParent(null), childCount would never drop and the loop would not
            // end.
            while (_itemsContainer.childCount > 0) {
                var child = _itemsContainer.transform.GetChild(0);
                child.SetParent(null);
                Destroy(child.gameObject);
            }
        }

        public void ShowPreloader(bool show) {
            _spinner.SetActive(show);
        }

        public void CreateItem(CostItem data) {
            var go = Instantiate(_itemPrefab) as PaymentItemView;
            // Passing false for worldPositionStays keeps the prefab's local layout under the
            // container.
            go.transform.SetParent(_itemsContainer, false);
            var behaviour = go.GetComponent<PaymentItemView>();
            behaviour.SetupFromCostItem(data);
            behaviour.BuyItem += OnItemClick;
        }

        private void OnItemClick(CostItem item) {
            if (BuyItem != null) BuyItem(item);
        }

        private void OnCloseClick() {
            if (PopupClose != null) PopupClose();
            Close();
        }

        public void Setup(object data) {
            if (data == null) {
                return;
            }
            // Any non-null payload other than Settings throws InvalidCastException here.
            var settings = (Settings) data;
            Setup(settings);
        }

        public void Setup(Settings settings) {
            // Handlers add up, so each call attaches one more OnClose.
            PopupClose += settings.OnClose;
        }

      }
}
