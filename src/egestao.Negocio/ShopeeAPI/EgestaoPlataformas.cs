namespace egestao.Negocio.ShopeeAPI
{
    /// <summary>Plataformas de e-commerce do eGestão (cd_plataforma_ecommerce).</summary>
    public enum EgestaoPlataformas { Shopee = 2 }
}
