/*
 * Exposes warehouse operations under api/wms behind the AuthFilter attribute: address and balance
 * lookups, movement history, transfers between addresses, and picking steps for a sales order.
 * Each action creates a new WMSService, forwards the company code, paging values and body, and
 * wraps the service result in 200 OK. Actions that check model binding also report validation
 * failures as 200 OK, returning a Response whose Message holds the first binding error.
 */
using System;
using System.Linq;
using System.Web.Http;
using WebApi.Models.ResponseAPI;
using WebApi.Models.WMS;
using WebApi.Services.WMS;

namespace WebApi.Controllers
{
    [RoutePrefix("api/wms")]
    [WebApi.Helpers.AuthFilter]
    public class WMSController : ApiController
    {
        /// <summary>
        /// Paging is not read from the query string here: 1 and 1 go in the positions the other
        /// lookups fill with pageCount and pageNumber.
        /// </summary>
        [HttpPost]
        [Route("consultarEndereco")]
        public IHttpActionResult ConsultarEndereco([FromUri] int cdEmpresa, [FromBody] EnderecoWMS e)
        {
            return Ok(new WMSService().BuscarEndereco(cdEmpresa, 1, 1, e));
        }

        [HttpPost]
        [Route("consultarEnderecosProduto")]
        public IHttpActionResult ConsultarEnderecoDisponiveisProduto([FromUri] int cdEmpresa, [FromUri] int pageCount, [FromUri] int pageNumber, [FromBody] EnderecoProdutoWMS m)
        {
            return Ok(new WMSService().BuscarEnderecosDisponiveis(cdEmpresa, pageCount, pageNumber, m));
        }

        [HttpPost]
        [Route("consultarMovimentacoes")]
        public IHttpActionResult ConsultarMovimentacoes([FromUri] int cdEmpresa, [FromUri] int pageCount, [FromUri] int pageNumber, [FromBody] LancamentoWMS m)
        {
            return Ok(new WMSService().ConsultaMovimentacoes(cdEmpresa, pageCount, pageNumber, m));
        }
        [HttpPost]
        [Route("consultarSaldoEndereco")]
        public IHttpActionResult ConsultarSaldoEndereco([FromUri] int cdEmpresa, [FromUri] int pageCount, [FromUri] int pageNumber, [FromBody] EnderecoProdutoWMS m)
        {
            return Ok(new WMSService().ConsultaSaldoEndereco(cdEmpresa, pageCount, pageNumber, m));
        }

        [HttpPost]
        [Route("transferencia")]
        public IHttpActionResult Transferencia([FromUri] int cdEmpresa, [FromBody] TransferenciaWMS t)
        {
            // Only the invalid path uses this Response; a valid request returns whatever
            // TransferenciaEndereco produces.
            Response r = new Response();
            if (this.ModelState.IsValid)
                return Ok(new WMSService().TransferenciaEndereco(cdEmpresa, t));
            else
            {
                // An invalid ModelState has at least one entry with errors, so First takes the
                // earliest failing field's first error and drops the rest. The message prefers the
                // exception text, such as a failure converting the body, then the validation
                // message, then a fixed fallback.
                var error = this.ModelState.Values.Where(v => v.Errors?.Count > 0).First()?.Errors.First();
                r.Message = error.Exception?.Message ?? error.ErrorMessage ?? "Erro durante a validação das informações";
                // Failures still return HTTP 200, so callers must inspect Message rather than the
                // status code.
                return Ok(r);
            }

        }

        /// <summary>
        /// codigoProdutoKit has no binding attribute, so as a simple type Web API reads it from the
        /// query string.
        /// </summary>
        [HttpPost]
        [Route("picking")]
        public IHttpActionResult picking([FromUri] int cdEmpresa, [FromUri] int CodigoPedidoVenda, [FromBody] TransferenciaWMS t, int codigoProdutoKit)
        {
            Response r = new Response();
            // The user argument is taken from the body's Usuario.Value, not from the query string.
            if (this.ModelState.IsValid)
                return Ok(new WMSService().ExecutaPicking(cdEmpresa, t, CodigoPedidoVenda, t.Usuario.Value, codigoProdutoKit));
            else
            {
                var error = this.ModelState.Values.Where(v => v.Errors?.Count > 0).First()?.Errors.First();
                r.Message = error.Exception?.Message ?? error.ErrorMessage ?? "Erro durante a validação das informações";
                return Ok(r);
            }

        }
        /// <summary>
        /// With no verb attribute and no verb prefix in the name, Web API's convention accepts only
        /// POST here, as for the next two actions.
        /// </summary>
        [Route("pickingSemEndereco")]
        public IHttpActionResult pickingSemEndereco([FromUri] int cdEmpresa, [FromUri] int CodigoPedidoVenda, [FromBody] DadosPicking t, int codigoProdutoKit)
        {
            Response r = new Response();
            if (this.ModelState.IsValid)
                return Ok(new WMSService().ExecutaPickingSemEndereco(cdEmpresa, t, CodigoPedidoVenda, t.Usuario.Value, codigoProdutoKit));
            else
            {
                var error = this.ModelState.Values.Where(v => v.Errors?.Count > 0).First()?.Errors.First();
                r.Message = error.Exception?.Message ?? error.ErrorMessage ?? "Erro durante a validação das informações";
                return Ok(r);
            }
        }
        /// <summary>
        /// Takes the same body type as pickingSemEndereco but passes no kit code.
        /// </summary>
        [Route("atualizaDadosPickingSemEndereco")]
        public IHttpActionResult atualizaDadosPickingSemEndereco([FromUri] int cdEmpresa, [FromUri] int CodigoPedidoVenda, [FromBody] DadosPicking t)
        {
            Response r = new Response();
            if (this.ModelState.IsValid)
                return Ok(new WMSService().AtualizaDadosPickingSemEndereco(cdEmpresa, t, CodigoPedidoVenda, t.Usuario.Value));
            else
            {
                var error = this.ModelState.Values.Where(v => v.Errors?.Count > 0).First()?.Errors.First();
                r.Message = error.Exception?.Message ?? error.ErrorMessage ?? "Erro durante a validação das informações";
                return Ok(r);
            }
        }
        /// <summary>
        /// All inputs come from the query string, so ModelState reflects only conversion failures,
        /// e.g. a non-numeric cdEmpresa.
        /// </summary>
        [Route("VerificaLotePickingSemEndereco")]
        public IHttpActionResult VerificaLotePickingSemEndereco([FromUri] int cdEmpresa, [FromUri] string Lote, [FromUri] int codigoProdutoKit)
        {
            Response r = new Response();
            if (this.ModelState.IsValid)
                return Ok(new WMSService().VerificaLotePickingSemEndereco(cdEmpresa, Lote, codigoProdutoKit));
            else
            {
                var error = this.ModelState.Values.Where(v => v.Errors?.Count > 0).First()?.Errors.First();
                r.Message = error.Exception?.Message ?? error.ErrorMessage ?? "Erro durante a validação das informações";
                return Ok(r);
            }
        }
        /// <summary>
        /// Unlike the other picking calls, no user or kit code is passed separately.
        /// </summary>
        [HttpPost]
        [Route("Encerramentopicking")]
        public IHttpActionResult Encerramentopicking([FromUri] int cdEmpresa, [FromUri] int CodigoPedidoVenda, [FromBody] TransferenciaWMS t)
        {
            Response r = new Response();
            if (this.ModelState.IsValid)
                return Ok(new WMSService().EncerraPicking(cdEmpresa, t, CodigoPedidoVenda));
            else
            {
                var error = this.ModelState.Values.Where(v => v.Errors?.Count > 0).First()?.Errors.First();
                r.Message = error.Exception?.Message ?? error.ErrorMessage ?? "Erro durante a validação das informações";
                return Ok(r);
            }
        }

    }
}
