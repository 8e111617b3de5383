/*
 * Exposes the sales-order HTTP endpoints in two groups. The AuthFilter endpoints pass request
 * values to the order service and wrap its result in Ok. The integration endpoints first look up
 * the company's database, store it in the ASP.NET session and load the system configuration; most
 * of them also compare a token and CNPJ with that configuration. They then use the business
 * classes to register clients, orders and receivables, mail or return order PDFs, and send invoice
 * XML to Mercado Livre. Order registration keeps its work in instance fields: ValidarCliente
 * records an existing client, and DescarregarParametros and DescarregarContaReceber fill the order
 * and receivable objects. For that reason the batch endpoint resets those fields between orders.
 * The private static helpers check the CPF and CNPJ check digits.
 */
using egestao.Negocio;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Web.Http;
using System.Xml;
using System.Xml.XPath;
using WebApi.Helpers;
using WebApi.Models;
using WebApi.Models.PedidoVenda;
using WebApi.Models.Produtos;
using WebApi.Models.Recebimento;
using WebApi.Models.ResponseAPI;
using WebApi.Services.PedidoVenda;
using RestSharp;

namespace WebApi.Controllers
{
    /// <summary>
    /// All routes here sit under Api/Venda. The Venda, Venda/Lote and Venda/{codigo} methods and
    /// EnviaNfeMLB carry no AuthFilter. They compare a token and CNPJ with the company's
    /// configuration instead.
    /// </summary>
    [RoutePrefix("Api/Venda")]
    public class VendaController : ApiController
    {

        //Classe de negócio de pedido de venda terceirista
        private egestao.Negocio.Segmento.Terceirista.clsPedidoVenda objPedido = new egestao.Negocio.Segmento.Terceirista.clsPedidoVenda();

        //Classe de Log de integração eGestão
        private egestao.Paginas.Externo.eGestaoIntegracaoSystax objLog = new egestao.Paginas.Externo.eGestaoIntegracaoSystax();

        //Classe de negócio do contas a receber
        private clsContaReceber objContaReceber = new clsContaReceber();

        #region "Variaveis globais"
        //Codigo de cliente caso o mesmo já existir
        private int codigoClientExistente = int.MinValue;

        //Nome  do cliente cadastrado
        private string NomeExistente = string.Empty;

        /// <summary>
        /// Assigned only in the constructor. Every service-backed AuthFilter endpoint uses it
        /// except consultarPedidosExpedicao, which builds its own instance.
        /// </summary>
        private readonly WebApi.Services.PedidoVenda.IPedidoVendaService _service;

        /// <summary>
        /// One Random per controller instance feeds randomDecimal, so the consultarIndicadores
        /// figures differ on every call.
        /// </summary>
        private Random rand = new Random();
        #endregion

        /// <summary>
        /// Construtor
        /// </summary>
        public VendaController()
        {
            // No dependency is injected: the concrete service is built here, so replacing the
            // implementation means changing this line.
            this._service = new PedidoVendaService();
        }

        /// <summary>
        /// Lists orders that are ready for dispatch. Instead of reading a filter from the body, it
        /// fixes Liberado to true and the status to AguardandoExpedicao. cdPedidoVenda is optional
        /// and goes to the service as null when the query string leaves it out.
        /// </summary>
        [AuthFilter]
        [HttpPost, Route("consultarPedidosExpedicao")]
        public IHttpActionResult ConsultarPedidosVendaExpedicao([FromUri] int cdEmpresa, [FromUri] int pageCount, [FromUri] int pageNumber, [FromUri] int? cdPedidoVenda)
        {
            var model = new PedidoVendaModel()
            {
                Liberado = true,
                IndStatus = egestao.Negocio.clsPedidoVenda.eStatusPedidoVenda.AguardandoExpedicao,
                CdPedidoVenda = cdPedidoVenda
            };
            // A separate PedidoVendaService is built here instead of using _service; both are
            // created the same way, with no arguments.
            var service = new PedidoVendaService();

            return Ok(service.BuscarPedidosVenda(cdEmpresa, pageCount, pageNumber, model));
        }

        /// <summary>
        /// Same paged search as the dispatch query, but the caller supplies the whole filter in the
        /// body. cdEmpresa, pageCount and pageNumber go straight to the service.
        /// </summary>
        [AuthFilter]
        [HttpPost, Route("consultarPedidosVenda")]
        public IHttpActionResult ConsultarPedidosVendaPaginado([FromUri] int cdEmpresa, [FromUri] int pageCount, [FromUri] int pageNumber, [FromBody] PedidoVendaModel pv)
        {
            return Ok(this._service.BuscarPedidosVenda(cdEmpresa, pageCount, pageNumber, pv));
        }

        [AuthFilter]
        [HttpGet, Route("consultarPedidoVenda")]
        public IHttpActionResult ConsultarPedidoVenda([FromUri] int cdEmpresa, [FromUri] int cdPedidoVenda)
        {
            return Ok(this._service.BuscarPedidoVenda(cdEmpresa, cdPedidoVenda));
        }

        [AuthFilter]
        [HttpGet, Route("consultarIndicadorExecutivoConta")]
        public IHttpActionResult ConsultarIndicadorExecutivoConta([FromUri] int cdEmpresa, [FromUri] int cdExecutivoConta)
        {
            return Ok(this._service.BuscarIndicadorExecutivoConta(cdEmpresa, cdExecutivoConta));
        }

        /// <summary>
        /// Inserts an order after model validation, but first discards every validation error that
        /// belongs to the nested client fields. The response is always HTTP 200: either the service
        /// result or a Response whose Message carries the first validation error.
        /// </summary>
        [AuthFilter]
        [HttpPost, Route("inserirPedidoVenda")]
        public IHttpActionResult InserirPedidoVenda([FromUri] int cdEmpresa, [FromBody] PedidoVendaModel pv)
        {
            var response = new Response();

            // ToList copies the keys first, because removing entries from ModelState while
            // enumerating its live key collection would invalidate the enumerator.
            foreach (var key in ModelState.Keys.ToList())
            {
                // Keys are compared in lower case. Any key containing "cliente." is dropped unless
                // it is exactly "pv.cliente.enderecos". Example: pv.cliente.nome is removed and
                // pv.cliente.enderecos stays. pv.cliente.enderecos[0].cep is also removed, because
                // it is not an exact match.
                if (key.ToLowerInvariant().Contains("cliente.") && !key.ToLowerInvariant().Equals("pv.cliente.enderecos")) ModelState.Remove(key);
            }

            if (ModelState.IsValid)
            {
                return this.Ok(this._service.InserirPedidoVenda(cdEmpresa, pv));
            }
            else
            {
                // IsValid was false, so at least one entry has errors and First() finds it. Only
                // the first error of the first failing entry is reported; any others are dropped.
                var modelState = ModelState.Values.Where(v => v.Errors?.Count > 0).First();
                var errorMessage = modelState.Errors.First();

                // An exception message, such as a body conversion failure, wins over the plain
                // error text. The fixed Portuguese text is used only when both are null.
                response.Message = errorMessage.Exception?.Message ?? errorMessage.ErrorMessage ?? "Erro durante a validação das informações";

                // Validation failures also come back with HTTP 200, so callers must read Message
                // to tell them from a successful result.
                return this.Ok(response);
            }
        }

        /// <summary>
        /// Follows the same steps as InserirPedidoVenda, including the removal of client sub-field
        /// errors. A change to that key filter should be made in both methods.
        /// </summary>
        [AuthFilter]
        [HttpPost, Route("alterarPedidoVenda")]
        public IHttpActionResult AlterarPedidoVenda([FromUri] int cdEmpresa, [FromBody] PedidoVendaModel pv)
        {
            var response = new Response();

            foreach (var key in ModelState.Keys.ToList())
            {
                if (key.ToLowerInvariant().Contains("cliente.") && !key.ToLowerInvariant().Equals("pv.cliente.enderecos")) ModelState.Remove(key);
            }

            if (ModelState.IsValid)
            {
                return this.Ok(this._service.AlterarPedidoVenda(cdEmpresa, pv));
            }
            else
            {
                var modelState = ModelState.Values.Where(v => v.Errors?.Count > 0).First();
                var errorMessage = modelState.Errors.First();

                response.Message = errorMessage.Exception?.Message ?? errorMessage.ErrorMessage ?? "Erro durante a validação das informações";

                return this.Ok(response);
            }
        }

        /// <summary>
        /// The route name ExcluirPedido differs from the method name. cdUsuario is passed to the
        /// service together with the company and order codes.
        /// </summary>
        [AuthFilter]
        [HttpDelete, Route("ExcluirPedido")]
        public IHttpActionResult ApagarPedidoVenda([FromUri] int cdEmpresa, [FromUri] int cdPedidoVenda, [FromUri] int cdUsuario)
        {
            return Ok(this._service.ApagarPedidoVenda(cdEmpresa, cdPedidoVenda, cdUsuario));
        }

        [AuthFilter]
        [HttpPost, Route("consultarTabelaPrecos")]
        public IHttpActionResult ConsultarTabelaPrecos([FromUri] int cdEmpresa, [FromUri] int cdTipoCliente, [FromBody] ProdutoModel p)
        {
            // A missing body becomes an empty ProdutoModel, so the service never receives a null
            // filter.
            return Ok(this._service.BuscarTabelaPreco(cdEmpresa, cdTipoCliente, p ?? new ProdutoModel()));
        }

        [AuthFilter]
        [HttpPost, Route("consultarIndicadores")]
        public IHttpActionResult ConsultarIndicadores([FromUri] int cdEmpresa)
        {
            // Built here without the service. It holds one entry for a fixed year with twelve
            // months, and each month has five indicators taken from randomDecimal. pfo is
            // Convert.ToInt32 of a random decimal, which rounds half to even: 122.50 gives 122 and
            // 123.50 gives 124.
            var retorno = new
            {
                sucesso = true,
                mensagem = "Indicadores retornados",
                dados = new List<object>()
                {
                    new { ano = 2022, meses = Enumerable.Range(1, 12).Select(mes => new { mes, man001 = randomDecimal(), man002 = randomDecimal(), aju001 = randomDecimal(), pfo = Convert.ToInt32(randomDecimal()), per001 = randomDecimal() }).ToList()}
                }
            };

            return Ok(retorno);
        }

        private decimal randomDecimal()
        {
            // NextDouble returns a value in [0, 1). Multiplied by 1000 and rounded to two places,
            // it yields 0.00 up to 1000.00. For example, 0.123456 becomes 123.46.
            return Decimal.Round(Convert.ToDecimal(rand.NextDouble() * 1000), 2);
        }

        [AuthFilter]
        [HttpGet, Route("StatusPedidoVenda")]
        public IHttpActionResult ConsultarStatusPedidoVenda([FromUri] int cdEmpresa, [FromUri] int cdPedidoVenda)
        {
            return Ok(this._service.ConsultarStatusPedido(cdEmpresa, cdPedidoVenda));
        }
        
        [AuthFilter]
        [HttpPost, Route("EnviarXML")]
        public IHttpActionResult EnviarNfeSaida([FromUri] int cdEmpresa, [FromUri] int cdPedidoVenda, [FromBody] EnvioXmlModel m)
        {
            var response = new Response();

            // Unlike insert and alter, no ModelState keys are removed, so any validation error on
            // EnvioXmlModel blocks the send.
            if (ModelState.IsValid)
            {
                return Ok(this._service.EnviarXml(cdEmpresa, cdPedidoVenda, m));
            }
            else
            {
                var modelState = ModelState.Values.Where(v => v.Errors?.Count > 0).First();
                var errorMessage = modelState.Errors.First();

                response.Message = errorMessage.Exception?.Message ?? errorMessage.ErrorMessage ?? "Erro durante a validação das informações";

                return Ok(response);
            }
        }

        [AuthFilter]
        [HttpGet, Route("ExtensoesEtiqueta")]
        public IHttpActionResult ConsultarExtensoesEtiqueta()
        {
            return Ok(this._service.ConsultarExtensoesEtiqueta());
        }

        [AuthFilter]
        [HttpPost, Route("EnviarEtiqueta")]
        public IHttpActionResult EnviarEtiquetaPedidoVenda([FromUri] int cdEmpresa, [FromBody] EnvioEtiquetaPedidoVenda m)
        {
            var response = new Response();

            // Same validation pattern as EnviarXML: a valid model goes to the service, otherwise
            // the first error message is returned with HTTP 200.
            if (ModelState.IsValid)
            {
                return Ok(this._service.EnviarEtiqueta(cdEmpresa, m));
            }
            else
            {
                var modelState = ModelState.Values.Where(v => v.Errors?.Count > 0).First();
                var errorMessage = modelState.Errors.First();

                response.Message = errorMessage.Exception?.Message ?? errorMessage.ErrorMessage ?? "Erro durante a validação das informações";

                return Ok(response);
            }
        }


        [AuthFilter]
        [AcceptVerbs("POST"), Route("EnvioPedidoVenda")]
        public ClasseRetorno EnvioPedidoVenda(int codigopedido, int codigoEmpresa)
        {
            // Mails the order document to the order's contact. The steps run in this order:
            // resolve the company database, load the configuration, load the order and its
            // contact, sign in the integration user to fill the session profile, render the
            // report, then send the file as an attachment. CodigoRetorno is 0 on success and on
            // most failures; only a missing contact or e-mail returns -1. Callers must therefore
            // read MensagemRetorno.
            ClasseRetorno response = new ClasseRetorno();

            // int.MinValue is the sentinel this class uses for "not informed" on integer inputs.
            if (codigoEmpresa == int.MinValue)
            {
                response.CodigoRetorno = 0;
                response.MensagemRetorno = "Código da Empresa não informado";
                response.ValorRetorno = string.Empty;
                return response;
            }

            try
            {
                egestao.Negocio.clsECommerce objEcommerce = new egestao.Negocio.clsECommerce();
                // The company lookup must come first. ds_banco from the first row is stored under
                // v_connectionstring in the session, and every later step in this method runs only
                // after that is set.
                DataTable tblCliente = objEcommerce.PesquisarStringConexao(codigoEmpresa);

                // A company code with no row raises an exception here on purpose, so the catch
                // below logs it and returns its message.
                if (tblCliente.Rows.Count == 0) throw new Exception("Não existe empresa para o código");
                System.Web.HttpContext.Current.Session["v_connectionstring"] = System.Convert.ToString(tblCliente.Rows[0]["ds_banco"]);
            }
            catch (Exception ex)
            {
                // Log level 2 marks most failure entries in this class; 0 marks successes and 1 a
                // token or CNPJ mismatch.
                objLog.RegistroLogServico("<TOKEN_LOG_INTEGRACAO>", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Cadastro de Pedido.", string.Empty, string.Empty, ex.Message, string.Empty);
                response.CodigoRetorno = 0;
                response.MensagemRetorno = ex.Message;
                response.ValorRetorno = string.Empty;
                return response;
            }
            egestao.Negocio.clsConfiguracaoSistema objConfigSistema = new egestao.Negocio.clsConfiguracaoSistema();
            try
            {
                // The configuration supplies PastaEmpresa, which becomes the report folder further
                // down.
                objConfigSistema.Carregar();
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("<TOKEN_LOG_INTEGRACAO>", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Geracao de pedido de venda em PDF.", string.Empty, string.Empty, ex.Message, string.Empty);
                response.CodigoRetorno = 0;
                response.MensagemRetorno = ex.Message;
                response.ValorRetorno = string.Empty;
                return response;
            }

            try
            {
                egestao.Negocio.Segmento.Terceirista.clsPedidoVenda objPedidoVenda = new egestao.Negocio.Segmento.Terceirista.clsPedidoVenda();

                objPedidoVenda.Carregar(codigopedido);

                egestao.Negocio.clsPessoa objPessoa = new egestao.Negocio.clsPessoa();

                // CodigoPessoa stays int.MinValue when the order has no contact. That case and an
                // empty contact e-mail return the same -1 message.
                if (objPedidoVenda.CodigoPessoa == int.MinValue)
                {
                    response.CodigoRetorno = -1;
                    response.MensagemRetorno = "e-mail não encontrado para disparar o pedido de venda";

                    return response;
                }

                objPessoa.Carregar(objPedidoVenda.CodigoPessoa);

                // Only string.Empty is treated as missing here.
                if (objPessoa.email == string.Empty)
                {
                    response.CodigoRetorno = -1;
                    response.MensagemRetorno = "e-mail não encontrado para disparar o pedido de venda";

                    return response;

                }

                egestao.Negocio.clsUsuario objUsuario = new egestao.Negocio.clsUsuario();
                objUsuario.Pessoa.email = "usuario.integracao@empresa.example";
                // Signs in a fixed integration user. The second table of the login result is
                // turned into a permission map for the session.
                DataSet ds = objUsuario.Login();

                HybridDictionary tipos = new HybridDictionary();

                // Copies each row of table 1 into a map of int key (column 0) to int value (column
                // 1). When a key repeats, the first row wins, because later duplicates are
                // skipped.
                for (int i = 0; i <= ds.Tables[1].Rows.Count - 1; i++)
                {
                    if (!tipos.Contains(System.Convert.ToInt32(ds.Tables[1].Rows[i][0])))
                        tipos.Add(System.Convert.ToInt32(ds.Tables[1].Rows[i][0]), System.Convert.ToInt32(ds.Tables[1].Rows[i][1]));
                }
                // The profile map and the company code are both stored in the session before
                // geraPedidoVenda is called.
                System.Web.HttpContext.Current.Session["v_sessao_usuario_logado_perfil_funcoes"] = tipos;
                System.Web.HttpContext.Current.Session["v_admin_empresa_codigo"] = codigoEmpresa;

                egestao.Paginas.Relatorios.relatorioPedidoVendaDetalhe objTratamentoDePedido = new egestao.Paginas.Relatorios.relatorioPedidoVendaDetalhe();

                string CaminhoArquivo = string.Empty;

                // Spaces are removed from PastaEmpresa before it is used: "Minha Empresa" becomes
                // "MinhaEmpresa". The path returned by the report is the file that gets attached.
                CaminhoArquivo = objTratamentoDePedido.geraPedidoVenda(codigopedido, codigoEmpresa, objConfigSistema.PastaEmpresa.Replace(" ", ""), "TERCEIRISTA", true);


                System.Configuration.AppSettingsReader objPath = new System.Configuration.AppSettingsReader();

                string caminho = string.Empty;

                egestao.Ipadraopagina objEmail = new egestao.Ipadraopagina();

                #region "Compor mensagem"

                caminho = "Olá ";

                // Uses the server's local hour. Hours 19 to 23 give "Boa Noite!", 14 to 18 give
                // "Boa Tarde!", and 0 to 13 give "Bom dia!". At 13:45 the greeting is still "Bom
                // dia!", because the afternoon test is Hour > 13.
                if (System.DateTime.Now.Hour > 18 && System.DateTime.Now.Hour <= 23)
                {
                    caminho += "Boa Noite!";
                }
                else if (System.DateTime.Now.Hour > 13)
                {
                    caminho += "Boa Tarde!";
                }
                else
                {
                    caminho += "Bom dia!";
                }

                caminho += " ";

                caminho += "Segue pedido de venda";

                // The MailMessage is not sent here. It only serves to build an Attachment from the
                // file path, and its first attachment is handed to EnvioEmail.
                System.Net.Mail.MailMessage Envia = new System.Net.Mail.MailMessage();

                Envia.Attachments.Add(new Attachment(CaminhoArquivo));

                #endregion

                // Sender and subject are fixed. The subject carries the order code, and the only
                // recipient is the order contact's e-mail.
                objEmail.EnvioEmail("aviso@empresa.example", "Pedido de venda: " + codigopedido.ToString(), caminho, objPessoa.email, Envia.Attachments[0]);

            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("<TOKEN_LOG_INTEGRACAO>", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Geracao de pedido de venda em PDF.", string.Empty, string.Empty, ex.Message, string.Empty);
                response.CodigoRetorno = 0;
                response.MensagemRetorno = ex.Message;
                response.ValorRetorno = string.Empty;
                return response;
            }

            // Success also sets CodigoRetorno 0, the same as the failures above, so only the
            // message tells them apart.
            response.CodigoRetorno = 0;
            response.MensagemRetorno = "e-mail enviado com sucesso.";
            response.ValorRetorno = string.Empty;
            return response;

        }

        [AuthFilter]
        [AcceptVerbs("POST"), Route("EnvioPedidoVendaPDF")]
        public ClasseRetorno EnvioPedidoVendaPDF(int codigopedido, int codigoEmpresa, string email)
        {
            // Variant of EnvioPedidoVenda. The PDF comes from the SOAP IntegracaoPDF call instead
            // of the local report, and the mail goes to both the order contact and the e-mail
            // passed in. Failure messages from the send block start with "1. - " and the success
            // message with "2. - ".
            ClasseRetorno response = new ClasseRetorno();
            
            WebApi.integracao.lormeRoIntegracaoEcommerceSoapClient objWS = new integracao.lormeRoIntegracaoEcommerceSoapClient();
            string CaminhoArquivo = string.Empty;
            
            // The checks run in the order company, order, e-mail and stop at the first one
            // missing. email is compared to string.Empty only.
            if (codigoEmpresa == int.MinValue)
            {
                response.CodigoRetorno = 0;
                response.MensagemRetorno = "Código da Empresa não informado";
                response.ValorRetorno = string.Empty;
                return response;
            }
            else if (codigopedido == int.MinValue)
            {
                response.CodigoRetorno = 0;
                response.MensagemRetorno = "Código de pedido de venda não informado";
                response.ValorRetorno = string.Empty;
                return response;
            }
            else if (email == string.Empty)
            {
                response.CodigoRetorno = 0;
                response.MensagemRetorno = "email do usuário não informado";
                response.ValorRetorno = string.Empty;
                return response;
            }

            try
            {
                egestao.Negocio.clsECommerce objEcommerce = new egestao.Negocio.clsECommerce();
                DataTable tblCliente = objEcommerce.PesquisarStringConexao(codigoEmpresa);


                if (tblCliente.Rows.Count == 0) throw new Exception("Não existe empresa para o código");
                // As in the other integration endpoints, the connection value is stored in the
                // session before the configuration and the order are loaded.
                System.Web.HttpContext.Current.Session["v_connectionstring"] = System.Convert.ToString(tblCliente.Rows[0]["ds_banco"]);
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("<TOKEN_LOG_INTEGRACAO>", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Cadastro de Pedido.", string.Empty, string.Empty, ex.Message, string.Empty);
                response.CodigoRetorno = 0;
                response.MensagemRetorno = ex.Message;
                response.ValorRetorno = string.Empty;
                return response;
            }

            egestao.Negocio.clsConfiguracaoSistema objConfigSistema = new egestao.Negocio.clsConfiguracaoSistema();

            try
            {
                objConfigSistema.Carregar();
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("<TOKEN_LOG_INTEGRACAO>", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Geracao de pedido de venda em PDF.", string.Empty, string.Empty, ex.Message, string.Empty);
                response.CodigoRetorno = 0;
                response.MensagemRetorno = ex.Message;
                response.ValorRetorno = string.Empty;
                return response;
            }

            try
            {
                egestao.Negocio.Segmento.Terceirista.clsPedidoVenda objPedidoVenda = new egestao.Negocio.Segmento.Terceirista.clsPedidoVenda();

                objPedidoVenda.Carregar(codigopedido);

                egestao.Negocio.clsPessoa objPessoa = new egestao.Negocio.clsPessoa();

                if (objPedidoVenda.CodigoPessoa == int.MinValue)
                {
                    response.CodigoRetorno = -1;
                    response.MensagemRetorno = "e-mail não encontrado para disparar o pedido de venda";

                    return response;
                }

                objPessoa.Carregar(objPedidoVenda.CodigoPessoa);

                if (objPessoa.email == string.Empty)
                {
                    response.CodigoRetorno = -1;
                    response.MensagemRetorno = "e-mail não encontrado para disparar o pedido de venda";

                    return response;

                }
                // IntegracaoPDF receives the requester's e-mail together with the order and
                // company codes and returns a file path. new Attachment(path) opens that file, so
                // the path must be readable from this server.
                CaminhoArquivo = objWS.IntegracaoPDF("<TOKEN_INTEGRACAO_PDF>", codigopedido, codigoEmpresa, email);

                string caminho = string.Empty;

                egestao.Ipadraopagina objEmail = new egestao.Ipadraopagina();

                #region "Compor mensagem"

                caminho = "Olá ";

                if (System.DateTime.Now.Hour > 18 && System.DateTime.Now.Hour <= 23)
                {
                    caminho += "Boa Noite!";
                }
                else if (System.DateTime.Now.Hour > 13)
                {
                    caminho += "Boa Tarde!";
                }
                else
                {
                    // Only the morning greeting adds three line breaks; the evening and afternoon
                    // greetings are followed directly by a space.
                    caminho = caminho + "Bom dia!" + Environment.NewLine + Environment.NewLine + Environment.NewLine;
                }

                caminho += " ";

                // Appends the order code and, when OrdemCompra is not empty, "Ordem de compra:"
                // with its value directly after the code, then three line breaks. Example: order
                // 120 with purchase order OC9 gives "Segue pedido de venda 120Ordem de
                // compra:OC9".
                caminho = caminho + "Segue pedido de venda " + objPedidoVenda.CodigoPedidoVenda.ToString() + (objPedidoVenda.OrdemCompra != string.Empty ? "Ordem de compra:" + objPedidoVenda.OrdemCompra : "") + Environment.NewLine + Environment.NewLine + Environment.NewLine;

                System.Net.Mail.MailMessage Envia = new System.Net.Mail.MailMessage();

                Envia.Attachments.Add(new Attachment(CaminhoArquivo));

                #endregion

                // The recipients go out in one string joined by ";": the order contact first, then
                // the caller's e-mail.
                objEmail.EnvioEmail("aviso@empresa.example", "Pedido de venda: " + codigopedido.ToString(), caminho, objPessoa.email + ";" + email, Envia.Attachments[0]);

            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("<TOKEN_LOG_INTEGRACAO>", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Geracao de pedido de venda em PDF.", string.Empty, string.Empty, ex.Message, string.Empty);
                response.CodigoRetorno = 0;
                response.MensagemRetorno = "1. - " + ex.Message;
                response.ValorRetorno = string.Empty;
                return response;
            }

            response.CodigoRetorno = 0;
            response.MensagemRetorno = "2. - e-mail enviado com sucesso.";
            response.ValorRetorno = string.Empty;
            return response;

        }


        [AuthFilter]
        [AcceptVerbs("POST"), Route("RetornoPedidoVendaPDF")]
        public ClasseRetorno RetornoPedidoVendaPDF(int codigopedido, int codigoEmpresa, string email)
        {
            // Returns a web path to the PDF instead of mailing it. After the same three input
            // checks as EnvioPedidoVendaPDF, it calls IntegracaoPDF and rewrites the returned file
            // path into a URL. Both overloads share this route; Web API picks between them by the
            // query parameters present, so a request carrying email reaches this one. Unlike the
            // two-argument overload, this one does not set v_connectionstring.
            ClasseRetorno response = new ClasseRetorno();

            WebApi.integracao.lormeRoIntegracaoEcommerceSoapClient objWS = new integracao.lormeRoIntegracaoEcommerceSoapClient();
            string CaminhoArquivo = string.Empty;
            string retorno = string.Empty;

            if (codigoEmpresa == int.MinValue)
            {
                response.CodigoRetorno = 0;
                response.MensagemRetorno = "Código da Empresa não informado";
                response.ValorRetorno = string.Empty;
                return response;
            }
            else if (codigopedido == int.MinValue)
            {
                response.CodigoRetorno = 0;
                response.MensagemRetorno = "Código de peido de venda não informado";
                response.ValorRetorno = string.Empty;
                return response;
            }
            else if (email == string.Empty)
            {
                response.CodigoRetorno = 0;
                response.MensagemRetorno = "email do usuário não informado";
                response.ValorRetorno = string.Empty;
                return response;
            }

            try
            {
                CaminhoArquivo = string.Empty;
                CaminhoArquivo = objWS.IntegracaoPDF("<TOKEN_INTEGRACAO_PDF>", codigopedido, codigoEmpresa, email);
                System.Configuration.AppSettingsReader objPath = new System.Configuration.AppSettingsReader();
                // ApplicationPath and the physical root prefix lormero.caminho.fisico both come
                // from appSettings.
                string pPath = objPath.GetValue("ApplicationPath", typeof(string)).ToString();
                string fisico = objPath.GetValue("lormero.caminho.fisico", typeof(string)).ToString();
                // ApplicationPath is lower-cased, "integracao" is removed from it, and
                // "dados/sistema/empresas/" is appended. The file path is lower-cased, the
                // physical prefix removed, backslashes turned into slashes and a fixed server root
                // removed. The prefix is removed before the slash conversion, so the setting must
                // use the same separators as the returned path. Example: prefix d:\pdf\ and path
                // D:\PDF\Emp1\pv.pdf leave emp1/pv.pdf after the folder.
                retorno = pPath.ToLower().Replace("integracao", "") + "dados/sistema/empresas/" + CaminhoArquivo.ToLower().Replace(fisico.ToLower(), "").Replace("\\", "/").Replace("c:/inetpub/wwwroot/e-gestao/dados/sistema", "").Replace(@"c:\inetpub\wwwroot\e-gestao\dados\sistema", "");
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("<TOKEN_LOG_INTEGRACAO>", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Geracao de pedido de venda em PDF.", string.Empty, string.Empty, ex.Message, string.Empty);
                response.CodigoRetorno = 0;
                response.MensagemRetorno = ex.Message;
                response.ValorRetorno = string.Empty;
                return response;
            }

            // Success again reports CodigoRetorno 0; the URL travels in ValorRetorno.
            response.CodigoRetorno = 0;
            response.MensagemRetorno = "PDF gerado com sucesso";
            response.ValorRetorno = retorno;

            return response;
        }


        [AuthFilter]
        [AcceptVerbs("POST"), Route("RetornoPedidoVendaPDF")]
        public ClasseRetorno RetornoPedidoVendaPDF(int codigopedido, int codigoEmpresa)
        {
            // Used when no e-mail is passed. It resolves the company database into the session,
            // requests the PDF with a fixed integration address, signs in the integration user,
            // loads the configuration and also runs the local report generator. It then builds the
            // same kind of URL as the other overload.
            ClasseRetorno response = new ClasseRetorno();

            WebApi.integracao.lormeRoIntegracaoEcommerceSoapClient objWS = new integracao.lormeRoIntegracaoEcommerceSoapClient();
            string CaminhoArquivo = string.Empty;
            string retorno = string.Empty;

            if (codigoEmpresa == int.MinValue)
            {
                response.CodigoRetorno = 0;
                response.MensagemRetorno = "Código da Empresa não informado";
                response.ValorRetorno = string.Empty;
                return response;
            }

            try
            {
                egestao.Negocio.clsECommerce objEcommerce = new egestao.Negocio.clsECommerce();
                DataTable tblCliente = objEcommerce.PesquisarStringConexao(codigoEmpresa);


                if (tblCliente.Rows.Count == 0) throw new Exception("Não existe empresa para o código");
                System.Web.HttpContext.Current.Session["v_connectionstring"] = System.Convert.ToString(tblCliente.Rows[0]["ds_banco"]);
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("<TOKEN_LOG_INTEGRACAO>", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Cadastro de Pedido.", string.Empty, string.Empty, ex.Message, string.Empty);
                response.CodigoRetorno = 0;
                response.MensagemRetorno = ex.Message;
                response.ValorRetorno = string.Empty;
                return response;
            }

            egestao.Negocio.clsConfiguracaoSistema objConfigSistema = new egestao.Negocio.clsConfiguracaoSistema();
            
            try
            {

                CaminhoArquivo = string.Empty;
                // The PDF is requested with the fixed integration address, because no caller
                // e-mail exists on this route.
                CaminhoArquivo = objWS.IntegracaoPDF("<TOKEN_INTEGRACAO_PDF>", codigopedido, codigoEmpresa, "usuario.integracao@empresa.example");

                egestao.Negocio.clsUsuario objUsuario = new egestao.Negocio.clsUsuario();
                objUsuario.Pessoa.email = "usuario.integracao@empresa.example";
                // Same integration-user login and profile map as in EnvioPedidoVenda. Duplicate
                // keys keep their first value.
                DataSet ds = objUsuario.Login();

                HybridDictionary tipos = new HybridDictionary();

                for (int i = 0; i <= ds.Tables[1].Rows.Count - 1; i++)
                {
                    if (!tipos.Contains(System.Convert.ToInt32(ds.Tables[1].Rows[i][0])))
                        tipos.Add(System.Convert.ToInt32(ds.Tables[1].Rows[i][0]), System.Convert.ToInt32(ds.Tables[1].Rows[i][1]));
                }
                System.Web.HttpContext.Current.Session["v_sessao_usuario_logado_perfil_funcoes"] = tipos;
                System.Web.HttpContext.Current.Session["v_admin_empresa_codigo"] = codigoEmpresa;

                egestao.Paginas.Relatorios.relatorioPedidoVendaDetalhe objTratamentoDePedido = new egestao.Paginas.Relatorios.relatorioPedidoVendaDetalhe();

                // The configuration is loaded only at this point, after the SOAP call and the
                // login; a failure in any of these lands in the same catch.
                objConfigSistema.Carregar();

                // geraPedidoVenda still runs and its path is stored in retorno, but the assignment
                // below replaces it. The URL returned to the caller is always built from the SOAP
                // file path.
                retorno = objTratamentoDePedido.geraPedidoVenda(codigopedido, codigoEmpresa, objConfigSistema.PastaEmpresa.Replace(" ", ""), "TERCEIRISTA", true);
                
                System.Configuration.AppSettingsReader objPath = new System.Configuration.AppSettingsReader();
                string pPath = objPath.GetValue("ApplicationPath", typeof(string)).ToString();
                string fisico = objPath.GetValue("lormero.caminho.fisico", typeof(string)).ToString();

                retorno = pPath.ToLower().Replace("integracao", "") + "dados/sistema/empresas/" + CaminhoArquivo.ToLower().Replace(fisico.ToLower(), "").Replace("\\", "/").Replace("c:/inetpub/wwwroot/e-gestao/dados/sistema", "").Replace(@"c:\inetpub\wwwroot\e-gestao\dados\sistema", "");
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("<TOKEN_LOG_INTEGRACAO>", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Geracao de pedido de venda em PDF.", string.Empty, string.Empty, ex.Message, string.Empty);
                response.CodigoRetorno = 0;
                response.MensagemRetorno = ex.Message;
                response.ValorRetorno = string.Empty;
                return response;
            }

            response.CodigoRetorno = 0;
            response.MensagemRetorno = "PDF gerado com sucesso";
            response.ValorRetorno = retorno;

            return response;
        }


        /// <summary>
        /// Metodo para cadastrar pedido 
        /// </summary>
        [AcceptVerbs("POST"), Route("Venda")]
        public ClasseRetorno CadastrarPedido(VendaModel pedido, string CNPJ, string token, int codigoEmpresa)
        {
            // Registers one order received from an external channel. The steps are: check token,
            // CNPJ and company; resolve the company database; match the token and CNPJ against the
            // configuration; validate or reuse the client; validate the products; insert a new
            // client if needed; then insert the order and its receivable. Success returns
            // CodigoRetorno 1 with the order code in ValorRetorno. The helpers called here work
            // through the controller fields, so they depend on this order of calls.
            ClasseRetorno response = new ClasseRetorno();

            // The token is checked before anything else, so a request without one never reaches
            // the database lookup.
            if (string.IsNullOrEmpty(token))
            {
                response.CodigoRetorno = 0;
                response.MensagemRetorno = "Token não informado";
                response.ValorRetorno = string.Empty;
                return response;
            }
            if (string.IsNullOrEmpty(CNPJ))
            {
                response.CodigoRetorno = 0;
                response.MensagemRetorno = "CNPJ não informado";
                response.ValorRetorno = string.Empty;
                return response;
            }
            if (codigoEmpresa == int.MinValue)
            {
                response.CodigoRetorno = 0;
                response.MensagemRetorno = "Código da Empresa não informado";
                response.ValorRetorno = string.Empty;
                return response;
            }

            //carregar codigo da empresa
            try
            {
                egestao.Negocio.clsECommerce objEcommerce = new egestao.Negocio.clsECommerce();
                DataTable tblCliente = objEcommerce.PesquisarStringConexao(codigoEmpresa);


                if (tblCliente.Rows.Count == 0) throw new Exception("Não existe empresa para o código");
                // The session connection value must be stored before
                // clsConfiguracaoSistema.Carregar runs below.
                System.Web.HttpContext.Current.Session["v_connectionstring"] = System.Convert.ToString(tblCliente.Rows[0]["ds_banco"]);
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("<TOKEN_LOG_INTEGRACAO>", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Cadastro de Pedido.", string.Empty, string.Empty, ex.Message, string.Empty);
                response.CodigoRetorno = 0;
                response.MensagemRetorno = ex.Message;
                response.ValorRetorno = string.Empty;
                return response;
            }

            //carregar token de B2B
            egestao.Negocio.clsConfiguracaoSistema objConfigSistema = new egestao.Negocio.clsConfiguracaoSistema();
            try
            {
                objConfigSistema.Carregar();

                // The token comparison ignores double quotes in the request value and is otherwise
                // exact and case-sensitive. The CNPJ comparison strips dots, hyphens and slashes
                // from both sides, and quotes from the request. Example: a configured
                // 12.345.678/0001-90 and a request value "12345678000190" in quotes both reduce to
                // 12345678000190 and match.
                if (objConfigSistema.TokenIntegracaoAPIeGestao != token.Replace("\"", "") ||
                objConfigSistema.NumeroCnpj.Replace(".", "").Replace("-", "").Replace("/", "") != CNPJ.Replace(".", "").Replace("-", "").Replace("/", "").Replace("\"", ""))
                {
                    objLog.RegistroLogServico("<TOKEN_LOG_INTEGRACAO>", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Cadastro de Pedido.", string.Empty, string.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", string.Empty);
                    response.CodigoRetorno = 0;
                    response.MensagemRetorno = "Conjunto de informações – Código da empresa / Token / CNPJ inválidos";
                    response.ValorRetorno = string.Empty;
                    return response;
                }
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("<TOKEN_LOG_INTEGRACAO>", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Cadastro de Pedido.", string.Empty, string.Empty, ex.Message, string.Empty);
                response.CodigoRetorno = 0;
                response.MensagemRetorno = ex.Message;
                response.ValorRetorno = string.Empty;
                return response;
            }

            //Validar cliente atual
            try
            {
                // codigoPedidoGerado first receives a newly inserted client's code and is later
                // reused for the order code.
                int codigoPedidoGerado = int.MinValue;
                string returnMessage = string.Empty;

                // Company code 485 skips ValidarCliente and takes DadosCliente.CodigoCliente as
                // the existing client. Every other company goes through validation and the
                // existing-client lookup.
                if (codigoEmpresa != 485)
                {
                    //validando cliente
                    returnMessage = ValidarCliente(pedido.DadosCliente);

                    if (returnMessage != string.Empty)
                    {
                        objLog.RegistroLogServico("<TOKEN_LOG_INTEGRACAO>", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Cadastro de Pedido - validando cliente.", string.Empty, string.Empty, returnMessage, string.Empty);
                        response.CodigoRetorno = 0;
                        response.MensagemRetorno = returnMessage;
                        response.ValorRetorno = string.Empty;
                        response.ValorRetornoComplementar = string.Empty;
                        return response;
                    }
                }
                else
                {
                    // Setting codigoClientExistente makes the branch below treat the client as
                    // existing. The client name then comes from NomeExistente, which only
                    // ValidarCliente fills.
                    codigoClientExistente = pedido.DadosCliente.CodigoCliente;
                }


                //validando pedido
                returnMessage = ValidaPedido(pedido);

                // Order validation runs after client validation, so a request with both a bad
                // client and a bad product reports only the client error.
                if (returnMessage != string.Empty)
                {
                    objLog.RegistroLogServico("<TOKEN_LOG_INTEGRACAO>", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Cadastro de Pedido.", string.Empty, string.Empty, returnMessage, string.Empty);
                    response.CodigoRetorno = 0;
                    response.MensagemRetorno = returnMessage;
                    response.ValorRetorno = string.Empty;
                    response.ValorRetornoComplementar = string.Empty;
                    return response;
                }


                egestao.Negocio.clsCliente objCliente = new egestao.Negocio.clsCliente();

                // int.MinValue still means no client was matched, so a new one is built from the
                // request and inserted with user 1. Its code is written back into DadosCliente,
                // where DescarregarParametros and DescarregarContaReceber read it.
                if (codigoClientExistente == int.MinValue)
                {
                    DescarregarCliente(objCliente, pedido.DadosCliente);

                    try
                    {
                        objCliente.CodigoUsuario = 1;
                        codigoPedidoGerado = objCliente.Inserir();
                        pedido.DadosCliente.CodigoCliente = codigoPedidoGerado;
                    }
                    catch (Exception ex)
                    {
                        // This failure is logged with level 0 and an empty message, and answered
                        // with CodigoRetorno 1 and ValorRetorno "-1". A caller has to inspect
                        // ValorRetorno, not only the code.
                        objLog.RegistroLogServico("<TOKEN_LOG_INTEGRACAO>", codigoEmpresa, "INTEGRACAO", 0, DateTime.Now, "Cadastro de Cliente.", string.Empty, string.Empty, string.Empty, string.Empty);
                        response.CodigoRetorno = 1;
                        response.MensagemRetorno = "Falha cadastrando cliente: " + ex.Message.ToString();
                        response.ValorRetorno = "-1";
                        return response;
                    }
                }
                else
                {
                    // For a matched client, the request's own name is replaced by the stored
                    // fantasy name found during validation.
                    pedido.DadosCliente.CodigoCliente = codigoClientExistente;
                    pedido.DadosCliente.Nome = NomeExistente;
                }


                //preencher os parametroas
                DescarregarParametros(pedido);
                
                codigoPedidoGerado = 0;
                // Inserir(1) stores the order filled by DescarregarParametros and returns its
                // code. The code is copied into pedido.CodigoPedido because
                // DescarregarContaReceber uses it for PedidoVenda and the default document number.
                codigoPedidoGerado = objPedido.Inserir(1);

                pedido.CodigoPedido = codigoPedidoGerado;

                //inserir contas a receber
                DescarregarContaReceber(pedido);

                // The receivable is inserted only after the order exists. If this call throws, the
                // outer catch reports a failure even though the order insert above has already
                // run.
                objContaReceber.Inserir(1);

                objLog.RegistroLogServico("<TOKEN_LOG_INTEGRACAO>", codigoEmpresa, "INTEGRACAO", 0, DateTime.Now, "Cadastro de Pedido.", string.Empty, string.Empty, string.Empty, codigoPedidoGerado.ToString());
                // Success is the only path here that returns CodigoRetorno 1 together with the new
                // order code in ValorRetorno.
                response.CodigoRetorno = 1;
                response.MensagemRetorno = "Pedido cadastrado com sucesso! Código: " + codigoPedidoGerado.ToString();
                response.ValorRetorno = codigoPedidoGerado.ToString();

                return response;

            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("<TOKEN_LOG_INTEGRACAO>", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Cadastro de Pedido.", string.Empty, string.Empty, ex.Message, string.Empty);
                response.CodigoRetorno = 0;
                response.MensagemRetorno = ex.Message;
                response.ValorRetorno = string.Empty;
                return response;
            }
        }


        /// <summary>
        /// Metodo para cadastrar pedido lote de pedido
        /// </summary>
        [AcceptVerbs("POST"), Route("Venda/Lote")]
        public List<ClasseRetorno> CadastrarPedidoEmLote(List<VendaModel> Pedidos, string CNPJ, string token, int codigoEmpresa)
        {
            ClasseRetorno response = new ClasseRetorno();
            List<ClasseRetorno> lstResponse = new List<ClasseRetorno>();

            // Each order reuses this controller's fields, which CadastrarPedido and its helpers
            // fill and append to. Resetting objPedido, objContaReceber, codigoClientExistente and
            // NomeExistente before every call keeps one order's products, installments or matched
            // client out of the next. Each order is authenticated again with the same token and
            // CNPJ, and the responses are returned in input order.
            foreach (VendaModel pedido in Pedidos)
            {
                response = new ClasseRetorno();
                objPedido = new egestao.Negocio.Segmento.Terceirista.clsPedidoVenda();
                objContaReceber = new clsContaReceber();
                codigoClientExistente = int.MinValue;
                NomeExistente = string.Empty;
                // A failure in one order only shapes its own response; the loop carries on with
                // the next order.
                response = CadastrarPedido(pedido, CNPJ, token, codigoEmpresa);
                lstResponse.Add(response);
            }

            return lstResponse;
        }

        
        /// <summary>
        /// Metodo para consultar pedido
        /// </summary>
        [AcceptVerbs("GET"), Route("Venda/{codigo}")]
        public VendaModel ConsultarPedido(int codigoPedido, string CNPJ, string token, int codigoEmpresa)
        {            
            // Checks the token, CNPJ and company, resolves the database and matches the token and
            // CNPJ in the same way as CadastrarPedido, then loads the order by code. Failures come
            // back as CodigoRetorno 0 with MensagemRetorno set on a VendaModel.
            VendaModel response = new VendaModel();

            if (string.IsNullOrEmpty(token))
            {
                response.CodigoRetorno = 0;
                response.MensagemRetorno = "Token não informado";
                return response;
            }
            if (string.IsNullOrEmpty(CNPJ))
            {
                response.CodigoRetorno = 0;
                response.MensagemRetorno = "CNPJ não informado";
                return response;
            }
            if (codigoEmpresa == int.MinValue)
            {
                response.CodigoRetorno = 0;
                response.MensagemRetorno = "Código da Empresa não informado";
                return response;
            }

            //carregar codigo da empresa
            try
            {
                egestao.Negocio.clsECommerce objEcommerce = new egestao.Negocio.clsECommerce();
                DataTable tblCliente = objEcommerce.PesquisarStringConexao(codigoEmpresa);


                if (tblCliente.Rows.Count == 0) throw new Exception("Não existe empresa para o código");
                // Same session connection setup as the other integration endpoints; the
                // configuration check below depends on it having run.
                System.Web.HttpContext.Current.Session["v_connectionstring"] = System.Convert.ToString(tblCliente.Rows[0]["ds_banco"]);
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("<TOKEN_LOG_INTEGRACAO>", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Consulta de Pedido por Código.", string.Empty, string.Empty, ex.Message, string.Empty);
                response.CodigoRetorno = 0;
                response.MensagemRetorno = ex.Message;
                return response;
            }
            
            //carregar token de B2B
            egestao.Negocio.clsConfiguracaoSistema objConfigSistema = new egestao.Negocio.clsConfiguracaoSistema();
            try
            {
                objConfigSistema.Carregar();

                if (objConfigSistema.TokenIntegracaoAPIeGestao != token.Replace("\"", "") ||
                objConfigSistema.NumeroCnpj.Replace(".", "").Replace("-", "").Replace("/", "") != CNPJ.Replace(".", "").Replace("-", "").Replace("/", "").Replace("\"", ""))
                {
                    objLog.RegistroLogServico("<TOKEN_LOG_INTEGRACAO>", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Cadastro de Pedido.", string.Empty, string.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", string.Empty);
                    response.CodigoRetorno = 0;
                    response.MensagemRetorno = "Conjunto de informações – Código da empresa / Token / CNPJ inválidos";
                    return response;
                }
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("<TOKEN_LOG_INTEGRACAO>", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Consulta de Pedido por Código.", string.Empty, string.Empty, ex.Message, string.Empty);
                response.CodigoRetorno = 0;
                response.MensagemRetorno = ex.Message;
                return response;
            }


            try
            {
                //carrega o pedido com o código informado               
                egestao.Negocio.Segmento.Terceirista.clsPedidoVenda objPedidoVenda = new egestao.Negocio.Segmento.Terceirista.clsPedidoVenda();

                // Loading the order happens inside the try, so a load failure is logged with level
                // 2 and returned as the message.
                objPedidoVenda.Carregar(codigoPedido);

                // A successful query is logged with level 0 and the order code in the last log
                // field.
                objLog.RegistroLogServico("<TOKEN_LOG_INTEGRACAO>", codigoEmpresa, "INTEGRACAO", 0, DateTime.Now, "Consulta de Pedido por Código.", string.Empty, string.Empty, string.Empty, codigoPedido.ToString());

                return response;

            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("<TOKEN_LOG_INTEGRACAO>", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Consulta de Pedido por Código.", string.Empty, string.Empty, ex.Message, string.Empty);
                response.CodigoRetorno = 0;
                response.MensagemRetorno = ex.Message;
                return response;
            }
        }


        /// <summary>
        /// Metodo para enviar xml de faturamento para o mercado livre
        /// </summary>
        /// <param name="tokenMLB">Obtido pela API do MLB</param>
        /// <param name="codigoNotaFiscal">Código da venda</param>
        /// <param name="ShippmentID">Código de envio, identificador que serve para localizar o NfeProc no MLB.</param>
        /// <param name="CNPJ">CNPJ da programadora</param>
        /// <param name="token">TokenIntegracaoAPIlormeRo</param>
        /// <param name="codigoEmpresa">Código da empresa, identificador para localizar o banco programatico.</param>
        /// <returns>Retorno prencido pela API</returns>
        [AcceptVerbs("GET")]
        public ClasseRetorno EnviaNfeMLB(string tokenMLB, string codigoNotaFiscal, string ShippmentID, string CNPJ, string token, int codigoEmpresa)
        {
            // Sends an authorized NF-e to Mercado Livre for one shipment. It validates six inputs,
            // resolves the company database and checks the token and CNPJ through
            // Methods.ValidaTokenCNPJ. It then loads the stored invoice XML and its authorization
            // response, wraps them in an nfeProc document and POSTs it to the configured base URL
            // under shipments/{ShippmentID}/invoice_data. CodigoRetorno is 1 only when the HTTP
            // call succeeds; ValorRetorno carries the remote response body either way.
            ClasseRetorno response = new ClasseRetorno();
            response.ValorRetornoComplementar = string.Empty;

            egestao.Negocio.clsNotaFiscalEletronica objNfeSaida = new egestao.Negocio.clsNotaFiscalEletronica();

            string retornoPush = string.Empty;
            bool pushExecutado = false;

            // The inputs are checked in order: API token, CNPJ, company, Mercado Livre token,
            // invoice code, shipment id. The first one missing ends the call.
            if (string.IsNullOrEmpty(token))
            {
                response.CodigoRetorno = 0;
                response.MensagemRetorno = "Token da Api não informado";
                response.ValorRetorno = string.Empty;
                response.ValorRetornoComplementar = string.Empty;
                return response;
            }
            if (string.IsNullOrEmpty(CNPJ))
            {
                response.CodigoRetorno = 0;
                response.MensagemRetorno = "CNPJ não informado";
                response.ValorRetorno = string.Empty;
                response.ValorRetornoComplementar = string.Empty;
                return response;
            }
            if (codigoEmpresa == int.MinValue)
            {
                response.CodigoRetorno = 0;
                response.MensagemRetorno = "Código da Empresa não informado";
                response.ValorRetorno = string.Empty;
                response.ValorRetornoComplementar = string.Empty;
                return response;
            }
            if (string.IsNullOrEmpty(tokenMLB))
            {
                response.CodigoRetorno = 0;
                response.MensagemRetorno = "Token do MLB não informado";
                response.ValorRetorno = string.Empty;
                response.ValorRetornoComplementar = string.Empty;
                return response;
            }
            if (string.IsNullOrEmpty(codigoNotaFiscal))
            {
                response.CodigoRetorno = 0;
                response.MensagemRetorno = "codigoNotaFiscal não informado";
                response.ValorRetorno = string.Empty;
                response.ValorRetornoComplementar = string.Empty;
                return response;
            }
            if (string.IsNullOrEmpty(ShippmentID))
            {
                response.CodigoRetorno = 0;
                response.MensagemRetorno = "ShippmentID não informado";
                response.ValorRetorno = string.Empty;
                response.ValorRetornoComplementar = string.Empty;
                return response;
            }

            // Quotes are removed from the CNPJ before it is validated.
            CNPJ = CNPJ.Replace("\"", "");

            //carregar codigo da empresa
            try
            {
                egestao.Negocio.clsECommerce objEcommerce = new egestao.Negocio.clsECommerce();
                DataTable tblCliente = objEcommerce.PesquisarStringConexao(codigoEmpresa);


                if (tblCliente.Rows.Count == 0) throw new Exception("Não existe empresa para o código");
                System.Web.HttpContext.Current.Session["v_connectionstring"] = System.Convert.ToString(tblCliente.Rows[0]["ds_banco"]);

                //carregar token de B2B
                egestao.Negocio.clsConfiguracaoSistema objConfigSistema = new egestao.Negocio.clsConfiguracaoSistema();
                objConfigSistema.Carregar();
                // Throwing on a mismatch sends it into the same catch and log entry as a failed
                // company lookup.
                if (!Methods.ValidaTokenCNPJ(token, CNPJ, objConfigSistema)) throw new Exception("Conjunto de informações – Código da empresa / Token / CNPJ inválidos");
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("<TOKEN_LOG_INTEGRACAO>", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Cadastro de Pedido.", string.Empty, string.Empty, ex.Message, string.Empty);
                response.CodigoRetorno = 0;
                response.MensagemRetorno = ex.Message;
                response.ValorRetorno = string.Empty;
                return response;
            }

            //iniciar chamada push diretamente na API do MLB
            try
            {
                // codigoNotaFiscal arrives as text. A non-numeric value makes Convert.ToInt32
                // throw, and the catch below returns that message.
                objNfeSaida.Carregar(codigoEmpresa, Convert.ToInt32(codigoNotaFiscal));

                XmlDocument docXml = new XmlDocument();
                XPathNodeIterator nodesInfDocFiscal;
                XPathNavigator nvgNodeInfDocFiscal;
                XmlNamespaceManager nmsp;
                String versaoNFe = "";

                docXml.LoadXml(objNfeSaida.Xml);

                nvgNodeInfDocFiscal = docXml.CreateNavigator();
                nmsp = new XmlNamespaceManager(nvgNodeInfDocFiscal.NameTable);
                // The NF-e namespace must be bound to a prefix for XPath. Without it, //NFe/infNFe
                // would not match the namespaced elements.
                nmsp.AddNamespace("nfe", "http://www.portalfiscal.inf.br/nfe");

                nodesInfDocFiscal = nvgNodeInfDocFiscal.Select("//nfe:NFe/nfe:infNFe", nmsp);
                nodesInfDocFiscal.MoveNext();

                // Only the first infNFe match is read, and its versao attribute is reused on both
                // wrapper elements. The document assembled next is the stored XML, minus its
                // declaration, inside nfeProc, followed by protNFe wrapping XmlResposta. The
                // declaration is removed only when it matches that exact text.
                versaoNFe = nodesInfDocFiscal.Current.GetAttribute("versao", "");

                //monta xml para envio
                retornoPush = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>" +
                              "<nfeProc versao=\"" + versaoNFe + "\" xmlns=\"http://www.portalfiscal.inf.br/nfe\" >"+
                                   objNfeSaida.Xml.Replace("<?xml version=\"1.0\" encoding=\"utf-8\"?>","") + 
                                    "<protNFe versao=\"" + versaoNFe + "\" xmlns=\"http://www.portalfiscal.inf.br/nfe\" >" +
                                       objNfeSaida.XmlResposta +
                                    "</protNFe>" +
                              "</nfeProc>";

                // The endpoint is the configured Mercado Livre base URL, then
                // shipments/{ShippmentID}/invoice_data/ with siteId=MLB in the query.
                var client = new RestClient(System.Configuration.ConfigurationManager.AppSettings["egestao.mercadolivre.url"] + "shipments/" + ShippmentID + "/invoice_data/?siteId=MLB");
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                // The Mercado Livre token goes in as a Bearer credential.
                request.AddHeader("Authorization", "Bearer " + tokenMLB);
                request.AddHeader("ContentType", "application/xml");
                request.AddHeader("Content-Type", "application/xml");
                var body = retornoPush;
                // The assembled XML is sent as the raw request body, with content type
                // application/xml.
                request.AddParameter("application/xml", body, ParameterType.RequestBody);
                IRestResponse responsePUSH = client.Execute(request);

                retornoPush = responsePUSH.Content;
                // IsSuccessful is true only for a completed request with a 2xx status. A 4xx or
                // 5xx reply therefore leads to CodigoRetorno 0 while its body is still returned.
                pushExecutado = responsePUSH.IsSuccessful;
            }
            catch (Exception ex)
            {
                // Failures in the push block return their message without writing a log entry.
                response.CodigoRetorno = 0;
                response.MensagemRetorno = ex.Message;
                response.ValorRetorno = string.Empty;
                response.ValorRetornoComplementar = string.Empty;
                return response;
            }

            if (!pushExecutado)
            {
                //nao deu certo
                response.CodigoRetorno = 0;
                response.MensagemRetorno = "Requisição executada incorretamente";
                response.ValorRetorno = retornoPush;
                return response;
            }
            else
            {
                //ok
                response.CodigoRetorno = 1;
                response.MensagemRetorno = "Requisição executada com sucesso";
                response.ValorRetorno = retornoPush;
                return response;
            }
        }


        /// <summary>
        /// Copies request data into the shared objPedido before it is inserted. It applies defaults
        /// wherever the request carries int.MinValue and looks up the client's first address, first
        /// contact and that contact's first phone. It also builds one product line per item and,
        /// when no form of payment was given, takes the document type from the payments. Each
        /// failed lookup throws with the client's CPF, and CadastrarPedido's outer catch returns
        /// that as the message.
        /// </summary>
        private void DescarregarParametros(VendaModel pedido)
        {
            objPedido.CodigoCondicaoFaturamento = pedido.CodigoCondicacaoFaturamento == int.MinValue ? 15 : pedido.CodigoCondicacaoFaturamento; // Padrão "a vista"
            objPedido.CodigoUsuario = pedido.CodigoUsuario == int.MinValue ? 1 : pedido.CodigoUsuario; // Máster do sistema
            objPedido.DolarFaturamento = clsPedidoVenda.eDolar.naoConvertido;
            objPedido.CodigoCentroCustoPdv = pedido.CentroCusto == int.MinValue ? 41 : pedido.CentroCusto; // Ecommerce
            objPedido.CodigoTipoDocumento = pedido.CodigoFormaPagamento;
            objPedido.Ecommerce =  0;
            objPedido.LiberadoFinanceiro = false;
            objPedido.LiberadoComercial = false;
            objPedido.Liberado = false;
            // The client code must already be set, either from a new insert or from the
            // existing-client lookup in CadastrarPedido.
            objPedido.CodigoCliente = pedido.DadosCliente.CodigoCliente;
            objPedido.RazaoSocialCliente = pedido.DadosCliente.Nome;
            objPedido.NomeFantasiaCliente = pedido.DadosCliente.Nome;
            objPedido.CodigoExecutivoConta = pedido.CodigoExecutivoConta == int.MinValue ? 15 : pedido.CodigoExecutivoConta; // Vendas-Ecommerce
            // The order starts inactive and unreleased on the financial, commercial and general
            // flags.
            objPedido.StatusPedidoVenda = clsPedidoVenda.eStatusPedidoVenda.inativo;
            
            // DataEntrega may arrive as DateTime.MinValue; in that case the payment loop below
            // fills it.
            objPedido.DataEntrega = pedido.DataPrevistaEntrega;
            objPedido.Feira = pedido.Feira;


            //Carregar endereço do cliente            
            egestao.Negocio.clsEndereco objCliente = new egestao.Negocio.clsEndereco();
            DataTable tblEnderecoDoCliente = objCliente.Pesquisar(objPedido.CodigoCliente);

            // Only the first address row is used when a client has several.
            if(tblEnderecoDoCliente.Rows.Count > 0)
                objPedido.CodigoEnderecoCliente = System.Convert.ToInt32(tblEnderecoDoCliente.Rows[0]["cd_endereco"]);
            else
                throw new Exception("Endereço do cliente não encontrado, por favor, verifique o cadastro, CPF: " + pedido.DadosCliente.Cpf); 

            //Carregar contato e telefone do cliente
            egestao.Negocio.clsPessoa objPessoa = new egestao.Negocio.clsPessoa();
            // int.MinValue leaves the other filters open, so the search is by client only; the
            // first contact row is used.
            DataTable tblContatoDoCliente = objPessoa.PesquisarPorCargo(int.MinValue, objPedido.CodigoCliente, int.MinValue);

            if(tblContatoDoCliente.Rows.Count > 0)
                objPedido.CodigoPessoa = System.Convert.ToInt32(tblContatoDoCliente.Rows[0]["cd_pessoa"]);
            else
                throw new Exception("Pessoa/contato do cliente não encontrado, por favor, verifique o cadastro, CPF: " + pedido.DadosCliente.Cpf);

            egestao.Negocio.clsTelefone objTelefone = new egestao.Negocio.clsTelefone();
            // The phone lookup uses cd_pessoa from that same first contact row.
            DataTable tblTelefoneDoCliente = objTelefone.Pesquisar(System.Convert.ToInt32(tblContatoDoCliente.Rows[0]["cd_pessoa"]));

            if(tblTelefoneDoCliente.Rows.Count > 0)
                objPedido.CodigoTelefone = System.Convert.ToInt32(tblTelefoneDoCliente.Rows[0]["cd_telefone"]);
            else
                throw new Exception("Telefone da pessoa/contato do cliente não encontrado, por favor, verifique o cadastro, CPF: " + pedido.DadosCliente.Cpf);

            //Inserir os produtos no pedido para gerar o total
            objPedido.PedidoVendaProduto = new ArrayList();

            // Each call creates a new product list, so calling this twice on the same objPedido
            // replaces the products instead of adding to them.
            foreach (WebApi.Models.ProdutosModel li in pedido.DadosProduto)
            {
                egestao.Negocio.Segmento.Terceirista.clsPedidoVendaProduto po = new egestao.Negocio.Segmento.Terceirista.clsPedidoVendaProduto();
                po.CodigoPedidoVenda = objPedido.CodigoPedidoVenda;

                egestao.Negocio.Segmento.Terceirista.clsProduto prod = new egestao.Negocio.Segmento.Terceirista.clsProduto();
                // Looks the product up by its code as text and uses the first row's cd_produto for
                // both the product and the kit code. ValidaPedido checked existence beforehand
                // with a different Pesquisar overload, and an empty result here would throw at
                // Rows[0].
                DataTable tblProdutos = prod.Pesquisar(li.CodigoProduto.ToString(), null, null, decimal.MinValue, int.MinValue, int.MinValue, int.MinValue, int.MinValue, true, 0, false, 10, 1, string.Empty, int.MinValue, string.Empty, false).Tables[0];

                po.Produto.CodigoProduto = System.Convert.ToInt32(tblProdutos.Rows[0]["cd_produto"]);
                po.CodigoProdutoKit = System.Convert.ToInt32(tblProdutos.Rows[0]["cd_produto"]);
                po.Brinde = li.ProdutoBonificado;
                po.Produto.NumeroCodigoProduto = li.CodigoProduto.ToString();
                po.Produto.NomeProduto = li.DescricaoProduto;
                po.Quantidade = li.Quantidade;
                po.ValorAdicional = (-Math.Abs(li.DescontoProduto)); // Devido mostrar como valor adicional na tela e trabalhamos com desconto, necessario fazer abs e transformar em negativo para que não seja gerado outro desconto em cima do valor tabela.
                po.ValorUnitario = li.PrecoUnitario;
                // ValorProduto is price times quantity before any discount: 12.50 × 3 = 37.50. The
                // discount stays in ValorAdicional as a negative number, so a discount sent as 5
                // or as -5 both become -5.
                po.ValorProduto = (li.PrecoUnitario * li.Quantidade);
                po.Brinde = li.ProdutoBonificado;
                objPedido.PedidoVendaProduto.Add(po);
            }

            //Setar a forma de pagamento no pedido
            if (pedido.CodigoFormaPagamento == int.MinValue)
            {
                // With no explicit form of payment, each payment overwrites ValorTotal and
                // CodigoTipoDocumento, so the last payment wins. Example: payments of 100 by
                // boleto then 50 by credit card leave ValorTotal 50 and code 11. DataEntrega is
                // filled only while it is still MinValue, so it takes the first payment's due
                // date.
                foreach (WebApi.Models.PagamentoModel li in pedido.DadosPagamento)
                {
                    objPedido.ValorTotal = li.ValorTotal; // Irá ratear o valor dos itens
                    
                    if(objPedido.DataEntrega == DateTime.MinValue)
                        objPedido.DataEntrega = li.DataVencimento;

                    // A payment type outside these cases leaves the previous code in place. This
                    // mapping repeats in DescarregarContaReceber, and the two should stay alike.
                    switch (li.TipoDeDocumento)
                    {
                        case PagamentoModel.TipoDocumento.CartaoCredito:     // Gateway ou Outro
                            objPedido.CodigoTipoDocumento = 11; 
                            break;
                        case PagamentoModel.TipoDocumento.CartaoDebito:      // Gateway ou Outro
                            objPedido.CodigoTipoDocumento = 10;
                            break;
                        case PagamentoModel.TipoDocumento.Transferencia:
                            objPedido.CodigoTipoDocumento = 3;
                            break;
                        case PagamentoModel.TipoDocumento.Cheque:
                            objPedido.CodigoTipoDocumento = 7;
                            break;
                        case PagamentoModel.TipoDocumento.Dinheiro:
                            objPedido.CodigoTipoDocumento = 14;
                            break;
                        case PagamentoModel.TipoDocumento.Boleto:
                            objPedido.CodigoTipoDocumento = 6;
                            break;
                        case PagamentoModel.TipoDocumento.PagSeguro:
                            objPedido.CodigoTipoDocumento = 15;
                            break;
                        case PagamentoModel.TipoDocumento.PayPal:
                            objPedido.CodigoTipoDocumento = 17;
                            break;
                        // OutroGateway maps to the same code as PagSeguro.
                        case PagamentoModel.TipoDocumento.OutroGateway:
                            objPedido.CodigoTipoDocumento = 15;
                            break;
                    }
                }
            }
            else
                objPedido.CodigoTipoDocumento = pedido.CodigoFormaPagamento;
            
        }


        /// <summary>
        /// Returns the first problem found as a message, or an empty string when every product
        /// exists and has a positive price and quantity. Products are checked in order, and the
        /// loop stops at the first failure.
        /// </summary>
        private string ValidaPedido(VendaModel pedidoParam)
        {
            DataSet ds = new DataSet();

            
            egestao.Negocio.Segmento.Terceirista.clsProduto objProd = new egestao.Negocio.Segmento.Terceirista.clsProduto();

            string resultado = string.Empty;
            bool flag = false;
            foreach (WebApi.Models.ProdutosModel li in pedidoParam.DadosProduto)
            {
                // Existence check only. The same code lookup is repeated in DescarregarParametros
                // to read cd_produto.
                ds = objProd.Pesquisar(li.CodigoProduto.ToString(), string.Empty, string.Empty, decimal.MinValue, int.MinValue, int.MinValue, int.MinValue, int.MinValue, true, 0, false, 10, 1, string.Empty, int.MinValue, int.MinValue);

                // An empty DataSet and an empty first table both count as "not found".
                if (ds.Tables.Count == 0)
                {
                    resultado = "Produto informado não encontrado, codigo: " + li.CodigoProduto;
                    return resultado;
                }
                else
                {
                    if (ds.Tables[0].Rows.Count == 0)
                    {
                        resultado = "Produto informado não encontrado, codigo: " + li.CodigoProduto;
                        return resultado;
                    }
                }

                // The flag is set only after a product is found. An empty product list never sets
                // it, which triggers the "no product" message below.
                flag = true;

                // Zero and negative prices are both rejected; the same holds for quantity below.
                if (li.PrecoUnitario <= 0)
                {
                    resultado = "Valor deve ser maior que zero, codigo: " + li.CodigoProduto;
                    return resultado;
                }
                if (li.Quantidade <= 0)
                {
                    resultado = "Quantidade do produto deve ser maior que zero (0), produto: " + li.CodigoProduto;
                    return resultado;
                }

            }

            if (!flag)
            {
                resultado = "Não encontrado nenhum produto no pedido. Favor informar ao menos 1 produto";
                return resultado;
            }

            return "";
        }


        /// <summary>
        /// Fills the single shared objContaReceber from the payments. The header fields are
        /// overwritten on every pass, so the last payment's values remain, while each payment
        /// appends one installment to ContaReceberVencimento. Two payments therefore give one
        /// receivable with two installments, both numbered "1/1", and a header ValorTotal equal to
        /// the second payment.
        /// </summary>
        private void DescarregarContaReceber(VendaModel pedido)
        {
            foreach (WebApi.Models.PagamentoModel li in pedido.DadosPagamento)
            {
                objContaReceber.CodigoAutorizacao = li.CodigoAutorizacao;
                objContaReceber.TID = li.CodigoTid;
                objContaReceber.NSU = li.Nsu;
                objContaReceber.ValorTotal = li.ValorTotal;
                // The client code comes from DadosCliente, which CadastrarPedido filled with the
                // new or matched client.
                objContaReceber.CodigoCliente = pedido.DadosCliente.CodigoCliente;
                objContaReceber.CodigoContaContabil = pedido.ContaContabil == int.MinValue ? 9243 : pedido.ContaContabil; // Receita não operacional
                objContaReceber.CentroCusto = pedido.CentroCusto == int.MinValue ? 3 : pedido.CentroCusto; // Escritorio                
                // ?? replaces only null. An empty CodigoPedidoEcommerce is kept as it is;
                // otherwise order 5120 gives "PV5120".
                objContaReceber.NumeroDocumento = pedido.CodigoPedidoEcommerce ?? "PV" + pedido.CodigoPedido.ToString();
                // Both dates fall back to the payment's due date when the request sends
                // DateTime.MinValue.
                objContaReceber.DataEmissao = pedido.DataEmissao == DateTime.MinValue ? li.DataVencimento : pedido.DataEmissao;
                objContaReceber.DataDespesa = pedido.DataCompetencia == DateTime.MinValue ? li.DataVencimento : pedido.DataCompetencia;
                objContaReceber.Observacao = "Título incluído pela API de integração";
                // Links the receivable to the order code returned by the order insert.
                objContaReceber.PedidoVenda = pedido.CodigoPedido;
                
                // Same payment-type mapping as in DescarregarParametros, applied here to the
                // receivable's document type.
                switch (li.TipoDeDocumento)
                {
                    case PagamentoModel.TipoDocumento.CartaoCredito:     // Gateway ou Outro
                        objContaReceber.CodigoTipoDocumento = 11;
                        break;
                    case PagamentoModel.TipoDocumento.CartaoDebito:      // Gateway ou Outro
                        objContaReceber.CodigoTipoDocumento = 10;
                        break;
                    case PagamentoModel.TipoDocumento.Transferencia:
                        objContaReceber.CodigoTipoDocumento = 3;
                        break;
                    case PagamentoModel.TipoDocumento.Cheque:
                        objContaReceber.CodigoTipoDocumento = 7;
                        break;
                    case PagamentoModel.TipoDocumento.Dinheiro:
                        objContaReceber.CodigoTipoDocumento = 14;
                        break;
                    case PagamentoModel.TipoDocumento.Boleto:
                        objContaReceber.CodigoTipoDocumento = 6;
                        break;
                    case PagamentoModel.TipoDocumento.PagSeguro:
                        objContaReceber.CodigoTipoDocumento = 15;
                        break;
                    case PagamentoModel.TipoDocumento.PayPal:
                        objContaReceber.CodigoTipoDocumento = 17;
                        break;
                    case PagamentoModel.TipoDocumento.OutroGateway:
                        objContaReceber.CodigoTipoDocumento = 15;
                        break;
                }

                egestao.Negocio.clsContaReceberVencimento objVencimentos = new egestao.Negocio.clsContaReceberVencimento();

                objVencimentos.DataParcela = li.DataVencimento;
                // Every installment is numbered "1/1", whatever the number of payments, and
                // carries that payment's full value.
                objVencimentos.NumeroParcela = "1/1";
                objVencimentos.ValorParcela = li.ValorTotal;
                objVencimentos.Recebido = false;
                objVencimentos.DocumentoRecebido = false;
                objVencimentos.SequencialBaixaTitulo = 1;

                // The configuration is loaded again for every payment, only to read the company's
                // default bank.
                egestao.Negocio.clsConfiguracaoSistema cfg = new egestao.Negocio.clsConfiguracaoSistema();
                cfg.Carregar();

                int codigoBancoPadraoEmpresa = int.MinValue;

                codigoBancoPadraoEmpresa = cfg.Banco;

                objVencimentos.CodigoBanco = pedido.CodigoBanco == int.MinValue ? codigoBancoPadraoEmpresa : pedido.CodigoBanco; // Valores entre parenteses ( caso o valor definido no campo codigo de banco pedido.CodigoBanco  seja igual ao int.MinValue ( simbolo do betweem)  o objVencimentos.CodigoBanco recebera codigoBancoPadraoEmpresa como valor padrão, CASO PEDIDO CODIGO FOR DIFERENTE O VALOR SER ASSINADO ERA PEDIDO.CODIGOBANCO.
                objVencimentos.CodigoTipoDocumento = pedido.CodigoFormaPagamento == int.MinValue ? 15 : pedido.CodigoFormaPagamento; // 15 = PagSeguro, padrão de e-commerce. Meio de pagamento, não confundir com CodigoBancoPedido.
                                                                                                                                       // O Tipo Documento é um parâmetro da conta a receber que componho através do pagamento informado em tela, objVencimentos.CodigoTipoDocumento.

                objContaReceber.ContaReceberVencimento.Add(objVencimentos);
            }
        }


        /// <summary>
        /// Builds a new client from the request with fixed fiscal and commercial defaults and a
        /// hand-made account-executive table. The main address carries every contact with one phone
        /// each; a second address is added when a delivery number is given. It only fills
        /// objCliente; CadastrarPedido performs the insert.
        /// </summary>
        private void DescarregarCliente(egestao.Negocio.clsCliente objCliente, ClienteModel cliente)
        {
            //realizar carga do executivo de conta
            //Carregar dataTable manualmente.

            DataTable tbExecutivoConta = new DataTable();
            {
                // The executive table is built by hand with three columns and a single fixed row
                // whose commission is 0.
                tbExecutivoConta.Columns.Add("cd_executivo_conta", typeof(int));
                tbExecutivoConta.Columns.Add("ds_nome_executivo_conta", typeof(string));
                tbExecutivoConta.Columns.Add("nr_perc_comissao", typeof(decimal));
            }

            DataRow dr = tbExecutivoConta.NewRow();
            {
                dr["cd_executivo_conta"] = 19;
                dr["ds_nome_executivo_conta"] = "Maria Exemplo";
                dr["nr_perc_comissao"] = 0;
            }

            tbExecutivoConta.Rows.Add(dr);

            objCliente.ExecutivosConta = tbExecutivoConta;

            //fim carga executivo de conta

            objCliente.CodigoUsuario = 1;
            objCliente.IndTipo = 0; //Tipo: Cliente é igual a 0.
            objCliente.NomeFantasia = cliente.Nome;
            objCliente.RazaoSocial = cliente.Nome;
            objCliente.InscricaoEstadual = "ISENTO";
            objCliente.InscricaoMunicipal = "ISENTO";
            // Only dots and hyphens are removed here. When ValidarCliente ran, it has already
            // reduced these values to digits.
            if (!string.IsNullOrEmpty(cliente.Cpf))
                objCliente.CPF = cliente.Cpf.Replace(".", "").Replace("-", "");
            if (!string.IsNullOrEmpty(cliente.CNPJ))
                objCliente.CNPJ = cliente.CNPJ.Replace(".", "").Replace("-", "");
            objCliente.CondicaoFaturamento = 15;
            objCliente.TipoCliente = 67; // tipo cliente = Cliente, conforme documentação, deixar tipo 67, caso api receba e mapper para tipo ecommerce alterar no método correto
            objCliente.DataEmpresa = DateTime.Now;
            objCliente.ModeloApuracaoFiscal = egestao.Negocio.clsCliente.ApuracaoFiscal.SemAPuracao;
            objCliente.CodigoPais = 1058; // brasil
            objCliente.TipoAtividade = 1; // comercio
            objCliente.UtilizaEstoqueTerceirista = false;
            objCliente.GeraBoletoBancario = false;
            objCliente.PreFaturamento = true;
            objCliente.UtilizaControleB2B = false;
            objCliente.Bloqueado = false;
            objCliente.TomadorServico = true;
            objCliente.RetemISS = false;
            objCliente.NaoContribuinteICMSST = true;
            objCliente.CodigoRegiao = 1; // CENTRO OESTE
            objCliente.Indexado = 0;
            objCliente.TipoDolar = 0;
            objCliente.Terceirista = false;
            objCliente.IsentoIPI = false;
            objCliente.CreditoVerificado = false;
            objCliente.CreditoAprovado = false;
            objCliente.Laudo = false;
            objCliente.Retencao = false;
            objCliente.Puxada = false;
            objCliente.TipoFrete = true;
            objCliente.IsentoICMS = true;
            objCliente.VendaConsumo = true;
            objCliente.FaturamentoMesSubsequente = false;
            objCliente.NaoContribuinteICMS = true;
            objCliente.Ativo = true;
            objCliente.EfetuaDescontoSTeIPI = false;
            objCliente.EnviaProtesto = false;
            objCliente.IsentoPisCofins = true;
            objCliente.ApresentaImpostoRecolhidoSubstituicaoNFe = false;
            objCliente.CodigoRegiao = 1;

            egestao.Negocio.clsEndereco objEndereco = new egestao.Negocio.clsEndereco();
            objEndereco.Bairro = cliente.Bairro;
            // The CEP loses hyphens here. ValidarCliente requires a CEP and strips dots, hyphens
            // and spaces when it runs.
            objEndereco.CEP = cliente.Cep.Replace("-", "");
            objEndereco.Cidade = cliente.Cidade;
            objEndereco.Complemento = cliente.Complemento;
            objEndereco.Endereco = cliente.Endereco;
            objEndereco.Numero = cliente.NumeroEndereco;
            objEndereco.UF = cliente.Uf;
            objEndereco.TipoEndereco = 2; //Entrega
            objEndereco.Pessoas = new ArrayList();
            // Each contact becomes a person with cargo 82 and one phone of type 3, DDI 55 and its
            // own DDD. All of them hang on the main address; the delivery address gets none.
            foreach (ContatoModel contatoModel in cliente.DadosPessoa)
            {
                egestao.Negocio.clsPessoa objPessoa = new egestao.Negocio.clsPessoa();
                egestao.Negocio.clsTelefone objTelefone = new egestao.Negocio.clsTelefone();
                objPessoa.Telefones = new ArrayList();
                objPessoa.Nome = contatoModel.Nome;
                objPessoa.CPF = contatoModel.Cpf.Replace(".", "").Replace("-", "");
                objPessoa.email = contatoModel.Email;
                objPessoa.Cargo = 82;
                objTelefone.Telefone = contatoModel.Telefone;
                objTelefone.TipoTelefone = 3;
                objTelefone.DDI = 55;
                objTelefone.DDD = contatoModel.DDD;
                objPessoa.Telefones.Add(objTelefone);
                objEndereco.Pessoas.Add(objPessoa);
            }
            objCliente.Endereco = new System.Collections.ArrayList();
            objCliente.Endereco.Add(objEndereco);

            // The extra address is added whenever NumeroEnderecoEntrega is filled.
            // ValidarCliente's delivery checks depend on EnderecoEntrega instead.
            if (!string.IsNullOrEmpty(cliente.NumeroEnderecoEntrega))
            {
                // 1 - Cobrança
                // 2 - Entrega
                // 3 - Despacho
                // 4 - Todo
                egestao.Negocio.clsEndereco objEnderecoEntrega = new egestao.Negocio.clsEndereco();
                objEnderecoEntrega.Bairro = cliente.BairroEntrega;
                objEnderecoEntrega.CEP = cliente.CepEntrega.Replace("-", "");
                objEnderecoEntrega.Cidade = cliente.CidadeEntrega;
                objEnderecoEntrega.Complemento = cliente.ComplementoEntrega;
                objEnderecoEntrega.Endereco = cliente.EnderecoEntrega;
                objEnderecoEntrega.Numero = cliente.NumeroEnderecoEntrega;
                objEnderecoEntrega.UF = cliente.UfEntrega;
                objEnderecoEntrega.TipoEndereco = 4; //todo
                objCliente.Endereco.Add(objEnderecoEntrega);
            }
        }


        /// <summary>
        /// Valida CNPJ
        /// </summary>
        static bool ValidaCNPJ(string strCNPJ)
        {
            // Returns true only for a 14-digit CNPJ whose last two digits match the computed check
            // digits. Null, the wrong length, non-digits left after cleaning, and one digit
            // repeated 14 times all return false.
            bool blResult = true;
            int resto = 0;

            if (strCNPJ == null)
            {
                blResult = false;
                return blResult;

            }
            else
            {
                // Removes ".", "-", "," and "/". The result must then be exactly 14 digits and not
                // a single repeated digit, so 11.111.111/1111-11 is rejected before any
                // arithmetic.
                strCNPJ = strCNPJ.Replace(".", "");
                strCNPJ = strCNPJ.Replace("-", "");
                strCNPJ = strCNPJ.Replace(",", "");
                strCNPJ = strCNPJ.Replace("/", "");
                //Tira caracteres inválidos

                if (!(Regex.Match(strCNPJ, @"^\d{14}$").Success) || strCNPJ == ReplicateString(14, "0") ||
                    strCNPJ == ReplicateString(14, "1") || strCNPJ == ReplicateString(14, "2") ||
                    strCNPJ == ReplicateString(14, "3") || strCNPJ == ReplicateString(14, "4") ||
                     strCNPJ == ReplicateString(14, "5") || strCNPJ == ReplicateString(14, "6") ||
                      strCNPJ == ReplicateString(14, "7") || strCNPJ == ReplicateString(14, "8") ||
                    strCNPJ == ReplicateString(14, "9"))
                {
                    blResult = false;
                    return blResult;

                }
                else
                {
                    short[] tmpNum;
                    int soma;

                    // The regex has already ensured that every character is a digit, so the
                    // conversion cannot fail here.
                    short[] intArrCnpj = StringToShortArray(strCNPJ);

                    // The first check digit weights the first 12 digits by these factors;
                    // ArrayProduto stops at the shorter array.
                    tmpNum = new short[12] { 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };
                    soma = ArrayProduto(intArrCnpj, tmpNum);
                    // The digit is 11 minus the sum mod 11, with 10 or 11 becoming 0. A sum of 102
                    // gives 102 mod 11 = 3, so the digit is 8. A sum of 99 gives remainder 0, so
                    // 11, so 0.
                    resto = 11 - (soma % 11);
                    if (resto == 10 || resto == 11)
                        resto = 0;

                    // The computed digit overwrites position 12, so the second pass uses it rather
                    // than the digit the caller sent.
                    intArrCnpj[12] = Convert.ToInt16(resto);

                    // The second digit weights 13 positions, the first 12 digits plus the computed
                    // first check digit.
                    tmpNum = new short[13] { 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };
                    soma = ArrayProduto(intArrCnpj, tmpNum);
                    resto = 11 - (soma % 11);
                    if (resto == 10 || resto == 11)
                        resto = 0;

                    intArrCnpj[13] = Convert.ToInt16(resto);

                    // The two computed digits are compared as text with the end of the input.
                    // Computed 8 and 1 require an input ending in "81".
                    blResult = strCNPJ.EndsWith(intArrCnpj[12].ToString() + intArrCnpj[13].ToString());
                    return blResult;
                }
            }
        }


        /// <summary>
        /// Valida CPF
        /// </summary>
        static bool ValidaCPF(string strCPF)
        {
            // Returns true only for an 11-digit CPF whose last two digits match the computed check
            // digits, after the same cleaning and repeated-digit rejection used for CNPJ.
            bool blResult = true;
            int resto = 0;

            if (strCPF == null)
            {
                blResult = false;
                return blResult;
            }
            else
            {
                strCPF = strCPF.Replace(".", "");
                strCPF = strCPF.Replace("-", "");
                strCPF = strCPF.Replace(",", "");
                strCPF = strCPF.Replace("/", "");
                //Tira caracteres inválidos
                if (!(Regex.Match(strCPF, @"^\d{11}$").Success) || strCPF == ReplicateString(11, "0") ||
                    strCPF == ReplicateString(11, "1") || strCPF == ReplicateString(11, "2") ||
                    strCPF == ReplicateString(11, "3") || strCPF == ReplicateString(11, "4") ||
                     strCPF == ReplicateString(11, "5") || strCPF == ReplicateString(11, "6") ||
                      strCPF == ReplicateString(11, "7") || strCPF == ReplicateString(11, "8") ||
                    strCPF == ReplicateString(11, "9"))
                {
                    blResult = false;
                    return blResult;
                }
                else
                {
                    short[] tmpNum;
                    int soma;

                    short[] intArrCpf = StringToShortArray(strCPF);

                    // The first check digit weights the first 9 digits from 10 down to 2. A sum of
                    // 100 gives 100 mod 11 = 1, so 11 - 1 = 10, which becomes 0.
                    tmpNum = new short[9] { 10, 9, 8, 7, 6, 5, 4, 3, 2 };
                    soma = ArrayProduto(intArrCpf, tmpNum);
                    resto = 11 - (soma % 11);
                    if (resto == 10 || resto == 11)
                        resto = 0;

                    // As with CNPJ, the computed digit replaces the input's tenth digit before the
                    // second pass.
                    intArrCpf[9] = Convert.ToInt16(resto);

                    // The leading weight 0 stands where 11 would be. 11 × d is always a multiple
                    // of 11, so leaving it out never changes the remainder or the digit.
                    tmpNum = new short[10] { 0, 10, 9, 8, 7, 6, 5, 4, 3, 2 };
                    soma = ArrayProduto(intArrCpf, tmpNum);
                    resto = 11 - (soma % 11);
                    if (resto == 10 || resto == 11)
                        resto = 0;

                    intArrCpf[10] = Convert.ToInt16(resto);

                    // The last two characters of the cleaned CPF must equal the two computed
                    // digits.
                    blResult = strCPF.EndsWith(intArrCpf[9].ToString() + intArrCpf[10].ToString());
                    return blResult;
                }
            }
        }


        /// <summary>
        /// Retorna a soma do produto dos itens dos Array's PASSADOS
        /// </summary>
        static int ArrayProduto(short[] aArray1, short[] aArray2)
        {
            // Multiplies the arrays pairwise up to the shorter length and sums the products.
            // {1,2,3} and {4,5} give 1×4 + 2×5 = 14, which is how a 14-digit array is weighted by
            // only 12 or 13 factors.
            int produtoSoma = 0;
            int tamanho = 0;

            tamanho = aArray1.Length;
            if (aArray2.Length < tamanho)
                tamanho = aArray2.Length;

            for (int i = 0; i < tamanho; i++)
                produtoSoma += aArray1[i] * aArray2[i];

            return produtoSoma;
        }


        /// <summary>
        /// Replica string
        /// </summary>
        static string ReplicateString(int count, string Caracter)
        {
            // Builds the repeated-digit strings used for rejection; (3, "7") gives "777". A zero
            // or negative count yields an empty string.
            string Result = string.Empty;
            for (int i = 0; i < count; i++)
                Result += Caracter;
            return Result;
        }


        /// <summary>
        /// Converte String em Array Short
        /// </summary>
        static short[] StringToShortArray(string strString)
        {
            // Converts each character to its numeric value through CharToShortArray.
            char[] chrArray = strString.ToCharArray();
            return CharToShortArray(chrArray);
        }


        /// <summary>
        /// Converte char em Array Short
        /// </summary>
        static short[] CharToShortArray(char[] chrArray)
        {
            short[] intArray = new short[chrArray.Length];

            // short.Parse handles one character at a time, so "4" gives 4; a non-digit throws.
            // Both callers check their regex first.
            for (int i = 0; i < chrArray.Length; i++)
                intArray[i] = short.Parse(chrArray[i].ToString());

            return intArray;
        }

        /// <summary>
        /// Método para verificar se cliente existe
        /// </summary>
        private string ValidarCliente(ClienteModel cliente)
        {
            // Validates and normalises the request's client in place and looks for an existing
            // client. Documents are cleaned and checked first, then a lookup by CPF and CNPJ runs.
            // A match stores the client's code and fantasy name in the controller fields and
            // returns at once, skipping every address and contact rule. Otherwise the address,
            // e-mail, optional delivery address and each contact must be complete, with a missing
            // district filled from the configured CEP service. The first failure is returned; an
            // empty string means valid.
            string returnMessage = string.Empty;


            // Valida se cliente já existe

            if (!string.IsNullOrEmpty(cliente.Cpf))
            {
                // Dots, hyphens and spaces are removed from the CPF.
                cliente.Cpf = cliente.Cpf.Replace(".", "").Replace("-", "").Replace(" ", "").Trim();
                if ((cliente.Cpf.Length != 11))
                {
                    // A 10-digit CPF gets one leading zero, so 1234567890 becomes 01234567890; any
                    // other length other than 11 fails.
                    if (cliente.Cpf.Length == 10)
                        cliente.Cpf = "0" + cliente.Cpf;
                    else
                    {
                        returnMessage = "CPF do cliente deve ser do tamanho 11(CPF): " + cliente.Cpf;
                        return returnMessage;
                    }
                }
                try
                {
                    // Convert.ToInt64 serves only as a numeric test, and the value is discarded.
                    long cpfConvertido = Convert.ToInt64(cliente.Cpf);
                }
                catch (Exception)
                {
                    returnMessage = "CPF do CNPJ deve ser numerico (CPF): " + cliente.Cpf;
                    return returnMessage;
                }

                if (!ValidaCPF(cliente.Cpf))
                {
                    returnMessage = "Documento do cliente com CPF invalido: " + cliente.Cpf;
                    return returnMessage;
                }

            }
            if (!string.IsNullOrEmpty(cliente.CNPJ))
            {
                // The CNPJ gets the same cleaning as the CPF. Its slash is not removed, so a value
                // still containing "/" fails the numeric test below.
                cliente.CNPJ = cliente.CNPJ.Replace(".", "").Replace("-", "").Replace(" ", "").Trim();

                if (cliente.CNPJ.Length != 14)
                {
                    // A 13-digit CNPJ gets one leading zero, in the same way as the 10-digit CPF
                    // above.
                    if (cliente.CNPJ.Length == 13)
                        cliente.CNPJ = "0" + cliente.CNPJ;
                    else
                    {
                        returnMessage = "CNPJ do cliente deve ser do tamanho 14(CNPJ): " + cliente.CNPJ;
                        return returnMessage;
                    }
                }

                try
                {
                    long cnpjConvertido = Convert.ToInt64(cliente.CNPJ);

                }
                catch (Exception)
                {
                    returnMessage = "CNPJ do cliente deve ser numerico (CNPJ): " + cliente.CNPJ;
                    return returnMessage;
                }

                if (!ValidaCNPJ(cliente.CNPJ))
                {
                    returnMessage = "Documento do cliente com CNPJ invalido: " + cliente.CNPJ;
                    return returnMessage;
                }

            }

            egestao.Negocio.clsCliente objCliente = new egestao.Negocio.clsCliente();
            DataSet ds = new DataSet();

            // The cleaned CPF and CNPJ go into one search, and only the first matching row is
            // used.
            ds = objCliente.Pesquisar(int.MinValue, string.Empty, string.Empty, string.Empty, cliente.Cpf, cliente.CNPJ, int.MinValue, false, string.Empty);


            if (ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Filling these controller fields is how CadastrarPedido learns that the
                    // client exists. The early return skips every check below for a known client.
                    codigoClientExistente = System.Convert.ToInt32(ds.Tables[0].Rows[0]["cd_cliente"]);
                    NomeExistente = ds.Tables[0].Rows[0]["ds_nome_fantasia"].ToString();
                    return string.Empty;
                }
            }

            // From here on, the rules apply only to a client that will be inserted as new.
            if (string.IsNullOrEmpty(cliente.Nome))
            {
                returnMessage = "Nome do cliente não informado.";
                return returnMessage;
            }

            if (!string.IsNullOrEmpty(cliente.Cep))
            {
                // The CEP is trimmed and loses dots, hyphens and spaces; a missing CEP fails at
                // once.
                cliente.Cep = cliente.Cep.ToString().Trim().Replace(".", "").Replace("-", "").Replace(" ", "");
            }
            else
            {
                returnMessage = "CEP não informado.";
                return returnMessage;
            }

            if (string.IsNullOrEmpty(cliente.Endereco))
            {
                returnMessage = "Endereco do cliente não informado";
                return returnMessage;
            }

            if (string.IsNullOrEmpty(cliente.NumeroEndereco))
            {
                returnMessage = "Número do Endereco do cliente não informado";
                return returnMessage;
            }

            //Validando se o endereço vem na requisição, caso contrário validar com API de colsulta ao CEP
            if (string.IsNullOrEmpty(cliente.Bairro))
            {
                // The CEP service is consulted only when Bairro is empty. A request that sends a
                // district must still send city and UF itself.
                DataSet dsCep = new DataSet();

                // A CEP shorter than 8 digits is left-padded with zeros: 1310100 becomes 01310100.
                if (cliente.Cep.Length < 8)
                    cliente.Cep = cliente.Cep.PadLeft(8, Convert.ToChar("0"));

                try
                {
                    // The first request has a 4-second timeout, and its body is only written to
                    // the console.
                    HttpWebRequest hwr = (HttpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["egestao.viacep.url"] + cliente.Cep.Replace("-", "").Trim() + "/xml/");
                    hwr.Timeout = 4000;

                    using (Stream objStream = hwr.GetResponse().GetResponseStream())
                    {
                        using (StreamReader objReader = new StreamReader(objStream))
                        {
                            Console.WriteLine(objReader.ReadToEnd());
                        }
                    }

                    // DataSet.ReadXml requests the same URL again; this second read is the one
                    // that fills dsCep.
                    dsCep.ReadXml(System.Configuration.ConfigurationManager.AppSettings["egestao.viacep.url"] + cliente.Cep.Replace("-", "").Trim() + "/xml/");

                    if (dsCep != null)
                    {
                        // The reply's first table must contain uf, localidade and bairro columns.
                        // A missing column makes the indexer throw, and the catch reports a CEP
                        // failure.
                        if (dsCep.Tables[0].Rows.Count > 0)
                        {
                            if (string.IsNullOrEmpty(cliente.Uf))
                                cliente.Uf = dsCep.Tables[0].Rows[0]["uf"].ToString().Trim();
                            if (string.IsNullOrEmpty(cliente.Cidade))
                                cliente.Cidade = dsCep.Tables[0].Rows[0]["localidade"].ToString().Trim();
                            // UF and city are taken from the reply only when the request left them
                            // empty, but the district is always set from it here.
                            cliente.Bairro = dsCep.Tables[0].Rows[0]["bairro"].ToString().Trim();
                        }
                    }
                }
                catch (Exception exFalhaCep)
                {
                    returnMessage = "Falha validando cep: " + cliente.Nome + " - " + exFalhaCep.Message;
                    return returnMessage;
                }
            }

            // Checked after the lookup, so a CEP reply can satisfy these rules.
            if (string.IsNullOrEmpty(cliente.Cidade))
            {
                returnMessage = "Cidade do cliente não encontrado";
                return returnMessage;
            }

            if (string.IsNullOrEmpty(cliente.Uf))
            {
                returnMessage = "UF do cliente não encontrado";
                return returnMessage;
            }

            if (string.IsNullOrEmpty(cliente.Email))
            {
                returnMessage = "e-mail do cliente não encontrado";
                return returnMessage;
            }


            // The delivery block runs only when a delivery street is given. It then requires a
            // delivery CEP and number, and a city and UF either sent or found by CEP.
            if (!string.IsNullOrEmpty(cliente.EnderecoEntrega))
            {
                if (!string.IsNullOrEmpty(cliente.CepEntrega))
                {
                    cliente.CepEntrega = cliente.CepEntrega.ToString().Trim().Replace(".", "").Replace("-", "").Replace(" ", "");
                }
                else
                {
                    returnMessage = "CEP de entraga não informado, mas foi informado endereço de entrega.";
                    return returnMessage;
                }

                if (string.IsNullOrEmpty(cliente.NumeroEnderecoEntrega))
                {
                    returnMessage = "Número do Endereco de entrega não informado, mas foi informado endereço de entrega.";
                    return returnMessage;
                }

                //Validando se o endereço vem na requisição, caso contrário validar com API de colsulta ao CEP
                if (string.IsNullOrEmpty(cliente.BairroEntrega))
                {
                    DataSet dsCep = new DataSet();

                    // Same padding and lookup as the main CEP, applied to the delivery fields.
                    if (cliente.CepEntrega.Length < 8)
                        cliente.CepEntrega = cliente.CepEntrega.PadLeft(8, Convert.ToChar("0"));

                    try
                    {
                        HttpWebRequest hwr = (HttpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["egestao.viacep.url"] + cliente.CepEntrega.Replace("-", "").Trim() + "/xml/");
                        hwr.Timeout = 4000;

                        using (Stream objStream = hwr.GetResponse().GetResponseStream())
                        {
                            using (StreamReader objReader = new StreamReader(objStream))
                            {
                                Console.WriteLine(objReader.ReadToEnd());
                            }
                        }

                        dsCep.ReadXml(System.Configuration.ConfigurationManager.AppSettings["egestao.viacep.url"] + cliente.CepEntrega.Replace("-", "").Trim() + "/xml/");

                        if (dsCep != null)
                        {
                            if (dsCep.Tables[0].Rows.Count > 0)
                            {

                                // As in the main lookup, delivery UF and city are filled only when
                                // empty, while the delivery district is always set from the reply.
                                if (string.IsNullOrEmpty(cliente.UfEntrega))
                                    cliente.UfEntrega = dsCep.Tables[0].Rows[0]["uf"].ToString().Trim();
                                if (string.IsNullOrEmpty(cliente.CidadeEntrega))
                                    cliente.CidadeEntrega = dsCep.Tables[0].Rows[0]["localidade"].ToString().Trim();
                                cliente.BairroEntrega = dsCep.Tables[0].Rows[0]["bairro"].ToString().Trim();
                            }
                        }



                    }
                    catch (Exception exFalhaCepEntrega)
                    {
                        returnMessage = "Falha validando cep de entrega: " + cliente.Nome + " - " + exFalhaCepEntrega.Message;
                        return returnMessage;
                    }

                }

                if (string.IsNullOrEmpty(cliente.CidadeEntrega))
                {
                    returnMessage = "Cidade de entrega não encontrada, mas o endereço de entrega foi informado";
                    return returnMessage;
                }

                if (string.IsNullOrEmpty(cliente.UfEntrega))
                {
                    returnMessage = "UF de entrega não informado, mas o endereço de entrega foi informado";
                    return returnMessage;
                }

            }

            // At least one contact is required. Each contact is then checked in order, and the
            // first failing rule is returned.
            if (cliente.DadosPessoa.Count == 0)
            {
                returnMessage = "Favor informar ao menos dados de uma pessoa";
                return returnMessage;
            }

            foreach (ContatoModel cont in cliente.DadosPessoa)
            {
                if (string.IsNullOrEmpty(cont.Nome))
                {
                    returnMessage = "Pessoa nao informada";
                    return returnMessage;
                }

                // The DDD must be neither int.MinValue nor 0.
                if ((!(cont.DDD != int.MinValue && cont.DDD != 0)) || string.IsNullOrEmpty(cont.DDD.ToString()))
                {
                    returnMessage = "DDD do Telefone não encontrado";
                    return returnMessage;
                }

                if (string.IsNullOrEmpty(cont.Telefone))
                {
                    returnMessage = "Telefone não informado";
                    return returnMessage;
                }

                // The length is checked after removing hyphens only, so at most 9 characters pass:
                // "99999-9999" passes with 9, "11999999999" fails with 11.
                if (cont.Telefone.Replace("-", "").Length > 9)
                {
                    returnMessage = "Telefone é maior que o esperado, certifique-se de que o DDD seja informado apenas no campo próprio";
                    return returnMessage;
                }

                try
                {
                    // The numeric test also removes spaces before converting.
                    long telConvertido = Convert.ToInt64(cont.Telefone.Replace(" ", "").Replace("-", ""));
                }
                catch (Exception)
                {
                    returnMessage = "Numero de telefone deve ser numerico";
                    return returnMessage;
                }

                if (string.IsNullOrEmpty(cont.Email))
                {
                    returnMessage = "e-mail da pessoa não informado";
                    return returnMessage;
                }
            }


            // An empty string tells CadastrarPedido that validation passed and no existing client
            // was found, so a new client will be built.
            return "";
        }
    }

}
