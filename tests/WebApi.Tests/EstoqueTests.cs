/*
 * Checks the net stock report, the per-branch balance endpoint and the data-export routes under
 * api/DisponibilizacaoDados against the sample database. The export routes are authenticated by
 * company, CNPJ and integration token in the query string, and the Exportar helper sends their
 * filter as a JSON body on a GET. Some tests change shared rows, and those changes remain in the
 * fixture database for the rest of this class.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WebApi.Tests
{
    public class EstoqueTests : IClassFixture<Api>
    {
        /// <summary>
        /// Default query string for the exports; the CNPJ is written with punctuation here.
        /// </summary>
        const string Chave = "cdempresa=1&CNPJ=11.222.333/0001-81&token=token-integracao-exemplo";
        readonly Api api;
        readonly string token;

        public EstoqueTests(Api api)
        {
            this.api = api;
            token = api.Login();
        }

        /// <summary>
        /// The report name is spliced into the route, as in disponibilizaDadosVendas; passing chave
        /// replaces the whole query string.
        /// </summary>
        JToken Exportar(string relatorio, object filtro, string chave = Chave) =>
            api.Enviar(HttpMethod.Get, "api/DisponibilizacaoDados/disponibilizaDados" + relatorio + "?" + chave, filtro, token).Corpo;

        [Fact]
        public void RelatorioEstoqueLiquido_desconta_a_carteira_do_liberado()
        {
            var r = api.Post("api/Estoque/relatorioEstoqueLiquido?cdEmpresa=1", new { Produto = new { CdProduto = 1 }, Inventario = new { CdInventario = 1 } }, token);
            var linha = r["Relatorio"].Single();
            // Net stock is the quality-released quantity minus the order backlog, 90 - 6 = 84; the
            // purchase-order quantity of 40 is reported but not subtracted.
            Assert.Equal(90, (int)linha["QuantidadeLiberadaQualidade"]);
            Assert.Equal(6, (int)linha["EstoqueCarteira"]);
            Assert.Equal(84, (int)linha["EstoqueLiquido"]);
            Assert.Equal(40, (int)linha["QuantidadePedidoCompra"]);

            // An unknown product yields a message instead of rows.
            Assert.Equal("Informações não encontradas", (string)api.Post("api/Estoque/relatorioEstoqueLiquido?cdEmpresa=1", new { Produto = new { CdProduto = 999 } }, token)["Message"]);
        }

        [Fact]
        public void AtualizaEstoqueFilialeCommerce_traz_a_integracao_e_o_saldo_por_filial()
        {
            // This route reads the token from the query string, and an unknown token gives 401.
            Assert.Equal(HttpStatusCode.Unauthorized, api.Enviar(HttpMethod.Get, "api/Empresa?token=x&codigoEmpresa=1&codigoProduto=1").Status);
            var r = api.Get("api/Empresa?token=" + token + "&codigoEmpresa=1&codigoProduto=1");
            Assert.Equal("APP_USR-exemplo-vendedor", (string)r["Table"].Single()["ds_login_webservice"]);
            // One balance per branch in this order: 90 for the first, 0 for the other two.
            Assert.Equal(new[] { 90m, 0m, 0m }, r["Table1"].Select(f => (decimal)f["nr_saldo"]));
        }

        [Fact]
        public void Exportacao_de_vendas_e_token_de_integracao_errado()
        {
            // Filtering by product code leaves a single sales line.
            var linha = Exportar("Vendas", new { CodigoProduto = "ARROZ5" })["RelatorioVendas"].Single();
            Assert.Equal("AguardandoAnalise", (string)linha["StatusDoPedidoDeVenda"]);
            Assert.Equal(147m, (decimal)linha["ValorTotalLiquido"]);

            // Another token is refused with a message; this case also sends the CNPJ without
            // punctuation.
            Assert.Equal("Falha na validação das informações, verifique o CNPJ e/ou o TOKEN informados.",
                (string)Exportar("Vendas", new { }, "cdempresa=1&CNPJ=11222333000181&token=outro")["Message"]);
        }

        [Fact]
        public void Exportacao_de_faturamento_traz_os_pedidos_faturados()
        {
            // No sample order has an invoicing date, so the first export finds nothing.
            Assert.Equal("Informações não encontradas", (string)Exportar("Faturamento", new { })["Message"]);
            // Giving order 1 an invoicing date makes it appear in the billing export.
            Api.Sql("UPDATE pedido_venda SET dt_emissao_faturamento = now() WHERE cd_pedido_venda = 1");
            Assert.Equal("Arroz tipo 1 5kg", (string)Exportar("Faturamento", new { })["RelatorioFaturamento"].Single()["DescricaoProduto"]);
            // Sets order 1 back to not invoiced for the other tests in this class.
            Api.Sql("UPDATE pedido_venda SET dt_emissao_faturamento = NULL WHERE cd_pedido_venda = 1");
        }

        [Fact]
        public void Exportacao_financeira_filtra_pela_data_prevista()
        {
            // The expected-date lower bound together with TipoConta R leaves one receivable
            // installment of 73.50, not yet settled.
            var parcela = Exportar("Financeiro", new { DataPrevistaDe = "2027-01-01", TipoConta = "R" })["RelatorioFinanceiro"].Single();
            Assert.Equal("N", (string)parcela["Liquidado"]);
            Assert.Equal(73.50m, (decimal)parcela["ValorPrevisto"]);
            // Links every payable to purchase order 1 so the PedidoCompra filter finds rows; the
            // change stays in the shared database.
            Api.Sql("UPDATE conta_pagar SET cd_pedido_compra = 1");
            Assert.NotEmpty(Exportar("Financeiro", new { PedidoCompra = 1 })["RelatorioFinanceiro"]);
        }

        [Fact]
        public void Exportacao_de_clientes_aninha_executivos_enderecos_pessoas_e_telefones()
        {
            var cliente = Exportar("Clientes", new { })["RelatorioClientes"].Single();
            Assert.Equal("Executivo Exemplo", (string)cliente["Executivos"].Single()["NomeExecutivo"]);
            var pessoa = cliente["Enderecos"].Single()["Pessoas"].Single();
            Assert.Equal("912345678", (string)pessoa["Telefones"].Single()["NumeroTelefone"]);
            // Filtering by Simples matches no client and returns an empty list rather than a
            // message.
            Assert.Empty(Exportar("Clientes", new { ApuracaoFiscal = "Simples" })["RelatorioClientes"]);
        }

        [Fact]
        public void Exportacao_de_estoque_por_produto_e_inventario()
        {
            var linhas = Exportar("Estoque", new { CodigoProduto = "ARROZ5" })["RelatorioEstoque"];
            // Sorted before comparing, so the order in which the two lines come back does not
            // matter.
            Assert.Equal(new[] { 5m, 100m }, linhas.Select(l => (decimal)l["QuantidadeFisico"]).OrderBy(q => q));
        }
    }
}
