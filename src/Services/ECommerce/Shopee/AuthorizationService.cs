/*
 * Exchanges a shop's authorization code for Shopee access and refresh tokens. GerarTokens POSTs to
 * the token path on the configured base URL, with a signature from Assinar and a JSON body of
 * code, shop id and partner id. The credentials given to the constructor supply both the partner
 * id and the signing key.
 */
using System;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using RestSharp;
using WebApi.Services.ECommerce.Models.Shopee;

namespace WebApi.Services.ECommerce.Shopee
{
    /// <summary>Autorização de lojas na API v2 da Shopee.</summary>
    public class AuthorizationService
    {
        private const string CAMINHO_TOKEN = "/api/v2/auth/token/get";
        private readonly CredenciaisShopee credenciais;

        public AuthorizationService(CredenciaisShopee credenciais)
        {
            this.credenciais = credenciais;
        }

        /// <summary>Troca o código de autorização da loja pelos tokens de acesso.</summary>
        public ResponseHelperShopee<TokenShopee> GerarTokens(string code, int shopId)
        {
            long timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // TrimEnd drops trailing slashes so that joining the base URL and the path never
            // doubles the slash. If the egestao.shopee.url setting is missing, TrimEnd throws.
            var client = new RestClient(ConfigurationManager.AppSettings["egestao.shopee.url"].TrimEnd('/') + CAMINHO_TOKEN);
            var request = new RestRequest(Method.POST);
            request.AddQueryParameter("partner_id", credenciais.PartnerId.ToString());
            request.AddQueryParameter("timestamp", timestamp.ToString());
            // The signed text is partner id, path and timestamp joined with no separators; for
            // example, id 7 and timestamp 1234 give 7/api/v2/auth/token/get1234. It must use the
            // same timestamp sent in the query.
            request.AddQueryParameter("sign", Assinar(credenciais.PartnerId + CAMINHO_TOKEN + timestamp));
            request.AddParameter("application/json", JsonConvert.SerializeObject(new { code, shop_id = shopId, partner_id = credenciais.PartnerId }), ParameterType.RequestBody);

            TokenShopee token = JsonConvert.DeserializeObject<TokenShopee>(client.Execute(request).Content ?? "");
            // Status is true only when an access token came back. An empty body leaves token null,
            // which the null-conditional turns into Status false.
            return new ResponseHelperShopee<TokenShopee> { Status = !string.IsNullOrEmpty(token?.AccessToken), Response = token };
        }

        /// <summary>Assinatura da Shopee: HMAC-SHA256 do texto com a partner_key, em hexadecimal.</summary>
        private string Assinar(string texto)
        {
            // Produces the hex form: bytes 0xAB and 0x0C become AB-0C from BitConverter, then ab0c
            // after the dashes are removed and the text is lowercased.
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(credenciais.PartnerKey ?? "")))
                return BitConverter.ToString(hmac.ComputeHash(Encoding.UTF8.GetBytes(texto))).Replace("-", "").ToLower();
        }
    }
}
