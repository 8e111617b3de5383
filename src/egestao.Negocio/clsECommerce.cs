/*
 * Reads and writes e-commerce integration data: access credentials per platform, the platform
 * list, product publications with stock per inventory, an open-receivables summary per client, and
 * company rows from the central database. CarregaDadosWebService and CarregaPlataformas store
 * their results in DadosWebService and PlataformasEcommerce, which start as empty tables named
 * "Table". Incluir saves a table shaped like DadosWebService back to the database. The other
 * queries return their results directly. clsParametrosEcommerce finds the platform code of one
 * integration record, and clsAlertaEmail reuses the company query of clsECommerce.
 */
using System;
using System.Data;
using egestao.Negocio.ShopeeAPI;

namespace egestao.Negocio
{
    public class clsECommerce : clsBase
    {
        /// <summary>Dados de acesso às plataformas de e-commerce (dados_integracao_ecommerce), carregados por CarregaDadosWebService.</summary>
        public DataTable DadosWebService { get; private set; } = new DataTable("Table");

        /// <summary>Carrega os dados de acesso da plataforma (int.MinValue = todas).</summary>
        public void CarregaDadosWebService(int codigoPlataforma)
        {
            // A null @p0 turns off the platform filter in the SQL, so every integration row comes
            // back; otherwise only the rows of that platform are returned.
            DadosWebService = Consultar(@"SELECT cd_dados_integracao_ecommerce, ds_url_webservice, ds_login_webservice, ds_chave_webservice, ds_indentificador_webservice,
                    ds_refresh_token, cd_plataforma_ecommerce, cd_centro_custo
                FROM dados_integracao_ecommerce WHERE (@p0::int IS NULL OR cd_plataforma_ecommerce = @p0) ORDER BY cd_dados_integracao_ecommerce", codigoPlataforma).Tables[0];
            // Renames the loaded table to "Table", the same name the initial empty table has, so
            // code that reads it by name sees one name before and after loading.
            DadosWebService.TableName = "Table";
        }

        /// <summary>Plataformas de e-commerce, com os dados de parceiro (carregadas por CarregaPlataformas).</summary>
        public DataTable PlataformasEcommerce { get; private set; } = new DataTable("Table");

        public void CarregaPlataformas()
        {
            PlataformasEcommerce = Consultar("SELECT cd_plataforma_ecommerce, ds_plataforma_ecommerce, ds_parceiro_id, ds_parceiro_code FROM plataforma_ecommerce ORDER BY cd_plataforma_ecommerce").Tables[0];
        }

        /// <summary>Grava os dados de acesso: a linha com cd_dados_integracao_ecommerce 0 é incluída, as outras alteradas.</summary>
        public static void Incluir(DataTable dadosWebService, EgestaoPlataformas plataforma)
        {
            foreach (DataRow dr in dadosWebService.Rows)
            {
                // One array feeds both statements: the INSERT ignores @p0 and the UPDATE uses it
                // in WHERE. @p6 always comes from the plataforma argument, so each row is saved
                // under that platform whatever cd_plataforma_ecommerce the row itself holds.
                object[] valores = { dr["cd_dados_integracao_ecommerce"], dr["ds_url_webservice"], dr["ds_login_webservice"], dr["ds_chave_webservice"],
                    dr["ds_indentificador_webservice"], dr["ds_refresh_token"], (int)plataforma, dr["cd_centro_custo"] };
                if (Convert.ToInt32(dr["cd_dados_integracao_ecommerce"]) == 0)
                    Executar(@"INSERT INTO dados_integracao_ecommerce (ds_url_webservice, ds_login_webservice, ds_chave_webservice, ds_indentificador_webservice,
                        ds_refresh_token, cd_plataforma_ecommerce, cd_centro_custo) VALUES (@p1, @p2, @p3, @p4, @p5, @p6, @p7)", valores);
                else
                    Executar(@"UPDATE dados_integracao_ecommerce SET ds_url_webservice = @p1, ds_login_webservice = @p2, ds_chave_webservice = @p3,
                        ds_indentificador_webservice = @p4, ds_refresh_token = @p5, cd_plataforma_ecommerce = @p6, cd_centro_custo = @p7
                        WHERE cd_dados_integracao_ecommerce = @p0", valores);
            }
        }

        /// <summary>A publicação (produto_publicacao) do código informado, com o código do anúncio na plataforma (ds_codigo_plataforma).</summary>
        public DataTable PesquisarDadosIntegracaoEcommercePlataforma(string dsCodigoPlataforma, eConsultaPlataformaEcommerce tipoConsulta, string nrCodigoProduto, int codigo, bool somenteHabilitados)
        {
            return Consultar("SELECT cd_produto_publicacao, cd_produto, cd_plataforma_ecommerce, ds_codigo_plataforma FROM produto_publicacao WHERE cd_produto_publicacao = @p0", codigo).Tables[0];
        }

        /// <summary>Publicações do produto na plataforma, com o saldo em cada filial (inventário).</summary>
        public DataTable SelecionaPublicacoes(int codigoProduto, int plataformaEcommerce, int codigoInventario)
        {
            // The CROSS JOIN pairs each publication with each inventory, so 2 publications and 3
            // inventories give 6 rows. nr_saldo sums the quality-released lot quantity for that
            // product and inventory, and is 0 when there are no lots. A null @p1 or @p2 turns off
            // the platform or inventory filter.
            return Consultar(@"SELECT pp.cd_produto, pp.cd_plataforma_ecommerce, pp.ds_codigo_plataforma, i.cd_inventario, i.ds_inventario,
                    coalesce((SELECT sum(e.nr_quantidade_liberada_qualidade) FROM estoque_lote e WHERE e.cd_produto = pp.cd_produto AND e.cd_inventario = i.cd_inventario), 0) AS nr_saldo
                FROM produto_publicacao pp CROSS JOIN inventario i
                WHERE pp.cd_produto = @p0 AND (@p1::int IS NULL OR pp.cd_plataforma_ecommerce = @p1) AND (@p2::int IS NULL OR i.cd_inventario = @p2)
                ORDER BY pp.ds_codigo_plataforma, i.cd_inventario", codigoProduto, plataformaEcommerce, codigoInventario).Tables[0];
        }

        /// <summary>Resumo das contas a receber em aberto por cliente (tipo 1: todos os clientes com parcela em aberto).</summary>
        public DataSet RetornoContaReceberWebservice(int tipo)
        {
            // Counts only unpaid parcels with no write-off request, grouped per client. Because
            // WHERE requires @p0 = 1, any other tipo returns no rows. FILTER splits the counts and
            // sums into overdue (dated before today) and due (today or later). ValorSaldo is
            // credit minus all open value, so a credit of 1000 with 1200 open gives -200.
            // TotalDiasAtraso is the most days any overdue parcel is late. The quoted aliases keep
            // their mixed-case column names.
            return Consultar(@"SELECT c.cd_cliente AS ""CodigoAluno"", c.ds_razao_social AS ""Informacoes"",
                    count(*) FILTER (WHERE p.dt_parcela >= current_date) || ' título(s) a vencer' AS ""InformacoesAVencer"",
                    count(*) FILTER (WHERE p.dt_parcela >= current_date - interval '12 months') || ' título(s) nos últimos 12 meses' AS ""Informacoes12Meses"",
                    coalesce(c.nr_cnpj, c.nr_cpf, '') AS ""Documento"",
                    coalesce(max(current_date - p.dt_parcela::date) FILTER (WHERE p.dt_parcela < current_date), 0) AS ""TotalDiasAtraso"",
                    sum(p.vlr_parcela) AS ""ValorTitulosAberto"", count(*)::int AS ""QuantidadeTitulosAberto"",
                    coalesce(c.vlr_credito, 0) - sum(p.vlr_parcela) AS ""ValorSaldo"",
                    (count(*) FILTER (WHERE p.dt_parcela < current_date))::int AS ""TotalTituloVencido"",
                    coalesce(sum(p.vlr_parcela) FILTER (WHERE p.dt_parcela >= current_date), 0) AS ""ValorTotalTituloAVencer"",
                    (count(*) FILTER (WHERE p.dt_parcela >= current_date))::int AS ""QuantidadeTotalTituloAVencer"", c.fg_credito_aprovado AS ""CreditoAprovado"",
                    coalesce(c.vlr_credito, 0) AS ""ValorCreditoCliente"", coalesce(sum(p.vlr_parcela) FILTER (WHERE p.dt_parcela < current_date), 0) AS ""ValorTotalTituloVencido""
                FROM conta_receber_parcela p JOIN conta_receber r ON r.cd_conta_receber = p.cd_conta_receber JOIN cliente c ON c.cd_cliente = r.cd_cliente
                WHERE NOT p.fg_recebido AND NOT p.fg_baixa_solicitada AND @p0 = 1
                GROUP BY c.cd_cliente ORDER BY c.cd_cliente", tipo);
        }

        /// <summary>Todas as empresas do banco central.</summary>
        public DataTable PesquisaTodasEmpresas()
        {
            // ds_banco is returned twice, the second time as ds_banco_oledb, so both columns hold
            // the same value.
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
    /// <summary>Forma de consulta da publicação em PesquisarDadosIntegracaoEcommercePlataforma.</summary>
    public enum eConsultaPlataformaEcommerce { codigo }

    /// <summary>Parâmetros da integração de e-commerce.</summary>
    public class clsParametrosEcommerce : clsBase
    {
        /// <summary>
        /// Stays int.MinValue until Carregar finds an integration record.
        /// </summary>
        public int plataformaEcommerce { get; set; } = int.MinValue;

        public void Carregar(int cdDadosIntegracaoEcommerce)
        {
            object plataforma = Escalar("SELECT cd_plataforma_ecommerce FROM dados_integracao_ecommerce WHERE cd_dados_integracao_ecommerce = @p0", cdDadosIntegracaoEcommerce);
            // When no record matches, or the scalar is not a boxed int (DBNull, for example), the
            // as-cast yields null and the property falls back to int.MinValue.
            plataformaEcommerce = plataforma as int? ?? int.MinValue;
        }
    }

    /// <summary>Alertas por e-mail das empresas.</summary>
    public class clsAlertaEmail : clsBase
    {
        /// <summary>Todas as empresas do banco central.</summary>
        public DataTable PesquisaTodasEmpresas() => new clsECommerce().PesquisaTodasEmpresas();
    }
}
