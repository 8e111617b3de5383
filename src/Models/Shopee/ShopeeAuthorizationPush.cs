/*
 * Has the same four snake_case fields as SellerShopAuthorization, but the names come from
 * Newtonsoft attributes, which System.Text.Json does not read.
 */
using Newtonsoft.Json;

namespace WebApi.Models.Shopee
{
    public class ShopeeAuthorizationPush
    {
        [JsonProperty(PropertyName = "authorize_type")]
        public string AuthorizeType { get; set; }

        [JsonProperty(PropertyName = "extra")]
        public string Extra { get; set; }

        [JsonProperty(PropertyName = "shop_id")]
        public int ShopId { get; set; }

        [JsonProperty(PropertyName = "success")]
        public int Success { get; set; }
    }
}
