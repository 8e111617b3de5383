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

        /// <summary>Atributos da publicação de um tipo (1 obrigatórios, 5 comuns, 0 de variação, 4 json); todos os tipos têm as mesmas colunas.</summary>
        public DataTable Seleciona(int cdProdutoEcommerce, int cdProduto, int tipo)
        {
            return Consultar(@"SELECT cd_atributo_ecommerce, cd_produto, nr_atributo, ds_atributo, ds_valor_atributo, fg_obrigatorio FROM atributo_ecommerce
                WHERE cd_produto_ecommerce = @p0 AND (@p1::int IS NULL OR cd_produto = @p1) AND ind_tipo = @p2 ORDER BY cd_atributo_ecommerce",
                cdProdutoEcommerce, cdProduto, tipo).Tables[0];
        }

        public void GravaAtributos(int cdProdutoEcommerce, int cdProduto, string nrAtributo, string dsAtributo, string dsValorAtributo, bool fgObrigatorio, int cdUsuario, int tipo)
        {
            Executar(@"INSERT INTO atributo_ecommerce (cd_produto_ecommerce, cd_produto, nr_atributo, ds_atributo, ds_valor_atributo, fg_obrigatorio, cd_usuario, ind_tipo)
                VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)", cdProdutoEcommerce, cdProduto, nrAtributo, dsAtributo, dsValorAtributo, fgObrigatorio, cdUsuario, tipo);
        }
    }
}
