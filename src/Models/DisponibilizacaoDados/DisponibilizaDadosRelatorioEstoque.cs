/*
 * One row of the stock report: company and affiliate, product identity and classification as text,
 * then quantities, costs and values as nullable decimals, and the record type and inventory text
 * that the stock query filter also names. Each property only reads or writes its field; nothing
 * here derives one value from another, so CustoEstoque, for example, is stored as given rather
 * than computed from CustoProduto and a quantity.
 */
using System.Web;
namespace WebApi.Models.DisponibilizacaoDados
{
    public class DisponibilizaDadosRelatorioEstoque
    {
        /// <summary>
        /// Company and affiliated company are names only; this row carries no codes for them.
        /// </summary>
        private string empresa;
        private string empresacoligada;
        private string codigoproduto;
        private string descricaoproduto;
        private string tipoproduto;
        private string marca;
        private string categoriaproduto;
        private string subcategoriaproduto;
        /// <summary>
        /// Quantities are decimal? so a missing figure is null and stays distinct from a real 0,
        /// and fractional quantities are allowed.
        /// </summary>
        private decimal? quantidadefisico;
        private decimal? quantidaderetidaqualidade;
        private decimal? quantidadereservada;
        /// <summary>
        /// Price and cost fields use decimal for exact currency arithmetic; none is checked against
        /// the others here.
        /// </summary>
        private decimal? valorpadraoproduto;
        private decimal? custoproduto;
        private decimal? custoestoque;
        private decimal? valorfinalproduto;
        /// <summary>
        /// Same names as TipoRegistro and Inventario on DisponibilizaDadosEstoque, the query filter
        /// for this report.
        /// </summary>
        private string tiporegistro;
        private string inventario;

        public string Empresa { get => empresa; set => empresa = value; }
        public string EmpresaColigada { get => empresacoligada; set => empresacoligada = value; }
        public string CodigoProduto { get => codigoproduto; set => codigoproduto = value; }
        public string DescricaoProduto { get => descricaoproduto; set => descricaoproduto = value; }
        public string TipoProduto { get => tipoproduto; set => tipoproduto = value; }
        public string Marca { get => marca; set => marca = value; }
        public string CategoriaProduto { get => categoriaproduto; set => categoriaproduto = value; }
        public string SubCategoriaProduto { get => subcategoriaproduto; set => subcategoriaproduto = value; }
        public decimal? QuantidadeFisico { get => quantidadefisico; set => quantidadefisico = value; }
        public decimal? QuantidadeRetidaQualidade { get => quantidaderetidaqualidade; set => quantidaderetidaqualidade = value; }
        public decimal? QuantidadeReservada { get => quantidadereservada; set => quantidadereservada = value; } 
        public decimal? ValorPadraoProduto { get => valorpadraoproduto; set => valorpadraoproduto = value; }
        public decimal? CustoProduto { get => custoproduto; set => custoproduto = value; } 
        public decimal? CustoEstoque { get => custoestoque; set => custoestoque = value; }
        public decimal? ValorFinalProduto { get => valorfinalproduto; set => valorfinalproduto = value; }
        public string TipoRegistro { get => tiporegistro; set => tiporegistro = value; }
        public string Inventario { get => inventario; set => inventario = value; }
    }
}
