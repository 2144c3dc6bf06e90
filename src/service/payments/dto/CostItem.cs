/*
 * A purchasable payment page option read from server JSON. Its Sku is the store product identifier
 * that OpenIAB purchases use, and OptionId is sent when a transaction is created. MapSku registers
 * the Sku under its own name for the Google and iOS stores.
 */
using System;
using com.telrania.dice.legends.util;
using Newtonsoft.Json;
using OnePF;

namespace com.telrania.dice.legends.service.payments.dto
{
    [Serializable]
    public class CostItem
    {
        [JsonProperty("optionId")]
        public long OptionId { get; set; }
        [JsonProperty("cost")]
        public double Cost { get; set; }
        [JsonProperty("realCost")]
        public double RealCost { get; set; }
        [JsonProperty("quantity")]
        public long Amount { get; set; }
        [JsonProperty("mobileProductName")]
        public string Sku { get; set; }
        [JsonProperty("defaultOption")]
        public bool DefaultOption { get; set; }
        [JsonProperty("bestValue")]
        public bool BestValue { get; set; }

        /// <summary>
        /// Any exception from mapping is logged as a warning and does not reach the caller. If the
        /// Google mapping throws, the iOS mapping is skipped.
        /// </summary>
        public void MapSku ()
        {
            try
            {
                OpenIAB.mapSku(Sku, OpenIAB_Android.STORE_GOOGLE, Sku);
                OpenIAB.mapSku(Sku, OpenIAB_iOS.STORE, Sku);
            }
            catch(Exception e)
            {
                DlLogger.LogWarning (DlLogger.LogCategory.Payments, e);
            }
        }
    }
}
