using Newtonsoft.Json;

namespace WebApi.Services.ECommerce.Models.Shopee
{
    /// <summary>Tokens de acesso de uma loja na Shopee.</summary>
    public class TokenShopee
    {
        /// <summary>
        /// The JSON names follow the snake_case fields of the token response body.
        /// </summary>
        [JsonProperty(PropertyName = "access_token")]
        public string AccessToken { get; set; }

        [JsonProperty(PropertyName = "refresh_token")]
        public string RefreshToken { get; set; }
    }
}
