/*
 * Result dialog for a purchase. Setup fills in the message, switches between success and failure
 * content, and stores the close callback, which runs after the OK button closes the dialog.
 */
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.overlay.popup;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.pp {
  public class PurchaseSuccessView : AnimatedDialog, IWidget {

    public class Settings {
      public System.Action OnClose;

      public Settings(bool success, long coins, double cost, System.Action close, string message = "") {
        Success = success;
        Coins = coins;
        Cost = cost;
        OnClose = close;
        Message = message;

      }

      public bool Success { get; private set; }
      public long Coins { get; private set; }
      public double Cost { get; private set; }
      public string Message { get; private set; }
    }

    [SerializeField]
    private TextMeshProUGUI _text;
    [SerializeField]
    private Button _okBtn;
    [SerializeField]
    private GameObject[] _successContent;
    [SerializeField]
    private GameObject[] _failedContent;

    public System.Action OnConnect;

    public System.Action OnClose;

    public void Setup(object data) {
      if (data == null) return;
      var dataView = (Settings) data;

      // With no custom message, the text is built from Coins and Cost. For example, 1500 and 4.99
      // give "You purchased 1,500 coins for $4.99" in a culture that groups digits with commas.
      // The screen hit is sent only for successful purchases whose text is built this way.
      if(string.IsNullOrEmpty(dataView.Message))
      {
        if(dataView.Success) GoogleAnalytics.Client.SendScreenHit("Popup_PurchaseSuccess");
        _text.text = string.Format("You purchased {0:N0} coins for ${1}", dataView.Coins, dataView.Cost);
      }
      else
      {
        _text.text = dataView.Message;
      }

      // Clearing the listeners first keeps a repeated Setup from attaching OnCloseDialog twice.
      _okBtn.onClick.RemoveAllListeners();
      _okBtn.onClick.AddListener(OnCloseDialog);

      foreach (var content in _failedContent) {
        content.SetActive(!dataView.Success);
      }

      foreach (var content in _successContent) {
        content.SetActive(dataView.Success);
      }

      // The callback is replaced, not added, so only the latest Setup's callback runs. A null
      // payload keeps the previous one.
      OnClose = dataView.OnClose;
    }

    private void OnCloseDialog() {
      Close();
      if (OnClose != null) OnClose();
    }
  }
}
