/*
 * Receives marketplace notifications and runs catalog maintenance calls against the Mercado Livre
 * API for this system's company databases. RetornoMeli selects the database for a fixed code,
 * loads the web-service login, and maps the notification topic to a kind. It then hands off to
 * AtualizacaoStatus, which fetches the notified resource and, for paid orders, sets the matching
 * sales order to the status of its latest shipment entry. CargaImagem uploads a local picture,
 * AtualizaEstoqueVariacao sends a product's stock balance, and ReplicarPublicacao copies a listing
 * with its attributes and variations from one company database into another. Each method that
 * reads or writes company data first stores that company's ds_banco value in the session key
 * v_connectionstring, and ReplicarPublicacao rewrites that key partway through to switch from the
 * source company to the destination.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;

using egestao.Negocio;
using egestao.Negocio.MercadoLivreAPI;
using egestao.Paginas.Externo;
using egestao.Negocio.Segmento.Terceirista;

using WebApi.Models;
using clsPedidoVenda = egestao.Negocio.Segmento.Terceirista.clsPedidoVenda;
using clsProduto = egestao.Negocio.Segmento.Terceirista.clsProduto;
using clsProdutoEcommerce = egestao.Negocio.Segmento.Terceirista.clsProdutoEcommerce;
using RestSharp;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace WebApi.Controllers
{
    [RoutePrefix("Api/RetornoMeli")]
    public class RetornoMeliController : ApiController
    {
        /// <summary>
        /// Holds the web-service data loaded in RetornoMeli and ReplicarPublicacao; the locals of
        /// the same name inside the connection blocks shadow it only within those blocks. Web API
        /// creates a controller per request, so this state lasts one request.
        /// </summary>
        private clsECommerce objEcommerce = new clsECommerce();
        /// <summary>
        /// The instance that AtualizacaoStatus loads and updates; the local declared in RetornoMeli
        /// does not replace it.
        /// </summary>
        private clsPedidoVenda objPedidoVenda = new clsPedidoVenda();

        /// <summary>
        /// Writes every service log entry in this controller: level 2 for errors and level 0 for
        /// the success entry.
        /// </summary>
        private eGestaoIntegracaoSystax objLog = new eGestaoIntegracaoSystax();

        /// <summary>
        /// Notification endpoint: it answers 400 for an unknown topic, 500 when processing fails
        /// after the company is found, and 200 otherwise; a failure while finding the company is
        /// rethrown instead of being turned into a response.
        /// </summary>
        [AcceptVerbs("POST")]
        public async Task<HttpResponseMessage> RetornoMeli([FromBody] RetornoMeliModel r)
        {

            try
            {
                // Blocks the request thread for half a second before any work starts; the method
                // has no await, so the whole call runs synchronously.
                Thread.Sleep(500);
                clsPedidoVenda objPedidoVenda = new clsPedidoVenda();

                try
                {
                    // Chama a conexao do banco de Dados
                    clsECommerce objEcommerce = new clsECommerce();
                    // Looks up the company row for the fixed code 438; an empty table raises the
                    // exception that the catch below logs and replaces.
                    DataTable dtEmpresa = objEcommerce.PesquisarStringConexao(438);
                    if (dtEmpresa.Rows.Count == 0) throw new Exception("Não existe empresa para o código");

                    // Points the session connection key at this company's database before the
                    // parameter and order lookups that follow.
                    HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dtEmpresa.Rows[0]["ds_banco"]);
                    objEcommerce = null;
                    dtEmpresa = null;
                }
                catch (Exception e)
                {
                    objLog.RegistroLogServico("YOUR_LOG_SERVICE_TOKEN", 438, "INTEGRACAO RETORNO MELI", 2, System.DateTime.Now, "Erro consulta ao banco.", "", "", e.Message, "");
                    // This exception is not caught in the method, so the outer catch rethrows it
                    // and the caller receives a server error instead of a formatted response.
                    throw new Exception("Erro a Procurar a Empresa");
                }

                try
                {
                    // Loads parameter set 1 to learn which e-commerce platform to use, and loads
                    // that platform's web-service data into the objEcommerce field.
                    clsParametrosEcommerce objParametros = new clsParametrosEcommerce();
                    objParametros.Carregar(1);
                    objEcommerce.CarregaDadosWebService(objParametros.plataformaEcommerce);

                    // Kind codes passed to AtualizacaoStatus: 1 for orders (both order topics), 2
                    // for items, 3 for payments.
                    int tipo = int.MinValue;
                    // Topic matching ignores case, so "orders_v2" and "ORDERS_V2" both map to kind
                    // 1.
                    switch (r.Topico.ToString().ToUpper())
                    {
                        case "ORDERS":
                            tipo = 1;
                            break;
                        case "ORDERS_V2":
                            tipo = 1;
                            break;
                        case "ITEMS":
                            tipo = 2;
                            break;
                        case "PAYMENTS":
                            tipo = 3;
                            break;
                        default:
                            // Unknown topics end here with 400, before any log entry is written.
                            return this.Request.CreateResponse(HttpStatusCode.BadRequest, "Notificação Não Cadastrada.");
                    }
                    // The first web-service row's ds_login_webservice value is sent as the bearer
                    // token; an empty DadosWebService table throws here and is reported as a 500
                    // through the catch below.
                    AtualizacaoStatus(r, objEcommerce.DadosWebService.Rows[0]["ds_login_webservice"].ToString(), tipo);
                    objParametros = null;
                }
                catch (Exception e)
                {
                    // Logs the failing notification's resource, then answers 500 instead of
                    // rethrowing, so every failure in this block ends the same way.
                    objLog.RegistroLogServico("YOUR_LOG_SERVICE_TOKEN", 438, "INTEGRACAO RETORNO MELI", 2, System.DateTime.Now, "Ao Cadastrar a Notificação.", r.Resource.ToString(), "", e.Message, "");
                    return this.Request.CreateResponse(HttpStatusCode.InternalServerError, "Erro ao Salvar a Notificação.");
                }

                // Reached only when the topic is known and AtualizacaoStatus returned without
                // throwing.
                objLog.RegistroLogServico("YOUR_LOG_SERVICE_TOKEN", 438, "INTEGRACAO RETORNO MELI", 0, System.DateTime.Now, "OK", "", "", "", "");
                return this.Request.CreateResponse(HttpStatusCode.OK, "Mensagem Recebida.");
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Fetches the notified resource with the given token and acts only on kind 1: a paid
        /// order's shipment history sets the stored order status. Any exception goes back to
        /// RetornoMeli, which logs it and answers 500.
        /// </summary>
        private void AtualizacaoStatus(RetornoMeliModel retornoMeli, string token, int tipo)
        {
            // O recurso da notificação é "/{tópico}/{id}" da API do Mercado Livre; outro caminho não recebe o token
            if (!System.Text.RegularExpressions.Regex.IsMatch(retornoMeli.Resource ?? string.Empty, "^/[a-z_]+/[A-Za-z0-9]+$"))
                throw new Exception("Recurso da notificação inválido: " + retornoMeli.Resource);

            // Trimming the trailing slash and relying on the leading slash that the regex requires
            // yields exactly one separator: a base "B/" with resource "/orders/123" becomes
            // "B/orders/123".
            var client = new RestClient(System.Configuration.ConfigurationManager.AppSettings["egestao.mercadolivre.url"].TrimEnd('/') + retornoMeli.Resource);

            // A timeout of -1 matches Timeout.Infinite, so this request has no client-side time
            // limit.
            client.Timeout = -1;

            var request = new RestRequest(Method.GET);

            request.AddHeader("Authorization", "Bearer " + token);

            // RestSharp's Execute reports HTTP failures through the response instead of throwing,
            // so an error body still reaches the deserializer below.
            var response = client.Execute(request);

            // PEDIDO
            if (tipo == 1)
            {
                egestao.Negocio.MercadoLivreAPI.Order order = JsonConvert.DeserializeObject<egestao.Negocio.MercadoLivreAPI.Order>(response.Content.ToString());

                // A body whose status field reads "403" is treated as access denied and stops
                // processing before any order is touched.
                if (order.status == "403")
                {
                    throw new Exception("Erro de acesso Negado");
                }


                // int.MinValue is the "no status" value; it stays in place when none of the cases
                // below applies.
                objPedidoVenda.StatusPedidoMELI = int.MinValue;
                // Only paid orders are updated; any other order status leaves the stored order
                // unchanged.
                if (order.status.ToString().ToUpper() == "PAID")
                {
                    DataTable dtPedido = new DataTable();

                    // Shipment data is loaded with the same token, using the shipping id carried
                    // in the order.
                    Shipment objShipment = order.CarregaInformacoesEntrega(token, order.shipping.id.ToString());

                    // The last path segment is the marketplace order id: "/orders/2000001" splits
                    // into "", "orders", "2000001". The regex check guarantees at least three
                    // parts.
                    string[] partesRecurso = retornoMeli.Resource.Split('/');

                    // Searches sales orders by the marketplace order id; every other filter is
                    // passed as int.MinValue, DateTime.MinValue, false or an empty string, and
                    // only the first result table is used.
                    dtPedido = objPedidoVenda.Pesquisar(int.MinValue, string.Empty, string.Empty, int.MinValue, (clsPedidoVenda.eStatusPedidoVenda)(-2), int.MinValue, int.MinValue, partesRecurso[partesRecurso.Length - 1].ToString(), DateTime.MinValue, DateTime.MinValue, int.MinValue, false, clsPedidoVenda.eEcommerce.Todos, false, int.MinValue, int.MinValue, int.MinValue, int.MinValue, int.MinValue, int.MinValue, int.MinValue, -1, 10, 1, string.Empty, int.MinValue, false, int.MinValue, DateTime.MinValue, DateTime.MinValue, int.MinValue, int.MinValue, false, int.MinValue, false, string.Empty, int.MinValue).Tables[0];
                    if (dtPedido.Rows.Count > 0)
                    {
                        // When several orders match, only the first row is loaded.
                        objPedidoVenda.Carregar(Convert.ToInt32(dtPedido.Rows[0]["cd_pedido_venda"]));
                    }
                    else
                    {
                        // A paid order with no local sales order becomes a 500 with a log entry in
                        // RetornoMeli.
                        throw new Exception("Pedido Não Encontrado");
                    }

                    // The last entry of the shipment's substatus history is taken as its current
                    // state; an empty history leaves the order untouched.
                    int n = objShipment.SubstatusHistory.Count;

                    if (n > 0)
                    {
                        // Status names are compared in upper case. For example, HANDLING maps to
                        // Aguardando_Envio and DELIVERED to Entregue.
                        switch (objShipment.SubstatusHistory[n - 1].StatusHist.ToUpper())
                        {
                            case "PENDING":
                                objPedidoVenda.StatusPedidoMELI = (int)clsPedidoVenda.eStatusMELI.Aguardando_Pagamento;
                                break;
                            case "HANDLING":
                                objPedidoVenda.StatusPedidoMELI = (int)clsPedidoVenda.eStatusMELI.Aguardando_Envio;
                                break;
                            case "READY_TO_SHIP":
                                // READY_TO_SHIP is refined by its substatus: READY_TO_PRINT maps
                                // to Pronto_Para_Impressao, IN_TRANSIT to Enviado, and any other
                                // substatus to Pronto_Envio.
                                switch (objShipment.SubstatusHistory[n - 1].SubstatusHist.ToUpper())
                                {
                                    case "READY_TO_PRINT":
                                        objPedidoVenda.StatusPedidoMELI = (int)clsPedidoVenda.eStatusMELI.Pronto_Para_Impressao;
                                        break;
                                    case "IN_TRANSIT":
                                        objPedidoVenda.StatusPedidoMELI = (int)clsPedidoVenda.eStatusMELI.Enviado;
                                        break;
                                    default:
                                        objPedidoVenda.StatusPedidoMELI = (int)clsPedidoVenda.eStatusMELI.Pronto_Envio;
                                        break;
                                }
                                break;
                            case "DELIVERED":
                                objPedidoVenda.StatusPedidoMELI = (int)clsPedidoVenda.eStatusMELI.Entregue;
                                break;
                            case "SHIPPED":
                                objPedidoVenda.StatusPedidoMELI = (int)clsPedidoVenda.eStatusMELI.Enviado;
                                break;
                            case "CANCELLED":
                                objPedidoVenda.StatusPedidoMELI = (int)clsPedidoVenda.eStatusMELI.Cancelado;
                                break;
                            // An unlisted status keeps the int.MinValue set above, and
                            // AlterarStatusMeli is still called with that value.
                            default:
                                break;
                        }
                        // Writes the status by marketplace order id, not by the loaded order's
                        // internal code.
                        objPedidoVenda.AlterarStatusMeli(partesRecurso[partesRecurso.Length - 1].ToString(), objPedidoVenda.StatusPedidoMELI, 1);
                    }


                }

            }
            // PRODUTOS
            else if (tipo == 2)
            {
                // For item notifications the fetched response is not read; the method returns
                // after the GET.
                return;
            }
            else if (tipo == 3)
            {
            }
        }

        /// <summary>
        /// Uploads a local image file to the marketplace picture endpoint. Missing inputs get 400,
        /// a rejected login token gets 401, a file outside the system folder gets 400, and the
        /// marketplace's 201 body is passed back with 201.
        /// </summary>
        public async Task<HttpResponseMessage> CargaImagem(string token, string tokenMELI, string caminhoArquivo)
        {
            try
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();

                // The three presence checks run before token validation, so an empty argument
                // never reaches ValidateLoginToken.
                if (string.IsNullOrEmpty(token)) return this.Request.CreateResponse(HttpStatusCode.BadRequest, "Token Não informado.");
                if (string.IsNullOrEmpty(tokenMELI)) return this.Request.CreateResponse(HttpStatusCode.BadRequest, "Token do Mercado Livre Não informado.");
                if (string.IsNullOrEmpty(caminhoArquivo)) return this.Request.CreateResponse(HttpStatusCode.BadRequest, "Caminho do arquivo não informado.");
                if (!clsBase.ValidateLoginToken(token).DeserializedClass.ResponseStatus) return this.Request.CreateResponse(HttpStatusCode.Unauthorized, "Token inválido ou expirado.");
                // Normalises the configured folder, strips trailing separators and adds one back,
                // so the prefix test below needs a whole folder boundary. With folder "C:\sis",
                // the path "C:\sis2\a.jpg" does not start with "C:\sis\" and is rejected.
                string pastaSistema = System.IO.Path.GetFullPath(System.Configuration.ConfigurationManager.AppSettings["lormero.sistema.caminho.fisico"]).TrimEnd('/', '\\') + System.IO.Path.DirectorySeparatorChar;
                // GetFullPath resolves ".." segments before the comparison, so "C:\sis\..\x.jpg"
                // becomes "C:\x.jpg" and is rejected.
                if (!System.IO.Path.GetFullPath(caminhoArquivo).StartsWith(pastaSistema)) return this.Request.CreateResponse(HttpStatusCode.BadRequest, "O arquivo deve estar na pasta do sistema.");

                try
                {
                    // The upload path is appended without trimming, so the configured URL must end
                    // with "/" for this address to form correctly.
                    var client = new RestClient(System.Configuration.ConfigurationManager.AppSettings["egestao.mercadolivre.url"] + "pictures/items/upload");
                    client.Timeout = -1;
                    var request = new RestRequest(Method.POST);
                    request.AddHeader("Authorization", "Bearer " + tokenMELI.ToString());
                    request.AddHeader("content-type", "multipart/form-data");
                    request.AddHeader("Content-Length", "0");
                    // The file is read from disk by path and sent as the multipart field "file".
                    request.AddFile("file", caminhoArquivo.ToString());
                    IRestResponse response = client.Execute(request);

                    // Only 201 Created counts as success; any other status, including other 2xx
                    // codes, goes to the 400 branch.
                    if (response.StatusCode == System.Net.HttpStatusCode.Created)
                    {
                        return this.Request.CreateResponse(HttpStatusCode.Created, response.Content.ToString());
                    }
                    else
                    {
                        // Passes the marketplace's raw body and status text back to the caller
                        // inside a 400 error.
                        string erro = "Retorno Mercado Livre: " + response.Content + " Status: " + response.StatusCode.ToString();
                        return Request.CreateErrorResponse(HttpStatusCode.BadRequest, erro);
                    }
                }
                catch (Exception e)
                {
                    string error_msg = string.Format("some Message");
                    dict.Add("error", error_msg);

                    // Any exception while building or sending the upload is answered with 404 and
                    // a fixed error entry; the exception text is not included.
                    return this.Request.CreateResponse(HttpStatusCode.NotFound, dict);
                }
            }
            catch (Exception e)
            {
                // Exceptions from the validation steps, such as GetFullPath rejecting a malformed
                // path, are rethrown unchanged.
                throw;
            }
        }

        /// <summary>
        /// Sends a product's stock balance to the marketplace for one platform record, after
        /// validating the login token and optionally switching the company database. Every failure
        /// inside, including a database lookup failure, is answered as 400 with a message.
        /// </summary>
        public async Task<HttpResponseMessage> AtualizaEstoqueVariacao(string token, string tokenAPI, int codigoProduto, int codigoInventario, int codigoEmpresa, int codigoPlataforma)
        {
            DataTable dtProdutoEcommercePlataforma;
            egestao.Negocio.MercadoLivreAPI.VariationRoot objVariacao;
            string retornoMercadoLivre;

            clsRelatorios objRelatorios;
            DataTable dtUsuarioDados;
            clsProduto objProduto;
            clsECommerce objEcommerce;
            DataTable dt;
            Exception error;

            clsECommerce objECommercer;

            // Saber se o item é composto
            int TipoProduto = 0;

            // A missing or rejected token skips all work and ends in the 401 at the bottom.
            if (!string.IsNullOrEmpty(token) && clsBase.ValidateLoginToken(token).DeserializedClass.ResponseStatus)
            {
                try
                {
                        #region variaveis de Empresa

                        // With codigoEmpresa at zero or below, the session connection is left as
                        // it already is.
                        if (codigoEmpresa > 0)
                        {
                            try
                            {
                                // Chama a conexao do banco de Dados
                                objECommercer = new clsECommerce();
                                dt = objECommercer.PesquisarStringConexao(codigoEmpresa);
                                if (dt.Rows.Count == 0) throw new Exception("Não existe empresa para o código");

                                HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dt.Rows[0]["ds_banco"]);
                                objECommercer = null;
                                dt = null;
                            }
                            catch (Exception e)
                            {
                                error = e;

                                objLog.RegistroLogServico("YOUR_STOCK_LOG_SERVICE_TOKEN", codigoEmpresa, "INTEGRACAO BLING", 2, System.DateTime.Now, "Erro consulta ao banco", "", "", error.Message, "");
                                // This exception reaches the outer catch, which returns its
                                // message with 400.
                                throw new Exception("Erro a Procurar a Empresa");
                            }

                        }
                        #endregion variaveis de Empresa
                    clsProduto objProdutoRetornoTipo;
                    objProdutoRetornoTipo = new clsProduto();
                    // The product is loaded first, both to check its type and for its EAN code
                    // used in the stock call.
                    objProdutoRetornoTipo.Carregar(codigoProduto);

                    TipoProduto = Convert.ToInt32(objProdutoRetornoTipo.TipoProduto);

                    // Type 8 is rejected by throwing, and the outer catch turns that into a 400
                    // with the same message.
                    if (TipoProduto == 8)
                    {
                        throw new Exception("Produto composto não pode ser feita a alteração de estoque de PAI");
                    }
                    else
                    {

                        objProduto = new clsProduto();
                        objRelatorios = new clsRelatorios();
                        objEcommerce = new clsECommerce();
                        // Looks up the integration record by platform code; no row means the
                        // product is not handled by this route and gets the 400 below.
                        dtProdutoEcommercePlataforma = objEcommerce.PesquisarDadosIntegracaoEcommercePlataforma(null, eConsultaPlataformaEcommerce.codigo, null, codigoPlataforma, false);

                        if (dtProdutoEcommercePlataforma.Rows.Count > 0)
                        {
                            // Reads the balance for this product and inventory; the first row's
                            // nr_saldo is used, and an empty result means a stock of 0.
                            dtUsuarioDados = objRelatorios.PesquisarSaldo("1371", "CR", codigoProduto, -1, int.MinValue, null, codigoInventario, null, "1");

                            int vlr_estoque = 0;

                            if (dtUsuarioDados.Rows.Count == 0)
                            {
                                vlr_estoque = 0;
                            }
                            else
                            {
                                vlr_estoque = Convert.ToInt32(dtUsuarioDados.Rows[0]["nr_saldo"]);
                            }

                            objVariacao = new egestao.Negocio.MercadoLivreAPI.VariationRoot();

                            string IDPlataforma = dtProdutoEcommercePlataforma.Rows[0]["ds_codigo_plataforma"].ToString();
                            // Newlines are stripped from the stored platform id before it is sent.
                            IDPlataforma = IDPlataforma.Replace("\n", "");

                            // The reply is the label, the stock value and the text returned by
                            // PutStatuesStock, for example "Retorno Mercado Livre: 5 " followed by
                            // that text when the stock is 5.
                            retornoMercadoLivre = "Retorno Mercado Livre: " + vlr_estoque + " " + objVariacao.PutStatuesStock(tokenAPI, IDPlataforma, objProdutoRetornoTipo.CodigoEAN.ToString(), vlr_estoque, codigoProduto, codigoPlataforma);

                            return Request.CreateResponse(HttpStatusCode.OK, retornoMercadoLivre);
                        }
                        else
                        {
                            return Request.CreateResponse(HttpStatusCode.BadRequest, "O produto " + codigoProduto + " utiliza-se da Api oficinal, edite o estoque diretamente no produto.");
                        }
                    }
                }
                catch (Exception exp)
                {
                    // Both known messages are returned unchanged with 400, and any other exception
                    // also returns 400 with its own message, so every caught failure reaches the
                    // caller as 400.
                    if (exp.Message.Contains("O produto " + codigoProduto + " utiliza-se da Api oficinal, edite o estoque diretamente no produto."))
                    {
                        return Request.CreateResponse(HttpStatusCode.BadRequest, "O produto " + codigoProduto + " utiliza-se da Api oficinal, edite o estoque diretamente no produto.");
                    }
                    else if (exp.Message.Contains("Produto composto não pode ser feita a alteração de estoque de PAI"))
                    {
                        return Request.CreateResponse(HttpStatusCode.BadRequest, "Produto composto não pode ser feita a alteração de estoque de PAI");
                    }
                    return Request.CreateResponse(HttpStatusCode.BadRequest, exp.Message);
                }
            }
            else
            {
                return Request.CreateResponse(HttpStatusCode.Unauthorized, "Não existe nenhum TOKEN para executar a requisição.");
            }
        }

        /// <summary>
        /// Copies a product listing from one company database to another: it reads every attribute
        /// set and variation from the source, switches the session connection to the destination,
        /// creates a new listing record there and writes the copies against it. The new record's
        /// code is returned on success.
        /// </summary>
        public async Task<HttpResponseMessage> ReplicarPublicacao(string token,
                                                                   int codigoEmpresaAdmin,
                                                                   int codigoEmpresaAdminReplicada,
                                                                   int codigoProduto,
                                                                   int codigoProdutoDadoIntegracaoEcommerce,
                                                                   int codigoUsuarioLogado)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();

            if (string.IsNullOrEmpty(token)) return this.Request.CreateResponse(HttpStatusCode.BadRequest, "Token Não informado.");
            if (!clsBase.ValidateLoginToken(token).DeserializedClass.ResponseStatus) return this.Request.CreateResponse(HttpStatusCode.Unauthorized, "Token inválido ou expirado.");
            // int.MinValue marks a code as not given; codigoUsuarioLogado is not checked this way.
            if (codigoEmpresaAdmin == int.MinValue) return this.Request.CreateResponse(HttpStatusCode.BadRequest, "Código da Empresa Admin Não informado.");
            if (codigoEmpresaAdminReplicada == int.MinValue) return this.Request.CreateResponse(HttpStatusCode.BadRequest, "Código da Empresa Admin que recebera a publicação não informado.");
            if (codigoProduto == int.MinValue) return this.Request.CreateResponse(HttpStatusCode.BadRequest, "Código do Produto não informado.");
            if (codigoProdutoDadoIntegracaoEcommerce == int.MinValue) return this.Request.CreateResponse(HttpStatusCode.BadRequest, "Código Produto Dado Integracao Ecommerce não informado.");

            try
            {
                int codigoProdutoEcommerce = int.MinValue;
                clsAtributoEcommerce objAtributoEcommerce = new clsAtributoEcommerce();

                egestao.Negocio.MercadoLivreAPI.Product objAtualizaCotas = new egestao.Negocio.MercadoLivreAPI.Product();
                egestao.Negocio.MercadoLivreAPI.VariationRoot objAtualizaVariacao = new egestao.Negocio.MercadoLivreAPI.VariationRoot();

                #region variaveis de Empresa
                Exception error;
                // Empresa de origem
                try
                {
                    // Chama a conexao do banco de Dados
                    clsECommerce ObjEcommerce = new clsECommerce();
                    DataTable dtEmpresa = ObjEcommerce.PesquisarStringConexao(codigoEmpresaAdmin);
                    if (dtEmpresa.Rows.Count == 0) throw new Exception("Não existe empresa para o código");

                    // From here until the destination switch below, every read comes from the
                    // source company, so all source data must be loaded before that switch.
                    HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dtEmpresa.Rows[0]["ds_banco"]);
                    ObjEcommerce = null;
                    dtEmpresa = null;
                }
                catch (Exception e)
                {
                    error = e;
                    objLog.RegistroLogServico("YOUR_LOG_SERVICE_TOKEN", codigoEmpresaAdmin, "REPLICA PUBLICACAO", 2, System.DateTime.Now, "Erro consulta ao banco.", "", "", error.Message, "");
                    throw new Exception("Erro a Procurar a Empresa");
                }
                #endregion variaveis de Empresa

                // Reads attributes by kind: 1 for this product's required attributes, 5 for common
                // attributes with no product filter, and 0 for this product's variation
                // attributes.
                DataTable dtPublicacaoEcommerce = objAtributoEcommerce.Seleciona(codigoProdutoDadoIntegracaoEcommerce, Convert.ToInt32(codigoProduto), 1);
                DataTable dtPublicacaoEcommerce_Comuns = objAtributoEcommerce.Seleciona(codigoProdutoDadoIntegracaoEcommerce, int.MinValue, 5);

                DataTable dtPublicacaoEcommerceVar = objAtributoEcommerce.Seleciona(codigoProdutoDadoIntegracaoEcommerce, Convert.ToInt32(codigoProduto), 0);

                // Loads every variation of the source listing; each one is matched to a
                // destination attribute in the loop at the end.
                DataTable dtProdutoEcommerceVariacao = objAtualizaVariacao.Seleciona(int.MinValue, codigoProdutoDadoIntegracaoEcommerce); //Busca todas as variações do produto

                // Kind 4 attributes are the JSON ones; they are appended to the kind-0 table below
                // so that the variation lookup by cd_atributo_ecommerce can find them too.
                DataTable dt_Json = objAtributoEcommerce.Seleciona(codigoProdutoDadoIntegracaoEcommerce, int.MinValue, 4);

                for (int Item_json = 0; Item_json < dt_Json.Rows.Count; Item_json++)
                {
                    // Adding by ItemArray requires the kind-4 table to have the same column layout
                    // as the kind-0 table.
                    dtPublicacaoEcommerceVar.Rows.Add(dt_Json.Rows[Item_json].ItemArray);
                }


                #region variaveis de Empresa Destino
                // Empresa de destino
                try
                {
                    // Chama a conexao do banco de Dados
                    clsECommerce ObjEcommerce = new clsECommerce();
                    DataTable dtEmpresa = ObjEcommerce.PesquisarStringConexao(codigoEmpresaAdminReplicada);
                    if (dtEmpresa.Rows.Count == 0) throw new Exception("Não existe empresa para o código");

                    // The session now points at the destination, so all following reads and writes
                    // use the destination database.
                    HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dtEmpresa.Rows[0]["ds_banco"]);
                    ObjEcommerce = null;
                    dtEmpresa = null;
                }
                catch (Exception e)
                {

                    error = e;
                    objLog.RegistroLogServico("YOUR_LOG_SERVICE_TOKEN", codigoEmpresaAdminReplicada, "REPLICA PUBLICACAO", 2, System.DateTime.Now, "Erro consulta ao banco.", "", "", error.Message, "");
                    throw new Exception("Erro a Procurar a Empresa");
                }
                #endregion variaveis de Empresa


                // Loads web-service data into the objEcommerce field with int.MinValue; its first
                // row supplies the integration code for the new listing.
                objEcommerce.CarregaDadosWebService(int.MinValue);

                clsProdutoEcommerce objProdutoEcommerce = new clsProdutoEcommerce();
                objProdutoEcommerce.codigoProduto = Convert.ToInt32(codigoProduto);
                objProdutoEcommerce.codigoDadosIntegracaoEcommerce = Convert.ToInt32(this.objEcommerce.DadosWebService.Rows[0]["cd_dados_integracao_ecommerce"]);
                objProdutoEcommerce.flagHabilitado = true;
                // Gravar returns the new listing code, and every attribute and variation below is
                // written against it.
                codigoProdutoEcommerce = objProdutoEcommerce.Gravar(codigoUsuarioLogado);

                #region Atributos de Venda
                // The kind-4 rows appended at the end are excluded here and written with their own
                // kind below: with 3 kind-0 rows and 2 JSON rows the table has 5 rows and this
                // loop covers i = 0 to 2.
                for (int i = 0; i < dtPublicacaoEcommerceVar.Rows.Count - dt_Json.Rows.Count; i++) // os atributos json (tipo 4) são gravados abaixo
                {
                    objAtributoEcommerce.GravaAtributos(codigoProdutoEcommerce,
                                                         codigoProduto,
                                                         dtPublicacaoEcommerceVar.Rows[i]["nr_atributo"].ToString(),
                                                         dtPublicacaoEcommerceVar.Rows[i]["ds_atributo"].ToString(),
                                                         dtPublicacaoEcommerceVar.Rows[i]["ds_valor_atributo"].ToString(),
                                                         Convert.ToBoolean(dtPublicacaoEcommerceVar.Rows[i]["fg_obrigatorio"].ToString()),
                                                         codigoUsuarioLogado,
                                                         0);
                }

                for (int i = 0; i < dt_Json.Rows.Count; i++)
                {
                    objAtributoEcommerce.GravaAtributos(codigoProdutoEcommerce,
                                                         codigoProduto,
                                                         dt_Json.Rows[i]["nr_atributo"].ToString(),
                                                         dt_Json.Rows[i]["ds_atributo"].ToString(),
                                                         dt_Json.Rows[i]["ds_valor_atributo"].ToString(),
                                                         Convert.ToBoolean(dt_Json.Rows[i]["fg_obrigatorio"].ToString()),
                                                         codigoUsuarioLogado,
                                                         4);
                }
                #endregion Atributos de Venda

                #region Atributos não Obrigatorios
                for (int i = 0; i < dtPublicacaoEcommerce_Comuns.Rows.Count; i++)
                {
                    // Common attributes keep each row's own cd_produto rather than codigoProduto.
                    objAtributoEcommerce.GravaAtributos(codigoProdutoEcommerce,
                                                         Convert.ToInt32(dtPublicacaoEcommerce_Comuns.Rows[i]["cd_produto"]),
                                                         dtPublicacaoEcommerce_Comuns.Rows[i]["nr_atributo"].ToString(),
                                                         dtPublicacaoEcommerce_Comuns.Rows[i]["ds_atributo"].ToString(),
                                                         dtPublicacaoEcommerce_Comuns.Rows[i]["ds_valor_atributo"].ToString(),
                                                         Convert.ToBoolean(dtPublicacaoEcommerce_Comuns.Rows[i]["fg_obrigatorio"].ToString()),
                                                         codigoUsuarioLogado,
                                                         5);
                }
                #endregion Atributos não Obrigatorios

                #region Atributos Obrigatorios
                for (int i = 0; i < dtPublicacaoEcommerce.Rows.Count; i++)
                {
                    // Alterado para ignorar a informação em PERMALINK
                    if (dtPublicacaoEcommerce.Rows[i]["nr_atributo"].ToString() != "PERMALINK")
                    {
                        // Required attributes are written with kind 1, except PERMALINK, which is
                        // never copied.
                        objAtributoEcommerce.GravaAtributos(codigoProdutoEcommerce,
                                                             Convert.ToInt32(dtPublicacaoEcommerce.Rows[i]["cd_produto"]),
                                                             dtPublicacaoEcommerce.Rows[i]["nr_atributo"].ToString(),
                                                             dtPublicacaoEcommerce.Rows[i]["ds_atributo"].ToString(),
                                                             dtPublicacaoEcommerce.Rows[i]["ds_valor_atributo"].ToString(),
                                                             Convert.ToBoolean(dtPublicacaoEcommerce.Rows[i]["fg_obrigatorio"].ToString()),
                                                             codigoUsuarioLogado,
                                                             1);
                    }
                }

                #endregion Atributos  Obrigatorios

                #region Variações

                egestao.Negocio.MercadoLivreAPI.VariationRoot variationRoot = new egestao.Negocio.MercadoLivreAPI.VariationRoot();
                // Reads back the attributes just written for the new listing, kinds 0 and 4
                // together, to map source attribute codes onto destination ones.
                DataTable dtVariacaoNova = objAtributoEcommerce.Seleciona(codigoProdutoEcommerce, int.MinValue, 0); // todas com códido do pai
                dtVariacaoNova.Merge(objAtributoEcommerce.Seleciona(codigoProdutoEcommerce, int.MinValue, 4));

                // Each source variation is matched in two steps: its cd_atributo_ecommerce finds
                // the source attribute row, whose nr_atributo then finds the destination row. Only
                // variations that resolve both ways are written.
                for (int item = 0; item < dtProdutoEcommerceVariacao.Rows.Count; item++)
                {

                    DataRow[] dr = new DataRow[0];
                    DataRow[] drVariacaoNova = new DataRow[0];
                    bool verifica = false; // verifica se existem paramentro para são OBRIGATORIOS (momentaneo)
                    try
                    {
                        // Select compares the code as a quoted literal; the first matching row
                        // supplies the attribute name used for the destination lookup.
                        dr = dtPublicacaoEcommerceVar.Select("cd_atributo_ecommerce='" + Convert.ToInt32(dtProdutoEcommerceVariacao.Rows[item]["cd_atributo_ecommerce"]) + "'"); // Retorna todas com os parametros

                        if (dr.Length > 0)
                        {
                            drVariacaoNova = dtVariacaoNova.Select("nr_atributo='" + dr[0]["nr_atributo"].ToString() + "'"); // retonrna todas as que contem esses parametros
                            verifica = false;
                            if (drVariacaoNova.Length > 0)
                            {
                                verifica = true;
                            }
                        }
                        else
                        {
                            verifica = false;
                        }
                    }
                    catch
                    {
                        // Any lookup or conversion error skips this variation instead of ending
                        // the replication.
                        verifica = false;
                    }

                    if (verifica)
                    {
                        // The same VariationRoot instance is reused, and every field is
                        // overwritten before each Gravar.
                        variationRoot.CodigoProdutoDadoIntegracaoEcommerce = codigoProdutoEcommerce;
                        variationRoot.CodigoProduto = Convert.ToInt32(dtProdutoEcommerceVariacao.Rows[item]["cd_produto"]);
                        variationRoot.Quantidade = Convert.ToDouble(dtProdutoEcommerceVariacao.Rows[item]["nr_quantidade"]);
                        // Links the copy to the destination attribute code, not the source one.
                        variationRoot.CodigoAtributoEcommerce = Convert.ToInt32(drVariacaoNova[0]["cd_atributo_ecommerce"]);
                        variationRoot.Preco = Convert.ToDouble(dtProdutoEcommerceVariacao.Rows[item]["vlr_preco"]);
                        variationRoot.Valor = Convert.ToString(dtProdutoEcommerceVariacao.Rows[item]["ds_valor"]);
                        variationRoot.Gravar(codigoUsuarioLogado);
                    }
                }
                #endregion Variações

                // The new listing code is added to the success message so the caller can find the
                // copy.
                return this.Request.CreateResponse(HttpStatusCode.OK, "Replicação Criada com Sucesso, id:" + codigoProdutoEcommerce.ToString());
            }
            catch (Exception e)
            {
                string error_msg = string.Format("some Message");
                dict.Add("error", error_msg);

                // Any failure, including a missing source or destination company, returns 400 with
                // a fixed error entry; the exception text is not sent back.
                return this.Request.CreateResponse(HttpStatusCode.BadRequest, dict);
            }
        }

        /// <summary>
        /// Replaces accented Portuguese and Western letters with plain ones, removes tabs and
        /// newlines, turns degree and ordinal marks into ":", deletes certain literal "&amp;amp;"
        /// sequences, and turns acute accents and single quotes into spaces. A null argument throws
        /// a NullReferenceException at the first Replace.
        /// </summary>
        private string RetiraEspeciais(string Campo)
        {
            // **** TIRA ACENTUAÇÃO ****
            Campo = Campo.Replace("ç", "c");
            Campo = Campo.Replace("Ç", "C");

            Campo = Campo.Replace("Ã", "A");
            Campo = Campo.Replace("ã", "a");
            Campo = Campo.Replace("Â", "A");
            Campo = Campo.Replace("â", "a");
            Campo = Campo.Replace("Á", "A");
            Campo = Campo.Replace("á", "a");
            Campo = Campo.Replace("À", "A");
            Campo = Campo.Replace("à", "a");
            Campo = Campo.Replace("Ä", "A");
            Campo = Campo.Replace("ä", "a");

            Campo = Campo.Replace("Ê", "E");
            Campo = Campo.Replace("ê", "e");
            Campo = Campo.Replace("É", "E");
            Campo = Campo.Replace("é", "e");
            Campo = Campo.Replace("È", "E");
            Campo = Campo.Replace("è", "e");
            Campo = Campo.Replace("Ë", "E");
            Campo = Campo.Replace("ë", "e");

            Campo = Campo.Replace("Î", "I");
            Campo = Campo.Replace("î", "i");
            Campo = Campo.Replace("Í", "I");
            Campo = Campo.Replace("í", "i");
            Campo = Campo.Replace("Ì", "I");
            Campo = Campo.Replace("ì", "i");
            Campo = Campo.Replace("Ï", "I");
            Campo = Campo.Replace("ï", "i");

            Campo = Campo.Replace("Õ", "O");
            Campo = Campo.Replace("õ", "o");
            Campo = Campo.Replace("Ô", "O");
            Campo = Campo.Replace("ô", "o");
            Campo = Campo.Replace("Ó", "O");
            Campo = Campo.Replace("ó", "o");
            Campo = Campo.Replace("Ò", "O");
            Campo = Campo.Replace("ò", "o");
            Campo = Campo.Replace("Ö", "O");
            Campo = Campo.Replace("ö", "o");

            Campo = Campo.Replace("Û", "U");
            Campo = Campo.Replace("û", "u");
            Campo = Campo.Replace("Ú", "U");
            Campo = Campo.Replace("ú", "u");
            Campo = Campo.Replace("Ù", "U");
            Campo = Campo.Replace("ù", "u");
            Campo = Campo.Replace("Ü", "U");
            Campo = Campo.Replace("ü", "u");

            // Only tab and newline are removed; carriage returns stay.
            Campo = Campo.Replace("\t", "");
            Campo = Campo.Replace("\n", "");

            // Both the degree sign and the ordinal indicator become a colon, so "1º" turns into
            // "1:".
            Campo = Campo.Replace("°", ":");
            Campo = Campo.Replace("º", ":");
            Campo = Campo.Replace("&amp;amp;", "");
            Campo = Campo.Replace("&amp;amp;", "");
            Campo = Campo.Replace("&amp;&amp;", "");

            // The doubled mark is replaced before the single one, so a pair becomes one space:
            // "D´´A" and "D´A" both give "D A".
            Campo = Campo.Replace("´´", " ").Replace("´", " ");
            // Applies the same pair-before-single order to apostrophes, so "D''A" becomes "D A"
            // rather than "D  A".
            Campo = Campo.Replace("''", " ").Replace("'", " ");


            return Campo;
        }
    }
}
