/*
 * Holds a payment response parsed from JSON, keeping the status, the message and the two balances
 * as text. Any field absent from the text stays null.
 */
namespace ralrarex.Panorama.List.Scripts.Data
{
    using LitJson;

    public class PanoramaPayData
    {
        public PanoramaPayData()
        {
        }

        public PanoramaPayData(string json)
        {
            var data = JsonMapper.ToObject(json);

            // Each test looks for the name anywhere in the raw JSON string rather than among the
            // parsed keys.
            if (json.Contains("statusCode"))
            {
                StatusCode = data["statusCode"].ToString();
            }

            if (json.Contains("message"))
            {
                Message = data["message"].ToString();
            }

            if (json.Contains("recharge_modou"))
            {
                RechargeModou = data["recharge_modou"].ToString();
            }

            if (json.Contains("gift_modou"))
            {
                GiftModou = data["gift_modou"].ToString();
            }
        }

        #region Property

        public string StatusCode { get; set; }

        public string Message { get; set; }

        public string RechargeModou { get; set; }

        public string GiftModou { get; set; }

        #endregion
    }
}
