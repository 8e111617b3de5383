using System.Data;

namespace egestao.Negocio
{
    public class clsECommerce : clsBase
    {
        /// <summary>Dados de acesso às plataformas de e-commerce (dados_integracao_ecommerce), carregados por CarregaDadosWebService.</summary>
        public DataTable DadosWebService { get; private set; } = new DataTable("Table");

        /// <summary>Carrega os dados de acesso da plataforma (int.MinValue = todas).</summary>
        public void CarregaDadosWebService(int codigoPlataforma)
        {
            DadosWebService = Consultar(@"SELECT cd_dados_integracao_ecommerce, ds_url_webservice, ds_login_webservice, ds_chave_webservice, ds_indentificador_webservice,
                    ds_refresh_token, cd_plataforma_ecommerce, cd_centro_custo
                FROM dados_integracao_ecommerce WHERE (@p0::int IS NULL OR cd_plataforma_ecommerce = @p0) ORDER BY cd_dados_integracao_ecommerce", codigoPlataforma).Tables[0];
            DadosWebService.TableName = "Table";
        }

        /// <summary>Publicações do produto na plataforma, com o saldo em cada filial (inventário).</summary>
        public DataTable SelecionaPublicacoes(int codigoProduto, int plataformaEcommerce, int codigoInventario)
        {
            return Consultar(@"SELECT pp.cd_produto, pp.cd_plataforma_ecommerce, pp.ds_codigo_plataforma, i.cd_inventario, i.ds_inventario,
                    coalesce((SELECT sum(e.nr_quantidade_liberada_qualidade) FROM estoque_lote e WHERE e.cd_produto = pp.cd_produto AND e.cd_inventario = i.cd_inventario), 0) AS nr_saldo
                FROM produto_publicacao pp CROSS JOIN inventario i
                WHERE pp.cd_produto = @p0 AND (@p1::int IS NULL OR pp.cd_plataforma_ecommerce = @p1) AND (@p2::int IS NULL OR i.cd_inventario = @p2)
                ORDER BY pp.ds_codigo_plataforma, i.cd_inventario", codigoProduto, plataformaEcommerce, codigoInventario).Tables[0];
        }

        /// <summary>Resumo das contas a receber em aberto por cliente (tipo 1: todos os clientes com parcela em aberto).</summary>
        public DataSet RetornoContaReceberWebservice(int tipo)
        {
            return Consultar(@"SELECT c.cd_cliente AS ""CodigoAluno"", c.ds_razao_social AS ""Informacoes"",
                    count(*) FILTER (WHERE p.dt_parcela >= current_date) || ' título(s) a vencer' AS ""InformacoesAVencer"",
                    count(*) FILTER (WHERE p.dt_parcela >= current_date - interval '12 months') || ' título(s) nos últimos 12 meses' AS ""Informacoes12Meses"",
                    coalesce(c.nr_cnpj, c.nr_cpf, '') AS ""Documento"",
                    coalesce(max(current_date - p.dt_parcela::date) FILTER (WHERE p.dt_parcela < current_date), 0) AS ""TotalDiasAtraso"",
                    sum(p.vlr_parcela) AS ""ValorTitulosAberto"", count(*)::int AS ""QuantidadeTitulosAberto"",
                    coalesce(c.vlr_credito, 0) - sum(p.vlr_parcela) AS ""ValorSaldo"",
                    (count(*) FILTER (WHERE p.dt_parcela < current_date))::int AS ""TotalTituloVencido"",
                    coalesce(sum(p.vlr_parcela) FILTER (WHERE p.dt_parcela >= current_date), 0) AS ""ValorTotalTituloAVencer"",
                    (count(*) FILTER (WHERE p.dt_parcela >= current_date))::int AS ""QuantidadeTotalTituloAVencer""
                FROM conta_receber_parcela p JOIN conta_receber r ON r.cd_conta_receber = p.cd_conta_receber JOIN cliente c ON c.cd_cliente = r.cd_cliente
                WHERE NOT p.fg_recebido AND NOT p.fg_baixa_solicitada AND @p0 = 1
                GROUP BY c.cd_cliente ORDER BY c.cd_cliente", tipo);
        }

        /// <summary>Todas as empresas do banco central.</summary>
        public DataTable PesquisaTodasEmpresas()
        {
            return ConsultarCentral("SELECT cd_empresa_admin, ds_nome_empresa, ds_pasta, ds_banco, ds_banco AS ds_banco_oledb FROM empresa_admin ORDER BY cd_empresa_admin").Tables[0];
        }

        /// <summary>String de conexão (criptografada) da empresa, no banco central.</summary>
        public DataTable PesquisarStringConexao(int cdEmpresaAdmin)
        {
            return ConsultarCentral("SELECT ds_banco FROM empresa_admin WHERE cd_empresa_admin = @p0", cdEmpresaAdmin).Tables[0];
        }
    }
}

namespace egestao.Negocio
{
    /// <summary>Parâmetros da integração de e-commerce.</summary>
    public class clsParametrosEcommerce : clsBase
    {
        public int plataformaEcommerce { get; set; } = int.MinValue;

        public void Carregar(int cdDadosIntegracaoEcommerce)
        {
            object plataforma = Escalar("SELECT cd_plataforma_ecommerce FROM dados_integracao_ecommerce WHERE cd_dados_integracao_ecommerce = @p0", cdDadosIntegracaoEcommerce);
            plataformaEcommerce = plataforma as int? ?? int.MinValue;
        }
    }

    /// <summary>Alertas por e-mail das empresas.</summary>
    public class clsAlertaEmail : clsBase
    {
        /// <summary>Resumo das contas a receber em aberto por cliente (tipo 1: todos os clientes com parcela em aberto).</summary>
        public DataSet RetornoContaReceberWebservice(int tipo)
        {
            return Consultar(@"SELECT c.cd_cliente AS ""CodigoAluno"", c.ds_razao_social AS ""Informacoes"",
                    count(*) FILTER (WHERE p.dt_parcela >= current_date) || ' título(s) a vencer' AS ""InformacoesAVencer"",
                    count(*) FILTER (WHERE p.dt_parcela >= current_date - interval '12 months') || ' título(s) nos últimos 12 meses' AS ""Informacoes12Meses"",
                    coalesce(c.nr_cnpj, c.nr_cpf, '') AS ""Documento"",
                    coalesce(max(current_date - p.dt_parcela::date) FILTER (WHERE p.dt_parcela < current_date), 0) AS ""TotalDiasAtraso"",
                    sum(p.vlr_parcela) AS ""ValorTitulosAberto"", count(*)::int AS ""QuantidadeTitulosAberto"",
                    coalesce(c.vlr_credito, 0) - sum(p.vlr_parcela) AS ""ValorSaldo"",
                    (count(*) FILTER (WHERE p.dt_parcela < current_date))::int AS ""TotalTituloVencido"",
                    coalesce(sum(p.vlr_parcela) FILTER (WHERE p.dt_parcela >= current_date), 0) AS ""ValorTotalTituloAVencer"",
                    (count(*) FILTER (WHERE p.dt_parcela >= current_date))::int AS ""QuantidadeTotalTituloAVencer""
                FROM conta_receber_parcela p JOIN conta_receber r ON r.cd_conta_receber = p.cd_conta_receber JOIN cliente c ON c.cd_cliente = r.cd_cliente
                WHERE NOT p.fg_recebido AND NOT p.fg_baixa_solicitada AND @p0 = 1
                GROUP BY c.cd_cliente ORDER BY c.cd_cliente", tipo);
        }

        /// <summary>Todas as empresas do banco central.</summary>
        public DataTable PesquisaTodasEmpresas() => new clsECommerce().PesquisaTodasEmpresas();
    }
}
