/*
 * Generic Shopee envelope whose data field is deserialized into T. Here shop_id is a long, while
 * partner_id, code and timestamp are int.
 */
using System.Text.Json.Serialization;

namespace WebApi.Models.Shopee
{
    public class ShopeeBaseBody<T>
    {
        [JsonPropertyName("data")]
        public T Data { get; set; }

        [JsonPropertyName("partner_id")]
        public int PartnerId { get; set; }

        [JsonPropertyName("shop_id")]
        public long ShopId { get; set; }

        [JsonPropertyName("code")]
        public int Code { get; set; }

        [JsonPropertyName("timestamp")]
        public int Timestamp { get; set; }
    }
}
