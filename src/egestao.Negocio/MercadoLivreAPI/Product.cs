namespace egestao.Negocio.MercadoLivreAPI
{
    /// <summary>Anúncio do Mercado Livre (o RetornoMeliController só o instancia).</summary>
    public class Product
    {
    }
}
