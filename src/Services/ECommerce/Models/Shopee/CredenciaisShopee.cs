namespace WebApi.Services.ECommerce.Models.Shopee
{
    /// <summary>Credenciais de parceiro da Shopee (partner_id e partner_key).</summary>
    public class CredenciaisShopee
    {
        public int PartnerId { get; set; }
        /// <summary>
        /// Used as the HMAC key when signing; a null key is signed as an empty key.
        /// </summary>
        public string PartnerKey { get; set; }
    }
}
