namespace WebApi.Services.ECommerce
{
    /// <summary>Resposta de uma chamada à API da Shopee.</summary>
    public class ResponseHelperShopee<T>
    {
        /// <summary>
        /// When Status is false, Response may still hold whatever content was parsed.
        /// </summary>
        public bool Status { get; set; }
        public T Response { get; set; }
    }
}
