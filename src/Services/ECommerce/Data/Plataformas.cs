namespace WebApi.Services.ECommerce.Data
{
    /// <summary>Plataformas de e-commerce (cd_plataforma_ecommerce).</summary>
    public enum Plataformas
    {
        /// <summary>
        /// The value is explicit and must equal the stored platform code, so do not renumber it.
        /// </summary>
        Shopee = 2
    }
}
