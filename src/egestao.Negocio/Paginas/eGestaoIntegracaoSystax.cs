namespace egestao.Paginas.Externo
{
    public class eGestaoIntegracaoSystax
    {
    }
}
