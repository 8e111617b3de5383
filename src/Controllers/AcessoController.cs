/*
 * Serves the account endpoints under api/Acesso: admin login, company login, password change,
 * password-reminder lookup, forgotten-password reset and service logging. Each action checks Web
 * API model validation. Valid input goes to a new UsuarioService, or to the Methods helper for
 * logging, and that result is returned. Invalid input produces a Response carrying a single
 * validation message. Every path answers with HTTP 200 through Ok, so callers must read the status
 * and message in the body rather than the HTTP code. Login can chain straight into company login
 * when the admin has one company.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;
using System.Web.Http;
using WebApi.Helpers;
using WebApi.Models;
using WebApi.Models.ResponseAPI;
using WebApi.Models.Validations;
using WebApi.Services.Usuario;

namespace WebApi.Controllers
{
    [AuthFilter]
    [LoggingFilter]
    [RoutePrefix("api/Acesso")]
    public class AcessoController : ApiController
    {
        [AllowAnonymous]
        [Route("login")]
        [HttpPost]

        public IHttpActionResult Login(UsuarioAdminLoginValidation user )
        {
            // The default message is sent only when the body is missing; every other path either
            // overwrites it or returns a different object.
            Response response = new Response();
            response.Message = "O corpo da requisição é inválido";

            if (user == null)
                return Ok(response);

            if (ModelState.IsValid)
            {
                UsuarioService service = new UsuarioService();
                var respostaLogin = service.UserLoginAdmin(user.Email, user.Senha);
                // When the credentials succeed and the admin is linked to exactly one company, the
                // company step runs here with a null company code, so the client needs one round
                // trip. With zero or several companies the plain admin result is returned, and
                // company selection is left to a separate loginEmpresa call.
                if (respostaLogin.Status && respostaLogin.AdminInfo.Lista_Empresas.Count == 1)
                {
                    var respostaLoginEmpresa = service.LoginEmpresa(user.Email, null);
                    // The merged reply takes status and message from the company login, not from
                    // the admin login. Its lower-case property names are the ones serialized to
                    // the client.
                    return Ok(new
                    {
                        status = respostaLoginEmpresa.Status,
                        message = respostaLoginEmpresa.Message,
                        loginAdminInfo = respostaLogin?.AdminInfo,
                        loginEmpresaInfo = respostaLoginEmpresa?.EmpresaInfo
                    });
                }
        

                return Ok(respostaLogin);
                             
            }
            else
            {
                // Only the first model-state entry is reported. An exception message from binding
                // wins over the attribute's ErrorMessage, and a generic Portuguese text is the
                // last fallback.
                var modelErrors = ModelState.Values.First();
                var validationError = modelErrors?.Errors.First();
                response.Message = validationError?.Exception?.Message ?? validationError?.ErrorMessage ?? "Erro durante a validação das informações";
            }
            
            return Ok(response);

        }

        [Route("loginEmpresa")]
        [HttpPost]
        public IHttpActionResult LoginEmpresa(UsuarioEmpresaLoginValidation model)
        {
            Response response = new Response();
            response.Message = "O corpo da requisição é inválido";

            if (ModelState.IsValid)
            {
                var service = new UsuarioService();
                // CdEmpresa selects which of the admin's companies to enter; the service result is
                // returned unchanged.
                var resposta = service.LoginEmpresa(model.Email, model.CdEmpresa);
                return Ok(resposta);
            }
            else
            {
                var modelErrors = ModelState.Values.First();
                var validationError = modelErrors?.Errors.First();
                response.Message = validationError?.Exception?.Message ?? validationError?.ErrorMessage ?? "Erro durante a validação das informações";
            }

            return Ok(response);
        }

        [Route("trocarSenha")]
        [HttpPost]
        public IHttpActionResult TrocarSenha(TrocaSenhaValidation model)
        {
            Response response = new Response();
            response.Message = "O corpo da requisição é inválido";

            if (ModelState.IsValid)
            {
                // The service result replaces the default Response entirely, so the service's own
                // message is what the client sees.
                response = new UsuarioService().TrocarSenha(model);
                
            }
            else
            {
                var modelErrors = ModelState.Values.First();
                var validationError = modelErrors?.Errors.First();
                response.Message = validationError?.Exception?.Message ?? validationError?.ErrorMessage ?? "Erro durante a validação das informações";
            }

            return Ok(response);
        }

        [AllowAnonymous]
        [Route("consultaLembrete")]
        [HttpPost]
        public IHttpActionResult ConsultarLembreteSenha(EsqueciSenhaValidation model)
        {
            Response response = new Response();
            var userService = new UsuarioService();
            if (ModelState.IsValid)
            {

                // Valid input returns the service result directly. Unlike Login and EsqueciSenha,
                // this action does no separate null-body check.
                return Ok(userService.ConsultarLembreteSenha(model));

            }
            else
            {
                var modelErrors = ModelState.Values.First();
                var validationError = modelErrors?.Errors.First();
                response.Message = validationError?.Exception?.Message ?? validationError?.ErrorMessage ?? "Erro durante a validação das informações";
                return Ok(response);

            }

        }

        [AllowAnonymous]
        [Route("esqueciSenha")]
        [HttpPost]
        public IHttpActionResult EsqueciSenha(EsqueciSenhaValidation model)
        {
            Response response = new Response();
            var userService = new UsuarioService();
            // A missing body leaves the Response with this message and skips validation.
            if (model == null)
                response.Message = "O corpo da requisição é inválido";
            else if (ModelState.IsValid)
            {
                // Setting SenhaTemporaria before delegating lets the same
                // UsuarioService.TrocarSenha call used by trocarSenha handle a forgotten password,
                // with the model flagged as temporary.
                model.SenhaTemporaria = true;
                response = userService.TrocarSenha(model);

            }
            else
            {
                var modelErrors = ModelState.Values.First();
                var validationError = modelErrors?.Errors.First();
                response.Message = validationError?.Exception?.Message ?? validationError?.ErrorMessage ?? "Erro durante a validação das informações";
            }

            return Ok(response);
        }


        [AllowAnonymous]
        [Route("logServico")]
        [HttpPost]
        public IHttpActionResult LogServico(Log model)
        {
            Response response = new Response();
            if (ModelState.IsValid)
            {

                // Logging goes through the static Methods.LogServico helper instead of a service
                // instance, and its Response is returned as is.
                response = Methods.LogServico(model);

            }
            else
            {
                var modelErrors = ModelState.Values.First();
                var validationError = modelErrors?.Errors.First();
                response.Message = validationError?.Exception?.Message ?? validationError?.ErrorMessage ?? "Erro durante a validação das informações";
            }

            return Ok(response);
        }
    }
}
