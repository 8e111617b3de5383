namespace WebApi.Models.Produtos
{
    /// <summary>
    /// Every field is nullable and none is validated here, so any subset may arrive as null.
    /// </summary>
    public class CategoriaProdutoModel
    {
        /// <summary>
        /// Código da categoria do produto
        /// </summary>
        private int? cd_categoria_produto;

        /// <summary>
        /// Categoria do produto
        /// </summary>
        private string ds_categoria_produto;

        /// <summary>
        /// Markup inicial
        /// </summary>
        private decimal? vlr_markup_inicial;

        /// <summary>
        /// Markup mínimo
        /// </summary>
        private decimal? vlr_markup_minimo;

        /// <summary>
        /// Ordem da categoria
        /// </summary>
        private int? nr_ordem;

        /// <summary>
        /// Informa a categoria referente ao produto no Mercado Livre
        /// </summary>
        private int? cd_categoria_mercado_livre;

        /// <summary>
        /// Código da categoria do produto
        /// </summary>
        public int? CdCategoriaProduto
        {
            get { return cd_categoria_produto; }
            set { cd_categoria_produto = value; }
        }

        /// <summary>
        /// Categoria do produto
        /// </summary>
        public string CategoriaProduto
        {
            get { return ds_categoria_produto; }
            set { ds_categoria_produto = value; }
        }

        /// <summary>
        /// Markup inicial
        /// </summary>
        public decimal? MarkupInicial
        {
            // The initial markup is stored as given. Nothing here checks that it is at least
            // MarkupMinimo.
            get { return vlr_markup_inicial; }
            set { vlr_markup_inicial = value; }
        }

        /// <summary>
        /// Markup mínimo
        /// </summary>
        public decimal? MarkupMinimo
        {
            // Nothing here checks this against MarkupInicial or requires it to be positive.
            get { return vlr_markup_minimo; }
            set { vlr_markup_minimo = value; }
        }

        /// <summary>
        /// Ordem da categoria
        /// </summary>
        public int? NrOrdem
        {
            // Nothing here enforces that order numbers are unique across categories.
            get { return nr_ordem; }
            set { nr_ordem = value; }
        }

        /// <summary>
        /// Informa a categoria referente ao produto no Mercado Livre
        /// Em caso de dúvida quanto a categoria do Mercado Livre, favor verificar: 
        /// http://api.mercadolibre.com/sites/MLB/categories
        /// </summary>
        public int? CdCategoriaMercadoLivre
        {
            // Holds the external category identifier as given. Nothing here checks that it exists.
            get { return cd_categoria_mercado_livre; }
            set { cd_categoria_mercado_livre = value; }
        }
    }
}
