/*
 * Exercises the accounts-payable endpoints under Api/Pagamentos through the shared Api fixture,
 * checking both the JSON replies and, through Api.Escalar, the rows left in the database. Conta
 * builds the JSON body for a payable with one installment per value given. Get prefixes the
 * controller route and attaches the login token. Tests that write insert payables under their own
 * document numbers, while the read tests use payable 1 and document NF-778, which are already in
 * the database.
 */
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WebApi.Tests
{
    public class PagamentosTests : IClassFixture<Api>
    {
        readonly Api api;
        readonly string token;

        /// <summary>
        /// xUnit builds a new instance for every test, so each test logs in once and reuses that
        /// token for all of its calls.
        /// </summary>
        public PagamentosTests(Api api)
        {
            this.api = api;
            token = api.Login();
        }

        /// <summary>
        /// ValorTotal is sent as given and not summed from the installments, which lets a test send
        /// a total that disagrees with them. Due months come from concatenating a literal 0 with
        /// i+1, so the second value gets month 02; this yields valid months only for up to nine
        /// values.
        /// </summary>
        static JObject Conta(string documento, decimal total, params decimal[] parcelas) => JObject.FromObject(new
        {
            NrDocumento = documento, Fornecedor = new { CdFornecedor = 1 }, ContaContabil = new { CdContaContabil = 4 }, TipoDocumento = new { CdTipoDocumento = 3 },
            CentroCusto = new { CdCentroCusto = 1 }, DataEmissao = "2026-12-05", DataDespesa = "2026-12-05", ValorTotal = total, CdUsuario = 1,
            Parcelas = parcelas.Select((v, i) => new { TipoDocumento = new { CdTipoDocumento = 1 }, ValorParcela = v, Vencimento = "2027-0" + (i + 1) + "-20" })
        });

        JToken Get(string acao) => api.Get("Api/Pagamentos/" + acao, token);

        [Fact]
        public void InserirContaPagar_grava_as_parcelas_e_valida_o_corpo_e_a_soma()
        {
            // Installments of 200 and 300 add up to the total of 500, so the insert succeeds and
            // exactly two installment rows are expected.
            int cd = (int)api.Post("Api/Pagamentos/InserirContaPagar?cdempresa=1", Conta("NF-900", 500m, 200m, 300m), token)["cdContaPagarRetorno"];
            Assert.Equal(2L, (long)Api.Escalar("SELECT count(*) FROM conta_pagar_parcela WHERE cd_conta_pagar = @p0", cd));

            var semDocumento = Conta("NF-901", 100m, 100m);
            // Removing the property, rather than setting it to null, checks the message for a
            // field that is absent from the body.
            semDocumento.Remove("NrDocumento");
            Assert.Equal("O campo 'NrDocumento' deve ser informado", (string)api.Post("Api/Pagamentos/InserirContaPagar?cdempresa=1", semDocumento, token)["Message"]);
            // A single installment of 500 against a total of 450 must be refused; Contains checks
            // only the start of the message.
            Assert.Contains("A soma das parcelas não condiz", (string)api.Post("Api/Pagamentos/InserirContaPagar?cdempresa=1", Conta("NF-902", 450m, 500m), token)["Message"]);
        }

        [Fact]
        public void AlterarContaPagar_muda_a_conta_e_as_parcelas()
        {
            int cd = (int)api.Post("Api/Pagamentos/InserirContaPagar?cdempresa=1", Conta("NF-910", 100m, 100m), token)["cdContaPagarRetorno"];
            // The payable is read back to learn the code the server gave its single installment.
            var conta = Get("SelecionarContaPagar?cdempresa=1&contaPaga=false&cdContaPagar=" + cd)["contaAPagar"];
            var alterada = Conta("NF-910", 120m, 120m);
            alterada["CdContaPagar"] = cd;
            // Copying that code into the body makes the update address the existing installment,
            // and the test then expects that installment's stored value to be 120.
            alterada["Parcelas"][0]["CdParcela"] = conta["Parcelas"].Single()["CdParcela"];
            Assert.True((bool)api.Enviar(HttpMethod.Put, "Api/Pagamentos/AlterarContaPagar?cdempresa=1", alterada, token).Corpo["Status"]);
            Assert.Equal(120m, (decimal)Api.Escalar("SELECT vlr_parcela FROM conta_pagar_parcela WHERE cd_conta_pagar = @p0", cd));
        }

        [Fact]
        public void SelecionarContaPagar_traz_fornecedor_e_parcelas()
        {
            var conta = Get("SelecionarContaPagar?cdempresa=1&cdContaPagar=1&contaPaga=false")["contaAPagar"];
            Assert.Equal("Distribuidora Grãos Ltda", (string)conta["Fornecedor"]["RazaoSocial"]);
            Assert.Equal("11444777000161", (string)conta["Fornecedor"]["Cnpj"]);
            // The three nested codes are cast to int and compared as one ordered sequence.
            Assert.Equal(new[] { 4, 3, 1 }, new[] { conta["ContaContabil"]["CdContaContabil"], conta["TipoDocumento"]["CdTipoDocumento"], conta["CentroCusto"]["CdCentroCusto"] }.Select(c => (int)c));
            // Due dates are parsed as DateTime and formatted back, so any time part in the JSON is
            // ignored; the order of the list is checked as well.
            Assert.Equal(new[] { "2026-12-15", "2027-01-15" }, conta["Parcelas"].Select(p => ((System.DateTime)p["Vencimento"]).ToString("yyyy-MM-dd")));
        }

        [Fact]
        public void SelecionarParcelas_do_documento()
        {
            // NumeroParcela comes back as text of the form n/total, and both entries are checked
            // in order.
            var parcelas = Get("SelecionarParcelas?cdempresa=1&nrDocumento=NF-778&contaPaga=false")["parcelasContaAPagar"];
            Assert.Equal(new[] { "1/2", "2/2" }, parcelas.Select(p => (string)p["NumeroParcela"]));
        }

        [Fact]
        public void SelecionarParcelasPaginado_sem_filtro_de_banco()
        {
            // Filters go in the POST body while paging goes in the query; pageCount=1 allows at
            // most one row, and Single also fails if none comes back.
            var parcelas = api.Post("Api/Pagamentos/SelecionarParcelasPaginado?cdempresa=1&pageNumber=1&pageCount=1", new { DataVencimentoDe = "2027-01-01", NrDocumento = "NF-778" }, token)["contasAPagar"];
            Assert.Equal(150m, (decimal)parcelas.Single()["ValorParcela"]);
        }

        [Fact]
        public void ExcluirParcela_apaga_uma_vez()
        {
            int cd = (int)api.Post("Api/Pagamentos/InserirContaPagar?cdempresa=1", Conta("NF-920", 100m, 60m, 40m), token)["cdContaPagarRetorno"];
            // The highest installment code of the new payable is taken, which picks one of the two
            // installments just created.
            int parcela = (int)Api.Escalar("SELECT max(cd_conta_pagar_parcela) FROM conta_pagar_parcela WHERE cd_conta_pagar = @p0", cd);
            string url = $"Api/Pagamentos/ExcluirParcela?cdempresa=1&cdContaPagar={cd}&cdParcela={parcela}&cdUsuario=1";
            Assert.True((bool)api.Enviar(HttpMethod.Delete, url, null, token).Corpo["Status"]);
            // Repeating the same delete must report false, which shows the installment is removed
            // only once.
            Assert.False((bool)api.Enviar(HttpMethod.Delete, url, null, token).Corpo["Status"]);
        }
    }
}
