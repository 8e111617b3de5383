/*
 * Handles Shopee callbacks over HTTP: a webhook that accepts and acknowledges pushed events, and
 * an authorization callback that turns a shop's code into tokens and records them. The callback
 * first picks a database connection string by company id and puts it in the session. It then loads
 * e-commerce parameters and platform rows to build Shopee partner credentials, asks
 * AuthorizationService for tokens, and saves them through clsECommerce.Incluir as a one-row
 * integration table. A separate endpoint only checks that a main account code and id were
 * supplied.
 */
using Newtonsoft.Json;
using System;
using System.Data;
using System.Web;
using System.Web.Http;
using WebApi.Models.ResponseAPI;
using WebApi.Models.Shopee;
using WebApi.Services.ECommerce;
using WebApi.Services.ECommerce.Data;
using WebApi.Services.ECommerce.Models.Shopee;
using WebApi.Services.ECommerce.Shopee;
using egestao.Negocio;
using egestao.Negocio.ShopeeAPI;

namespace WebApi.Controllers
{
    [RoutePrefix("api/Shopee")]
    public class ShopeeController : ApiController
    {

        /// <summary>
        /// Answers a GET on the webhook route with an empty 200, so the same address responds to
        /// both GET and POST.
        /// </summary>
        [HttpGet]
        [Route("")]
        public IHttpActionResult WebHook()
        {
            return Ok();
        }

        /// <summary>
        /// Every path through this method returns 200: a null body, a code of zero or less, and any
        /// exception raised while reading the payload all end in Ok.
        /// </summary>
        [HttpPost]
        [Route("")]
        public IHttpActionResult WebHookPost([FromBody] ShopeeBaseBody<Object> body)
        {
            if (body != null)
            {
                if(body.Code > 0)
                {
                    try
                    {
                        if(body.Code == Convert.ToInt32(WebhookCodes.ShopAuthorization))
                        {
                            // Data arrives as a loose object; serializing it back to JSON and
                            // deserializing into ShopeeAuthorizationPush converts it into the
                            // typed push model.
                            String json = Newtonsoft.Json.JsonConvert.SerializeObject(body.Data);
                            ShopeeAuthorizationPush shopeeAuthorizationPush = Newtonsoft.Json.JsonConvert.DeserializeObject<ShopeeAuthorizationPush>(json);
                        }

                        if (body.Code == Convert.ToInt32(WebhookCodes.OrderStatus))
                        {
                            String json = Newtonsoft.Json.JsonConvert.SerializeObject(body.Data);
                            ShopeeAuthorizationPush shopeeAuthorizationPush = Newtonsoft.Json.JsonConvert.DeserializeObject<ShopeeAuthorizationPush>(json);
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
                return Ok();
            }
            return Ok();
        }

        [HttpGet]
        [Route("code/{id}")]
        public IHttpActionResult AutenticacaoCode(int id, string code, int? shop_id)
        {
            clsECommerce daoECommerce = new clsECommerce();

            // The tenant connection is resolved before the query parameters are checked, so an
            // unknown id yields a 500 even when code or shop_id is missing.
            try
            {
                String connectionString = "";

                // Any id other than -1 is looked up through clsECommerce; no matching row throws,
                // and the catch below turns that into a 500 carrying the exception.
                if (id != -1)
                {
                    DataTable configConnectionString = daoECommerce.PesquisarStringConexao(id);
                    if (configConnectionString.Rows.Count == 0)
                        throw new Exception("Não existe empresa para o código");

                    connectionString = Convert.ToString(configConnectionString.Rows[0]["ds_banco"]);
                }
                else
                {
                    String defaultConnectionString = "Data Source=(local);Initial Catalog=ECOMMERCE;Persist Security Info=True;User ID=sa;Password=YOUR_PASSWORD";
                    connectionString = clsBase.Encrypt(defaultConnectionString, "YOUR_ENCRYPTION_KEY", true);

                }
                // The value goes into session state under v_connectionstring before any of the
                // loads below run.
                HttpContext.Current.Session["v_connectionstring"] = connectionString;

            }
            catch (Exception ex)
            {
                return InternalServerError(ex);
            }

            if (code == null || !shop_id.HasValue)
            {
                return BadRequest("dados da loja não foram informados");
            }

            egestao.Negocio.clsParametrosEcommerce objParamEcommerce = new egestao.Negocio.clsParametrosEcommerce();
            objParamEcommerce.Carregar(1);

            daoECommerce.CarregaPlataformas();

            CredenciaisShopee credenciaisShopee = new CredenciaisShopee();

            DataTable plataformas = daoECommerce.PlataformasEcommerce;

            // If more than one row carries the Shopee platform code, the last one read supplies
            // the partner id and key; with none, the credentials keep their defaults.
            foreach(DataRow row in plataformas.Rows)
            {
                if (Convert.ToInt32(row["cd_plataforma_ecommerce"]) == (Int32)Plataformas.Shopee)
                {
                    credenciaisShopee.PartnerId = Convert.ToInt32(row["ds_parceiro_id"]);
                    credenciaisShopee.PartnerKey = row["ds_parceiro_code"].ToString();
                }
            }



            AuthorizationService authorizationService = new AuthorizationService(credenciaisShopee);
            // Exchanges the authorization code and shop id for an access and refresh token pair; a
            // false Status sends the request to the 500 branch.
            ResponseHelperShopee<TokenShopee> retornoTokens = authorizationService.GerarTokens(code, shop_id.Value);

            if (retornoTokens.Status)
            {
                //########### INCLUI TOKENS NO SISTEA 
                try
                {
                    daoECommerce.CarregaDadosWebService((int)Plataformas.Shopee);
                    string accessToken = retornoTokens.Response.AccessToken;
                    string refreshToken = retornoTokens.Response.RefreshToken;

                    int codigoDadosIntegracaoEcommerce = 0;
                    int cd_centro_custo = 0;

                    if (daoECommerce.DadosWebService.Rows.Count > 0)
                    {
                        // Finds an existing integration row for this shop by comparing its
                        // identifier text with the shop id, e.g. shop_id 12345 matches a row whose
                        // ds_indentificador_webservice is "12345".
                        foreach (DataRow dr2 in daoECommerce.DadosWebService.Select())
                        {
                            if (shop_id.ToString() == dr2.Field<string>("ds_indentificador_webservice"))
                            {
                                codigoDadosIntegracaoEcommerce = dr2.Field<int>("cd_dados_integracao_ecommerce");
                                cd_centro_custo = dr2.Field<int>("cd_centro_custo");
                                break;
                            }
                        }
                    }

                    DataTable dadosWeb = new DataTable();
                    dadosWeb.Columns.Add("cd_dados_integracao_ecommerce", typeof(int));
                    dadosWeb.Columns.Add("ds_url_webservice", typeof(String));
                    dadosWeb.Columns.Add("ds_login_webservice", typeof(String));
                    dadosWeb.Columns.Add("ds_chave_webservice", typeof(String));
                    dadosWeb.Columns.Add("ds_indentificador_webservice", typeof(String));
                    dadosWeb.Columns.Add("ds_refresh_token", typeof(String));
                    dadosWeb.Columns.Add("cd_plataforma_ecommerce", typeof(int));
                    dadosWeb.Columns.Add("cd_centro_custo", typeof(int));

                    int codigoCentroCusto = 0;
                    // A found row keeps its integration code and cost center; otherwise the code
                    // stays 0 and the cost center defaults to 1.
                    if (codigoDadosIntegracaoEcommerce != 0)
                    {
                        codigoCentroCusto = cd_centro_custo;
                    }else
                        codigoCentroCusto = 1;

                    // Column order matters: the access token goes into ds_login_webservice, the
                    // shop id into the identifier column compared above, and the refresh token
                    // into ds_refresh_token.
                    dadosWeb.Rows.Add(codigoDadosIntegracaoEcommerce, String.Empty, accessToken, String.Empty, shop_id, refreshToken, (int)Plataformas.Shopee, codigoCentroCusto);



                    egestao.Negocio.clsECommerce.Incluir(dadosWeb, EgestaoPlataformas.Shopee);

                }
                catch (Exception)
                {
                    // A failure while saving returns a 500 without the exception, whereas the
                    // connection lookup above passes its exception along.
                    return InternalServerError();
                }
            }
            else
            {
                return InternalServerError();
            }
            

            return Ok(new
            {
                Status = true,
                Response = "Conta cadastrada com sucesso",
                AccessToken = retornoTokens.Response.AccessToken,
                RefreshToken = retornoTokens.Response.RefreshToken
            });
        }

        [HttpGet]
        [Route("code/{id}")]
        public IHttpActionResult AutenticacaoCodeContaPrincipal(int id, string code, int? main_account_id)
        {
            // The success response is built before validation and is only returned when both code
            // and main_account_id are present; otherwise the request gets a 400.
            Response response = new Response
            {
                Status = true,
                Message = $"Requisicao de conta principal {id}"
            };

            if (code == null || !main_account_id.HasValue)
            {
                return BadRequest("dados da conta principal não foram informados!");
            }

            return Ok(response);
        }
    }
}
