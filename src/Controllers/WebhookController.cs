/*
 * Routes net-stock and sales-order-status webhook requests, plus a GET listing of events, to an
 * IWebhookService built in the constructor. The POST actions forward the company code, optional
 * order code and body when model binding succeeds. Otherwise they return 200 OK with a Response
 * holding the first binding error's message.
 */
using WebApi.Models.ResponseAPI;
using WebApi.Models.Webhooks;
using WebApi.Services.Webhook;
using System.Linq;
using System.Web.Http;

namespace WebApi.Controllers
{
    [RoutePrefix("api/Webhook")]
    [WebApi.Helpers.AuthFilter]
    public class WebhookController : ApiController
    {
        /// <summary>
        /// Set once in the constructor. Web API creates a controller for each request, so each
        /// request gets its own WebhookService.
        /// </summary>
        private IWebhookService _service;
        public WebhookController()
        {
            _service = new WebhookService();
        }

        [Route("EstoqueLiquido")]
        [HttpPost]
        public IHttpActionResult WebhookEstoque([FromUri] int cdempresa, [FromBody] WebhookEstoque w)
        {

            Response r = new Response();
            if (this.ModelState.IsValid)
                return Ok(_service.WebhookEstoqueLiquido(cdempresa, w));
            else
            {
                // Uses the same fallback order as the WMS actions.
                var error = this.ModelState.Values.Where(v => v.Errors?.Count > 0).First()?.Errors.First();
                r.Message = error.Exception?.Message ?? error.ErrorMessage ?? "Erro durante a validação das informações";
                return Ok(r);
            }
        }

        [Route("StatusPedidoVenda")]
        [HttpPost]
        public IHttpActionResult WebhookStatusPedido([FromUri] int cdempresa, [FromUri] int cdPedidoVenda, [FromBody] WebhookBase w)
        {
            Response r = new Response();
            if (this.ModelState.IsValid)
                return Ok(_service.WebhookStatusPedidoVenda(cdempresa, cdPedidoVenda, w));
            else
            {
                var error = this.ModelState.Values.Where(v => v.Errors?.Count > 0).First()?.Errors.First();
                r.Message = error.Exception?.Message ?? error.ErrorMessage ?? "Erro durante a validação das informações";
                return Ok(r);
            }
        }

        /// <summary>
        /// The empty route makes this the GET handler for api/Webhook itself.
        /// </summary>
        [Route("")]
        [HttpGet]
        public IHttpActionResult WebhookEvents()
        {
            return Ok(_service.ConsultarEventos());
        }
    }
}
