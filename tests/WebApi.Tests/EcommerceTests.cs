/*
 * Calls the marketplace endpoints api/RetornoMeli and api/Shopee and checks both their HTTP
 * results and what they wrote to the fixture database. Most requests go through the Post helper,
 * which sends no bearer header; where an endpoint needs authentication, the admin token from Login
 * travels in a query parameter. Several tests change shared rows to force a failure and restore
 * them in a finally block, so the other tests in this class still see the sample data. Because
 * Api.Enviar turns any 500 into an exception, server-side failures are asserted with
 * Assert.Throws.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WebApi.Tests
{
    /// <summary>Mercado Livre e Shopee, contra o stand-in stubs/Servicos (dados/mercadolivre.json e dados/shopee.json).</summary>
    public class EcommerceTests : IClassFixture<Api>
    {
        readonly Api api;
        readonly string login;

        public EcommerceTests(Api api)
        {
            this.api = api;
            login = api.Login();
        }

        (HttpStatusCode Status, JToken Corpo) Post(string url, object corpo = null) => api.Enviar(HttpMethod.Post, url, corpo);

        [Fact]
        public void RetornoMeli_grava_o_status_do_envio_e_registra_o_pedido_desconhecido()
        {
            // The resource names the marketplace number that the sample data gives to order 1.
            var notificacao = new { resource = "/orders/2000003508419013", user_id = 123456789, topic = "orders_v2" };
            Assert.Equal("Mensagem Recebida.", (string)Post("api/RetornoMeli", notificacao).Corpo);
            // Receiving the notification sets order 1's ind_status_meli to 3.
            Assert.Equal(3, Api.Escalar("SELECT ind_status_meli FROM pedido_venda WHERE cd_pedido_venda = 1")); // Pronto_Para_Impressao

            // A topic other than orders_v2 is answered with 400.
            var topico = Post("api/RetornoMeli", new { resource = "/questions/1", user_id = 123456789, topic = "questions" });
            Assert.Equal(HttpStatusCode.BadRequest, topico.Status);

            // Clears the marketplace number on every order, so the same notification no longer
            // finds its order.
            Api.Sql("UPDATE pedido_venda SET nr_pedido_ecommerce = NULL");
            try
            {
                // The server answers 500, which Enviar rethrows with the response body in the
                // exception text.
                var erro = Assert.Throws<Exception>(() => Post("api/RetornoMeli", notificacao));
                Assert.Contains("Erro ao Salvar a Notificação.", erro.Message);
                // The failure is also logged: the newest log_servico row with ind_tipo 2 holds the
                // detail text.
                Assert.Equal("Pedido Não Encontrado", Api.Escalar("SELECT ds_detalhada FROM log_servico WHERE ind_tipo = 2 ORDER BY cd_log_servico DESC LIMIT 1"));
            }
            finally
            {
                // Restores only order 1's number, the one this notification points at.
                Api.Sql("UPDATE pedido_venda SET nr_pedido_ecommerce = '2000003508419013' WHERE cd_pedido_venda = 1");
            }
        }

        [Fact]
        public void CargaImagem_envia_o_arquivo_e_repassa_a_recusa_do_formato()
        {
            // Uploads must sit under this folder; the third file comes from GetTempFileName,
            // outside it, to hit the folder check.
            Directory.CreateDirectory("/var/tmp/egestao/teste/sistema");
            string png = "/var/tmp/egestao/teste/sistema/foto.png", texto = "/var/tmp/egestao/teste/sistema/texto.png", fora = Path.GetTempFileName();
            // 11 bytes are written, the size the upload response must report.
            File.WriteAllBytes(png, new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 1, 2, 3 });
            File.WriteAllText(texto, "não é imagem");
            // The login token goes in the query string and the file path is appended, unencoded,
            // at the end.
            string url = "api/RetornoMeli?token=" + login + "&tokenMELI=APP_USR-exemplo-vendedor&caminhoArquivo=";
            // A token that matches no login gives 401 even for a file inside the folder.
            Assert.Equal(HttpStatusCode.Unauthorized, Post("api/RetornoMeli?token=t&tokenMELI=APP_USR-exemplo-vendedor&caminhoArquivo=" + png).Status);
            // With a valid token, a file outside the system folder is refused with a message.
            Assert.Equal("O arquivo deve estar na pasta do sistema.", (string)Post(url + fora).Corpo);

            var enviada = Post(url + png);
            Assert.Equal(HttpStatusCode.Created, enviada.Status);
            // The body is a JSON string that holds the marketplace's JSON, so it is parsed a
            // second time.
            var imagem = JObject.Parse((string)enviada.Corpo);
            Assert.Equal(11, (int)imagem["size"]);
            Assert.EndsWith("-MLB", (string)imagem["id"]);

            // The text file carries a .png name, so the refusal is relayed as 400 with the
            // marketplace message.
            var recusada = Post(url + texto);
            Assert.Equal(HttpStatusCode.BadRequest, recusada.Status);
            Assert.Contains("File format not supported", (string)recusada.Corpo["Message"]);
        }

        [Fact]
        public void AtualizaEstoqueVariacao_envia_o_saldo_a_variacao_do_EAN_e_recusa_composto_e_sem_publicacao()
        {
            // tokenAPI carries the seller's marketplace token; product and platform are appended
            // for each case.
            string url = "api/RetornoMeli?token=" + login + "&tokenAPI=APP_USR-exemplo-vendedor&codigoInventario=1&codigoEmpresa=1";
            Assert.Equal(HttpStatusCode.Unauthorized, Post("api/RetornoMeli?token=t&tokenAPI=APP_USR-exemplo-vendedor&codigoInventario=1&codigoEmpresa=1&codigoProduto=1&codigoPlataforma=1").Status);

            var enviado = Post(url + "&codigoProduto=1&codigoPlataforma=1");
            Assert.Equal(HttpStatusCode.OK, enviado.Status);
            string retorno = (string)enviado.Corpo;
            // The reply is a fixed prefix with the sent balance, 90, followed by the marketplace
            // JSON; the prefix is cut off before parsing.
            Assert.StartsWith("Retorno Mercado Livre: 90 ", retorno);
            var variacoes = JObject.Parse(retorno.Substring("Retorno Mercado Livre: 90 ".Length))["variations"];
            // The first variation receives the balance 90 and the other keeps 7.
            Assert.Equal(new[] { 90, 7 }, variacoes.Select(v => (int)v["available_quantity"]));

            // Product 2's EAN has no matching variation in the listing.
            Assert.Contains("não tem variação com o EAN 7890000000024", (string)Post(url + "&codigoProduto=2&codigoPlataforma=1").Corpo);
            // An unknown platform code, 99, gets the message about the official API.
            Assert.Contains("utiliza-se da Api oficinal", (string)Post(url + "&codigoProduto=1&codigoPlataforma=99").Corpo);

            // With ind_tipo 8 the same product 2 is answered with the composite-product message
            // instead.
            Api.Sql("UPDATE produto SET ind_tipo = 8 WHERE cd_produto = 2");
            try
            {
                Assert.Equal("Produto composto não pode ser feita a alteração de estoque de PAI", (string)Post(url + "&codigoProduto=2&codigoPlataforma=1").Corpo);
            }
            finally
            {
                // Puts the product type back to 1 for the other tests.
                Api.Sql("UPDATE produto SET ind_tipo = 1 WHERE cd_produto = 2");
            }
        }

        [Fact]
        public void ReplicarPublicacao_copia_atributos_e_variacoes_para_a_outra_empresa()
        {
            string url = "api/RetornoMeli?token=" + login + "&codigoEmpresaAdmin=1&codigoProduto=1&codigoProdutoDadoIntegracaoEcommerce=1&codigoUsuarioLogado=1&codigoEmpresaAdminReplicada=";

            var copia = Post(url + "438");
            Assert.Equal(HttpStatusCode.OK, copia.Status);
            // The reply ends in a colon and the new listing code, taken from the text after the
            // last colon.
            int nova = int.Parse(((string)copia.Corpo).Split(':').Last());
            // count(*) returns a bigint, hence 0L; the PERMALINK attribute is not copied.
            Assert.Equal(0L, Api.Escalar("SELECT count(*) FROM atributo_ecommerce WHERE cd_produto_ecommerce = @p0 AND nr_atributo = 'PERMALINK'", nova));
            // Sorted by name, the copied attributes are exactly these four.
            Assert.Equal("BRAND,MODEL,NET_WEIGHT,SALE_TERMS", Api.Escalar("SELECT string_agg(nr_atributo, ',' ORDER BY nr_atributo) FROM atributo_ecommerce WHERE cd_produto_ecommerce = @p0", nova));
            // The copied variation points at the NET_WEIGHT attribute of the new listing, not of
            // the source.
            Assert.Equal("NET_WEIGHT", Api.Escalar(@"SELECT a.nr_atributo FROM produto_ecommerce_variacao v JOIN atributo_ecommerce a ON a.cd_atributo_ecommerce = v.cd_atributo_ecommerce
                WHERE v.cd_produto_ecommerce = @p0 AND a.cd_produto_ecommerce = @p0", nova));

            // Company 77 as the target gives 400.
            var semDestino = Post(url + "77");
            Assert.Equal(HttpStatusCode.BadRequest, semDestino.Status);
            // An empty token gives 400 rather than 401.
            Assert.Equal(HttpStatusCode.BadRequest, Post("api/RetornoMeli?token=&codigoEmpresaAdmin=1&codigoEmpresaAdminReplicada=438&codigoProduto=1&codigoProdutoDadoIntegracaoEcommerce=1&codigoUsuarioLogado=1").Status);
        }

        [Fact]
        public void Shopee_troca_o_codigo_assinado_pelos_tokens_e_grava_a_loja()
        {
            // The plain GET and the POST notification both answer 200.
            Assert.Equal(HttpStatusCode.OK, api.Enviar(HttpMethod.Get, "api/Shopee").Status);
            Assert.Equal(HttpStatusCode.OK, Post("api/Shopee", new { code = 1, shop_id = 555001, data = new { shop_id = 555001, success = 1 } }).Status);

            const string url = "api/Shopee/code/1?code=codigo-autorizacao-loja-555001&shop_id=555001";
            // The same code is exchanged twice, and each exchange must return a new access token.
            var primeira = api.Get(url);
            var segunda = api.Get(url);
            Assert.True((bool)segunda["Status"]);
            Assert.NotEqual((string)primeira["AccessToken"], (string)segunda["AccessToken"]);
            // string_agg joins every matching row with commas, so a second row left over from the
            // first exchange would break the equality: only one row, holding the second token
            // pair, may remain. The trailing 1 matches the route segment code/1.
            Assert.Equal((string)segunda["AccessToken"] + "|" + (string)segunda["RefreshToken"] + "|1",
                Api.Escalar("SELECT string_agg(ds_login_webservice || '|' || ds_refresh_token || '|' || cd_centro_custo, ',') FROM dados_integracao_ecommerce WHERE ds_indentificador_webservice = '555001' AND cd_plataforma_ecommerce = 2"));

            // An empty code is answered with a message rather than a failure.
            var semCodigo = api.Enviar(HttpMethod.Get, "api/Shopee/code/1?code=&shop_id=555001");
            Assert.Equal("dados da loja não foram informados", (string)semCodigo.Corpo["Message"]);
            // With main_account_id in place of shop_id the endpoint only reports the account
            // request.
            Assert.Equal("Requisicao de conta principal 1", (string)api.Get("api/Shopee/code/1?code=c&main_account_id=9")["Message"]);

            // Changing the stored partner key makes the exchange fail on the server.
            Api.Sql("UPDATE plataforma_ecommerce SET ds_parceiro_code = 'outra-chave' WHERE cd_plataforma_ecommerce = 2");
            try
            {
                Assert.Throws<Exception>(() => api.Get(url)); // assinatura recusada pela Shopee
            }
            finally
            {
                // Restores the partner key of the sample data.
                Api.Sql("UPDATE plataforma_ecommerce SET ds_parceiro_code = 'chave-parceiro-shopee' WHERE cd_plataforma_ecommerce = 2");
            }
        }
    }
}
