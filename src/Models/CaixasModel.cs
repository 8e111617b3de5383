/*
 * Carries a packaging entry's code, box capacity, description, product code and box barcode as
 * plain settable properties. The only constructor takes no arguments, so every value starts at
 * zero or null until assigned.
 */
namespace WebApi.Models
{
    public class CaixasModel
    {
        private int codigoEmbalagem;
        private decimal capacidadeCaixa;
        private string descricaoEmbalagem;
        private int codigoProduto;
        private string codigoBarrasCaixa;

        public CaixasModel()
        {
        }

        public string CodigoBarrasCaixa { get => codigoBarrasCaixa; set => codigoBarrasCaixa = value; }
        public int CodigoEmbalagem { get => codigoEmbalagem; set => codigoEmbalagem = value; }
        /// <summary>
        /// Capacity is decimal, so fractional capacities are kept exactly in base ten.
        /// </summary>
        public decimal CapacidadeCaixa { get => capacidadeCaixa; set => capacidadeCaixa =  value;}
        public string DescricaoEmbalagem { get => descricaoEmbalagem; set => descricaoEmbalagem = value;}
        public int CodigoProduto { get => codigoProduto; set => codigoProduto = value; }
    }
}
