/*
 * Maps a Shopee shop authorization payload using System.Text.Json names. Success is an int, not a
 * bool, so it is read as a number.
 */
using System.Text.Json.Serialization;

namespace WebApi.Models.Shopee
{
    public class SellerShopAuthorization
    {
        [JsonPropertyName("authorize_type")]
        public string AuthorizeType { get; set; }

        [JsonPropertyName("extra")]
        public string Extra { get; set; }

        [JsonPropertyName("shop_id")]
        public int ShopId { get; set; }

        [JsonPropertyName("success")]
        public int Success { get; set; }
    }
}
