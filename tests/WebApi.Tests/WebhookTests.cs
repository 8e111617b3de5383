/*
 * Tests the webhook endpoints by pointing the client URL at a local HttpListener. The listener
 * captures the request the program sends and answers 202 with a small JSON body. This lets each
 * test check both what the program returned and what it delivered, including the Authorization
 * header. The last two tests list the available events and check that api/Tools/encrypt output
 * decrypts back to the input.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WebApi.Tests
{
    public class WebhookTests : IClassFixture<Api>
    {
        readonly Api api;
        readonly string token;

        public WebhookTests(Api api)
        {
            this.api = api;
            token = api.Login();
        }

        /// <summary>Envia o webhook a uma API de cliente em 127.0.0.1 e devolve a resposta do programa, a autorização e o corpo recebidos.</summary>
        (JToken Resposta, string Autorizacao, JObject Evento) ComOuvinte(string url, object corpo)
        {
            var ouvinte = new HttpListener();
            ouvinte.Prefixes.Add("http://127.0.0.1:9931/");
            ouvinte.Start();
            try
            {
                // GetContext blocks until one request arrives, so it runs on a task that is
                // started before the Post; the program's outgoing call can then be served while
                // the test thread waits for its reply.
                var recebido = Task.Run(() =>
                {
                    var contexto = ouvinte.GetContext();
                    string evento = new StreamReader(contexto.Request.InputStream).ReadToEnd();
                    string autorizacao = contexto.Request.Headers["Authorization"];
                    // The test checks this 202 code and the "recebido" flag through the program's
                    // WebhookResponseInfo.
                    contexto.Response.StatusCode = 202;
                    using (var saida = new StreamWriter(contexto.Response.OutputStream))
                        saida.Write("{\"recebido\":true}");
                    return (autorizacao, evento);
                });
                var resposta = api.Post(url, corpo, token);
                // Result waits for the listener task, so the captured header and body are complete
                // before parsing.
                var (aut, ev) = recebido.Result;
                return (resposta, aut, JObject.Parse(ev));
            }
            finally
            {
                // Closing in finally frees port 9931 for the next test, even when an assertion or
                // the Post fails.
                ouvinte.Close();
            }
        }

        [Fact]
        public void EstoqueLiquido_envia_o_relatorio_a_API_do_cliente_e_exige_a_url()
        {
            var (resposta, autorizacao, evento) = ComOuvinte("api/Webhook/EstoqueLiquido?cdempresa=1",
                new { UrlApiCliente = "http://127.0.0.1:9931/eventos", TokenApiCliente = "tok-cliente", EstoqueProduto = new { Produto = new { CdProduto = 2 } } });
            Assert.Equal(202, (int)resposta["WebhookResponseInfo"]["CodigoResposta"]);
            Assert.True((bool)resposta["WebhookResponseInfo"]["CorpoDeserializado"]["recebido"]);
            // The client token is forwarded as a Bearer Authorization header.
            Assert.Equal("Bearer tok-cliente", autorizacao);
            Assert.Equal("estoque_liquido", (string)evento["NomeEvento"]);
            // Product 2's net stock is sent as a list of items; the only one carries 48 units.
            Assert.Equal(48, (int)evento["ConteudoEvento"].Single()["QuantidadeAtual"]);

            // Same request without UrlApiCliente, posted directly because no outgoing call is
            // expected.
            var semUrl = api.Post("api/Webhook/EstoqueLiquido?cdempresa=1", new { TokenApiCliente = "t", EstoqueProduto = new { Produto = new { CdProduto = 2 } } }, token);
            Assert.Equal("A url da API do cliente deve ser informada", (string)semUrl["Message"]);
        }

        [Fact]
        public void StatusPedidoVenda_envia_o_status_do_pedido()
        {
            var (resposta, _, evento) = ComOuvinte("api/Webhook/StatusPedidoVenda?cdempresa=1&cdPedidoVenda=1",
                new { UrlApiCliente = "http://127.0.0.1:9931/eventos", TokenApiCliente = "tok-cliente" });
            Assert.True((bool)resposta["Status"]);
            // Order 1 is reported with the AguardandoAnalise status description.
            Assert.Equal("AguardandoAnalise", (string)evento["ConteudoEvento"]["DescricaoStatus"]);
        }

        [Fact]
        public void Lista_os_eventos()
        {
            // The event list must match both names in this order.
            Assert.Equal(new[] { "estoque_liquido", "status_pedido_venda" }, api.Get("api/Webhook", token)["Eventos"].Select(e => (string)e["NomeEvento"]));
        }

        [Fact]
        public void Encrypt_cifra_como_o_ds_banco_e_exige_valores()
        {
            var r = api.Post("api/Tools/encrypt", new { Values = new[] { Api.Conexao } }, token);
            // Round trip: the encrypted connection string must decrypt with CHAVE_CONEXAO back to
            // Api.Conexao.
            Assert.Equal(Api.Conexao, egestao.Negocio.clsBase.Decrypt((string)r["EncryptedValues"].Single(), egestao.Negocio.clsBase.CHAVE_CONEXAO, true));
            // An empty Values array is rejected with a count message instead of returning an empty
            // list.
            Assert.Equal("A propriedade Values possui uma quantidade inválida de objetos", (string)api.Post("api/Tools/encrypt", new { Values = new string[0] }, token)["Message"]);
        }
    }
}
