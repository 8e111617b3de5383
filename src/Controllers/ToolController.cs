/*
 * Exposes an authenticated, logged endpoint that encrypts the values in a posted model through
 * ToolsService, reporting body or validation problems as a 200 response carrying a message.
 */
using System.Linq;
using System.Web.Http;
using WebApi.Helpers;
using WebApi.Models.ResponseAPI;
using WebApi.Models.ToolServices;
using WebApi.Services.Tools;

namespace WebApi.Controllers
{
    [AuthFilter]
    [LoggingFilter]
    [RoutePrefix("api/Tools")]
    public class ToolController : ApiController
    {
        /// <summary>
        /// Criptografar senha
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("encrypt")]
        public IHttpActionResult Encrypt(EncryptToolModel model)
        {
            Response response = new Response
            {
                Message = "O corpo da requisição é inválido"
            };

            // A missing body still returns 200, with the default message set above.
            if (model == null)
                return Ok(response);

            if (ModelState.IsValid)
            {
                var service = new ToolsService();
                return Ok(service.Encrypt(model.Values));
            }
            else
            {
                // Only the first error of the first model state entry is reported: its exception
                // message, else its error text, else a generic fallback.
                var error = ModelState.Values.First()?.Errors.First();
                response.Message = error.Exception?.Message ?? error.ErrorMessage ?? "Erro durante a validação das informações";

                return Ok(response);
            }
        }
    }
}
