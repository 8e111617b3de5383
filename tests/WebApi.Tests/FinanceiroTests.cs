/*
 * Drives the api/Financeiro actions and the client credit lookup, all authenticated by CNPJ,
 * integration token and company code in the query string instead of a login. The constructor runs
 * before every test and clears the nosso número and the cancellation flag on all installments, so
 * each boleto test starts with no boleto generated, whatever order the tests run in. Boleto
 * generation writes files to Pasta, and tests read them back from there.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Xunit;

namespace WebApi.Tests
{
    /// <summary>api/Financeiro (rota convencional, por verbo e parâmetros) e Api/Alunos/consultarFinanceiroCliente.</summary>
    public class FinanceiroTests : IClassFixture<Api>
    {
        /// <summary>
        /// Appended at the end of each query, after the parameters specific to each call.
        /// </summary>
        const string Chave = "CNPJ=11.222.333/0001-81&token=token-integracao-exemplo&codigoEmpresa=1";
        /// <summary>
        /// Folder where the boleto endpoints write their PDF and HTML files.
        /// </summary>
        const string Pasta = "/var/tmp/egestao/teste/sistema/arquivo/EXEMPLO/";
        readonly Api api;

        public FinanceiroTests(Api api)
        {
            this.api = api;
            // Runs once per test, because xUnit builds a new instance of this class for each one.
            Api.Sql("UPDATE conta_receber_parcela SET nr_nosso_numero = NULL, fg_baixa_solicitada = false");
        }

        /// <summary>
        /// Due date 20 days from today in yyyy-MM-dd, so it always lies in the future when the test
        /// runs.
        /// </summary>
        string Vencimento => DateTime.Today.AddDays(20).ToString("yyyy-MM-dd");

        [Fact]
        public void ConsultarDadosFinanceiros_resume_os_titulos_em_aberto()
        {
            // One statement inserts client 90, a receivable of 10 for it and an installment due in
            // five days, passing the generated keys along through the CTEs.
            Api.Sql(@"WITH c AS (INSERT INTO cliente (cd_cliente, ds_razao_social) VALUES (90, 'Outro Cliente') RETURNING cd_cliente),
                r AS (INSERT INTO conta_receber (cd_cliente, vlr_total) SELECT cd_cliente, 10 FROM c RETURNING cd_conta_receber)
                INSERT INTO conta_receber_parcela (cd_conta_receber, dt_parcela, vlr_parcela) SELECT cd_conta_receber, current_date + 5, 10 FROM r");
            try
            {
                var clientes = api.Get("api/Financeiro?" + Chave);
                var cliente = clientes.First();
                // Client 1's open titles total 73.50; against a credit of 1000 the balance is 1000
                // - 73.50 = 926.50.
                Assert.Equal(73.50m, (decimal)cliente["ValorTitulosAberto"]);
                Assert.Equal(926.50m, (decimal)cliente["ValorSaldo"]);
                Assert.Equal(1000m, (decimal)cliente["ValorCreditoCliente"]);
                // Two entries come back once client 90 exists, both with CodigoRetorno 1.
                Assert.Equal(new[] { 1, 1 }, clientes.Select(c => (int)c["CodigoRetorno"]));
            }
            finally
            {
                // Deletes in reverse order of insertion: installments and receivable before the
                // client they belong to.
                Api.Sql("DELETE FROM conta_receber_parcela WHERE cd_conta_receber IN (SELECT cd_conta_receber FROM conta_receber WHERE cd_cliente = 90); DELETE FROM conta_receber WHERE cd_cliente = 90; DELETE FROM cliente WHERE cd_cliente = 90");
            }
        }

        [Fact]
        public void Token_errado_e_recusado()
        {
            // A wrong token yields a single entry that carries the error message.
            Assert.Equal("Conjunto de informações – Código da empresa / Token / CNPJ inválidos",
                (string)api.Get("api/Financeiro?CNPJ=11222333000181&token=outro&codigoEmpresa=1").Single()["MensagemRetorno"]);
        }

        [Fact]
        public void GerarBoleto_registra_no_banco_grava_o_pdf_e_nao_gera_outro()
        {
            // A different convênio on bank 10 makes the bank refuse registration.
            Api.Sql("UPDATE banco SET nr_convenio = '9999999' WHERE cd_banco = 10");
            string recusa = (string)api.Get($"api/Financeiro?codigoAluno=1&codigoPedido=1&dataVencimento={Vencimento}&tipoRetorno=0&" + Chave)["MensagemRetorno"];
            // A second attempt after a refusal gets the same refusal rather than the
            // already-generated message, so nothing is kept from a refused boleto.
            Assert.Equal(recusa, (string)api.Get($"api/Financeiro?codigoAluno=1&codigoPedido=1&dataVencimento={Vencimento}&tipoRetorno=0&" + Chave)["MensagemRetorno"]);
            Assert.StartsWith("Boleto não registrado pelo banco", recusa);
            // Restores the convênio that registration accepts.
            Api.Sql("UPDATE banco SET nr_convenio = '3128557' WHERE cd_banco = 10");

            var r = api.Get($"api/Financeiro?codigoAluno=1&codigoPedido=1&dataVencimento={Vencimento}&tipoRetorno=0&" + Chave);
            Assert.Equal(1, (int)r["CodigoRetorno"]);
            // ValorRetornoComplementar holds the nosso número, and the PDF is named after it.
            string nossoNumero = (string)r["ValorRetornoComplementar"];
            Assert.Equal("http://127.0.0.1:8080//arquivo/EXEMPLO/" + nossoNumero + ".pdf", (string)r["ValorRetorno"]);
            Assert.StartsWith("%PDF", File.ReadAllText(Pasta + nossoNumero + ".pdf"));
            // The third value carries the bank's JSON reply, which must report the boleto as
            // registered.
            Assert.Contains("\"situacao\":\"registrado\"", (string)r["ValorRetornoComplementar2"]);

            // A second request for the same client and order is refused, even with tipoRetorno 1.
            var outro = api.Get($"api/Financeiro?codigoAluno=1&codigoPedido=1&dataVencimento={Vencimento}&tipoRetorno=1&" + Chave);
            Assert.Equal("Ja existe boleto gerado para esse Aluno nesse pedido.", (string)outro["MensagemRetorno"]);
        }

        [Fact]
        public void ConsultaBoleto_gera_de_novo_o_pdf_da_parcela_e_CancelarBoleto_pede_a_baixa()
        {
            // Before any boleto exists for order 1, the cancellation finds no nosso número.
            Assert.Equal("Informação do nosso numero não encontrada.", (string)api.Enviar(HttpMethod.Put, "api/Financeiro?codigoPedido=1&" + Chave).Corpo["MensagemRetorno"]);
            string nossoNumero = (string)api.Get($"api/Financeiro?codigoAluno=1&codigoPedido=1&dataVencimento={Vencimento}&tipoRetorno=1&" + Chave)["ValorRetornoComplementar"];
            // The installment code is needed because the query below names its PDF after it.
            int parcela = (int)Api.Escalar("SELECT cd_conta_receber_parcela FROM conta_receber_parcela WHERE nr_nosso_numero = @p0", nossoNumero);

            // Querying by nosso número with tipoRetorno 0 writes the PDF under the installment
            // code; tipoRetorno 1 writes an HTML file under the nosso número.
            var consulta = api.Get($"api/Financeiro?codigoAluno=1&nossoNumero={nossoNumero}&tipoRetorno=0&" + Chave);
            Assert.EndsWith("/arquivo/EXEMPLO/" + parcela + ".pdf", (string)consulta["ValorRetorno"]);
            Assert.True(File.Exists(Pasta + parcela + ".pdf"));
            api.Get($"api/Financeiro?codigoAluno=1&nossoNumero={nossoNumero}&tipoRetorno=1&" + Chave);
            Assert.Contains(nossoNumero, File.ReadAllText(Pasta + nossoNumero + ".html"));

            // PUT on order 1 requests the write-off and sets fg_baixa_solicitada on the
            // installment.
            Assert.Equal(1, (int)api.Enviar(HttpMethod.Put, "api/Financeiro?codigoPedido=1&" + Chave).Corpo["CodigoRetorno"]);
            Assert.True((bool)Api.Escalar("SELECT fg_baixa_solicitada FROM conta_receber_parcela WHERE cd_conta_receber_parcela = @p0", parcela));
            // Once the flag is set, a second cancellation for the same order is refused.
            Assert.Equal("Problema ao solicitar cancelamento do boleto.", (string)api.Enviar(HttpMethod.Put, "api/Financeiro?codigoPedido=1&" + Chave).Corpo["MensagemRetorno"]);
        }

        [Fact]
        public void ConsultaNFe_responde_como_o_codigo_escreveu()
        {
            // Without tipoRetorno, these parameters are answered with CodigoRetorno 1.
            Assert.Equal(1, (int)api.Get("api/Financeiro?codigoAluno=1&nossoNumero=1&" + Chave)["CodigoRetorno"]);
        }

        [Fact]
        public void ConsultarDadosFinanceirosDetalhados_traz_os_lancamentos_com_anexos()
        {
            // Here the token is followed by API_TOKEN_SUFFIX, and the query adds DataInicial and
            // DataFinal.
            var lancamentos = api.Get("api/Financeiro?CNPJ=11222333000181&token=token-integracao-exemploAPI_TOKEN_SUFFIX&codigoEmpresa=1&DataInicial=2026-12-01&DataFinal=2026-12-31");
            var primeiro = lancamentos.First();
            Assert.Equal("15/12/2026", (string)primeiro["data_vencimento"]);
            Assert.Equal("nf-778.pdf", (string)primeiro["Anexos"].Single()["Nome"]);
            // Attachment paths end in the company's payables folder followed by the file name.
            Assert.EndsWith("/empresas/exemplo/conta_pagar/nf-778.pdf", (string)primeiro["Anexos"].Single()["CaminhoArquivo"]);
            // The last entry also carries CodigoRetorno 1.
            Assert.Equal(1, (int)lancamentos.Last()["CodigoRetorno"]);
        }

        [Fact]
        public void ConsultarCreditoCliente_traz_limite_aberto_e_saldo()
        {
            // The Alunos route answers under a lower-case data property, with the same figures as
            // the summary above: credit 1000 and balance 926.50.
            var credito = api.Get("Api/Alunos/consultarFinanceiroCliente?codigoCliente=1&" + Chave)["data"];
            Assert.Equal(1000m, (decimal)credito["ValorCredito"]);
            Assert.Equal(926.50m, (decimal)credito["Saldo"]);
            Assert.False((bool)credito["Inadimplente"]);
        }
    }
}
