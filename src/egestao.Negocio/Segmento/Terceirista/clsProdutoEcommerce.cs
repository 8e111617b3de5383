namespace egestao.Negocio.Segmento.Terceirista
{
    /// <summary>Publicação de um produto numa conta de e-commerce (produto_ecommerce).</summary>
    public class clsProdutoEcommerce : clsBase
    {
        public int codigoProduto { get; set; } = int.MinValue;
        public int codigoDadosIntegracaoEcommerce { get; set; } = int.MinValue;
        public bool flagHabilitado { get; set; }

        /// <summary>Inclui a publicação e devolve o seu código.</summary>
        public int Gravar(int cdUsuario)
        {
            return (int)Escalar(@"INSERT INTO produto_ecommerce (cd_produto, cd_dados_integracao_ecommerce, fg_habilitado, cd_usuario)
                VALUES (@p0, @p1, @p2, @p3) RETURNING cd_produto_ecommerce", codigoProduto, codigoDadosIntegracaoEcommerce, flagHabilitado, cdUsuario);
        }
    }
}
