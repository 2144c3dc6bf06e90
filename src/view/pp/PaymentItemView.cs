/*
 * Fills one purchasable entry of the payment page from a CostItem and reports clicks on its buy
 * button through BuyItem, passing the item stored at setup.
 */
using com.telrania.dice.legends.service.payments.dto;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;


namespace com.telrania.dice.legends.view.pp {
  public class PaymentItemView : strange.extensions.mediation.impl.View {
    [SerializeField]
    private Text _asset;
    [SerializeField]
    private TextMeshProUGUI _cost;
    [SerializeField]
    private TextMeshProUGUI _amount;
    [SerializeField]
    private Button _buttonBuy;
    [SerializeField]
    private Image[] _coins;
    [SerializeField]
    private Image _highlight;
    [SerializeField]
    private Image _bestValue;
    [SerializeField]
    private Image _mostPopular;

    public event System.Action<CostItem> BuyItem;

    public CostItem Item { get; private set; }

    public void SetupFromCostItem(CostItem data) {

      // A Cost of 4.5 formats as "$4.50". Amount uses N0, so it shows no decimals.
      _cost.text = "$" + data.Cost.ToString("N2");
      _amount.text = data.Amount.ToString("N0");
      _asset.text = string.Format("Id: {0}, Real:{1} Sku: {2}", data.OptionId, data.RealCost, data.Sku);
      _buttonBuy.onClick.AddListener(OnButtonClick);
      Item = data;
      // OptionId is 1-based: option 1 enables the first coin image, so the value must lie between
      // 1 and the length of _coins. Other coin images keep their prefab state.
      _coins[data.OptionId - 1].gameObject.SetActive(true);
      // The highlight frame shows whenever either of the two badges below is shown.
      _highlight.gameObject.SetActive(data.BestValue || data.DefaultOption);
      _bestValue.gameObject.SetActive(data.BestValue);
      _mostPopular.gameObject.SetActive(data.DefaultOption);
    }

    private void OnButtonClick() {
      if(BuyItem != null) BuyItem(Item);
    }
  }
}
