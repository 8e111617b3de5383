/*
 * Web API authorization filter that lets a request reach its action only with a valid Bearer
 * token, unless the action or its controller is marked AllowAnonymous. OnAuthorization reads the
 * Authorization header and passes its scheme and parameter to ValidateToken, which asks the
 * business layer's ValidateLoginToken to check the token. A rejection becomes a 401 response with
 * the reason. Leaving the response unset lets the action run, and any exception becomes a 500.
 */
using egestao.Negocio;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;

namespace WebApi.Helpers
{
    public class AuthFilter : AuthorizationFilterAttribute
    {
        public override void OnAuthorization(HttpActionContext actionContext)
        {
            // AllowAnonymous on either the action or the controller skips every check below.
            if (SkipAuthorization(actionContext)) return;
            try
            {
                //get authorization from header
                AuthenticationHeaderValue authorization = actionContext.Request.Headers?.Authorization;
                // Without an Authorization header both values stay null, and ValidateToken rejects
                // that as an invalid token.
                string token = authorization?.Parameter;
                string authType = authorization?.Scheme;
                string razaoFalhaValidacao;
                // validate auth and token 
                if (!ValidateToken(token, authType, out razaoFalhaValidacao))
                {
                    // Assigning a response here stops the pipeline before the action runs, and a
                    // null reason falls back to a generic denial.
                    actionContext
                        .Response = actionContext
                        .Request
                        .CreateResponse(HttpStatusCode.Unauthorized, new Models.ResponseAPI.Response() { Message = razaoFalhaValidacao ?? "Acesso negado" });
                }

            }
            catch (System.Exception)
            {
                // Errors raised by the token check itself, including the call to the business
                // layer, surface as 500 rather than 401.
                actionContext.Response = actionContext.Request.CreateResponse(HttpStatusCode.InternalServerError, new Models.ResponseAPI.Response() { Message = "Erro interno durante autenticação" });
            }

        }
        private bool ValidateToken(string token, string authType, out string razaoFalhaValidacao)
        {
            razaoFalhaValidacao = null;
            if (string.IsNullOrEmpty(authType))
            {
                razaoFalhaValidacao = "Token inválido";
                return false;
            }

            // The scheme comparison is exact and case-sensitive, so 'bearer' or 'Basic' fall
            // through to the invalid-token result.
            if (authType.Equals("Bearer"))
            {
                clsRequestResponse<clsValidacao> request = clsBase.ValidateLoginToken(token);
                // The token is accepted only if the service's own status flag is true and the HTTP
                // code is 200. Otherwise the service's message becomes the reason returned to the
                // caller.
                if (!request.DeserializedClass.ResponseStatus || request.ResponseCode != HttpStatusCode.OK)
                {
                    razaoFalhaValidacao = request.DeserializedClass.ResponseMessage;
                    return false;
                }
                return true;
            }
            razaoFalhaValidacao = "Token inválido";
            return false;
        }
        /// <summary>
        /// Verifica se o controller em questão não faz parte de uma exceção que deve ignorar o sistema de autenticação de admissão
        /// </summary>
        /// <seealso cref="System.Web.Http.AllowAnonymousAttribute"/>
        private static bool SkipAuthorization(HttpActionContext actionContext)
        {
            Contract.Assert(actionContext != null);
            return actionContext.ActionDescriptor.GetCustomAttributes<System.Web.Http.AllowAnonymousAttribute>().Any()
                || actionContext.ControllerContext.ControllerDescriptor.GetCustomAttributes<System.Web.Http.AllowAnonymousAttribute>().Any();
        }
    }
}
