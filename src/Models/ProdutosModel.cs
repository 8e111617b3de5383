/*
 * Carries one product line: code, description, quantity, unit price, discount and a bonus flag.
 * The values are stored exactly as given, and no total or discount is computed here.
 */
namespace WebApi.Models
{
    public class ProdutosModel
    {
        private string codigoProduto;
        private string descricaoProduto;
        private decimal quantidade;
        private decimal precoUnitario;
        private decimal descontoProduto;
        private bool produtoBonificado;

        /// <summary>
        /// Copies all six arguments without checks. A negative quantity, or a discount larger than
        /// the price, is kept as passed.
        /// </summary>
        public ProdutosModel(string codigoProduto, string descricaoProduto, decimal quantidade, decimal precoUnitario, decimal descontoProduto, bool produtoBonificado)
        {
            this.codigoProduto = codigoProduto;
            this.descricaoProduto = descricaoProduto;
            this.quantidade = quantidade;
            this.precoUnitario = precoUnitario;
            this.descontoProduto = descontoProduto;
            this.produtoBonificado = produtoBonificado;
        }

        /// <summary>
        /// Leaves the text fields null, the amounts at zero and ProdutoBonificado false until the
        /// setters run.
        /// </summary>
        public ProdutosModel()
        {
        }

        public string CodigoProduto { get => codigoProduto; set => codigoProduto = value; }
        public string DescricaoProduto { get => descricaoProduto; set => descricaoProduto = value; }
        public decimal Quantidade { get => quantidade; set => quantidade = value; }
        public decimal PrecoUnitario { get => precoUnitario; set => precoUnitario = value; }
        public decimal DescontoProduto { get => descontoProduto; set => descontoProduto = value; }
        public bool ProdutoBonificado { get => produtoBonificado; set => produtoBonificado = value; }
    }
}
