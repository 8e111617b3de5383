/*
 * Links a product to a warehouse address with a quantity and a lot. It holds the nested
 * EnderecoWMS and ProdutoModel alongside flat product fields.
 */
using WebApi.Models.Produtos;

namespace WebApi.Models.WMS
{
    public class EnderecoProdutoWMS
    {
        private int? cd_wms_endereco_produto;
        private EnderecoWMS endereco;
        private ProdutoModel produto;
        private decimal? nr_quantidade;
        private string nr_lote;
        private string nr_codigo_produto;
        private string ds_codigo_barra;
        private string ds_produto;
        private int cd_produto;

        public int? CdWmsEnderecoProduto
        {
            get { return cd_wms_endereco_produto; }
            set { cd_wms_endereco_produto = value; }
        }

        public EnderecoWMS Endereco
        {
            get { return endereco; }
            set { endereco = value; }
        }

        public ProdutoModel Produto
        {
            get { return produto; }
            set { produto = value; }
        }

        public decimal? Quantidade
        {
            get { return nr_quantidade; }
            set { nr_quantidade = value; }
        }

        public string Lote
        {
            get => nr_lote;
            set => nr_lote = value;
        }

        /// <summary>
        /// CdProduto, NrCodigo, CodigoBarras and Nome are stored apart from Produto. Setting one
        /// side does not update the other, so both must be filled for them to agree. CdProduto is a
        /// plain int and reads 0 when unset, unlike the nullable ids.
        /// </summary>
        public int CdProduto
        {
            get => cd_produto;
            set => cd_produto = value;
        }

        public string NrCodigo
        {
            get => nr_codigo_produto; 
            set => nr_codigo_produto = value;
        }

        public string CodigoBarras
        {
            get => ds_codigo_barra;
            set => ds_codigo_barra = value;
        }

        public string Nome
        {
            get => ds_produto;
            set => ds_produto = value;
        }
    }
}
