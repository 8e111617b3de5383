namespace WebApi.Services.ECommerce.Models.Shopee
{
    /// <summary>Códigos das notificações (push) da Shopee.</summary>
    public enum WebhookCodes
    {
        /// <summary>
        /// The explicit values carry the push code numbers; keep them unchanged.
        /// </summary>
        ShopAuthorization = 1,
        OrderStatus = 3
    }
}
