/*
 * Carries the filters and paging values for a stock data query: product code, type, brand,
 * category, record type and inventory as text. The constructor sets each text filter to an empty
 * string and both paging values to int.MinValue, so none of them starts as null; the properties
 * just read and write those fields.
 */
using System.Web;
namespace WebApi.Models.DisponibilizacaoDados
{
    public class DisponibilizaDadosEstoque
    {
        private string nr_codigo_produto;
        private string tipo_produto;
        private string marca;
        private string categoria_produto;
        private string tipo_registro;
        private string inventario;
        private int? page_number;
        private int? page_count;

        public string CodigoProduto { get => nr_codigo_produto; set => nr_codigo_produto = value; }

        public string TipoProduto { get => tipo_produto; set => tipo_produto = value; }

        public string MarcaProduto { get => marca; set => marca = value; }

        public string CategoriaProduto { get => categoria_produto; set => categoria_produto = value; }
        public string TipoRegistro { get => tipo_registro; set => tipo_registro = value; }
        public string Inventario { get => inventario; set => inventario = value; }
        public int? PageNumber { get => page_number; set => page_number = value; }
        public int? PageCount { get => page_count; set => page_count = value; }

        /// <summary>
        /// After this runs, PageNumber and PageCount read -2147483648, not null, until a caller
        /// assigns them.
        /// </summary>
        public DisponibilizaDadosEstoque()
        {
            // Empty strings rather than null, so a caller can use string methods on any filter
            // without a null check.
            nr_codigo_produto = string.Empty;
            tipo_produto = string.Empty;
            marca = string.Empty;
            categoria_produto = string.Empty;
            tipo_registro = string.Empty;
            inventario = string.Empty;
            page_number = int.MinValue;
            page_count = int.MinValue;
        }
    }
}
