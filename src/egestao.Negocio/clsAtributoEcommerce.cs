using System.Data;

namespace egestao.Negocio
{
    public class clsAtributoEcommerce : clsBase
    {
        private const string SELECT_IMAGENS = "SELECT ds_imagem_1, ds_imagem_2, ds_imagem_3, ds_imagem_4, ds_imagem_5 FROM produto_imagem WHERE nr_codigo_produto = @p0";

        /// <summary>Uma linha: cada coluna não nula é o arquivo de uma imagem do produto.</summary>
        public DataTable SelecionaImagemProduto(string nrCodigoProduto)
        {
            return Consultar(SELECT_IMAGENS, nrCodigoProduto).Tables[0];
        }

        /// <summary>As imagens do produto publicadas no aplicativo.</summary>
        public DataTable SelecionaImagemProdutoApp(string nrCodigoProduto)
        {
            return Consultar(SELECT_IMAGENS + " AND fg_aplicativo", nrCodigoProduto).Tables[0];
        }
    }
}
