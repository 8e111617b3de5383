/*
 * Exposes five authenticated GET endpoints under api/DisponibilizacaoDados, one each for sales,
 * billing, financial, client and stock data. Each binds a report-parameters object from the
 * request body plus cdempresa, CNPJ and token from the query string. It then creates a fresh
 * DisponibilizacaoDadosService, calls the matching Buscar method and wraps the result in a 200 OK.
 */
using System.Web.Http;
using WebApi.Helpers;
using WebApi.Models.DisponibilizacaoDados;
using WebApi.Services.DisponibilizacaoDados;

namespace WebApi.Controllers
{
    /// <summary>
    /// AuthFilter on the class runs for every action below.
    /// </summary>
    [AuthFilter]
    [RoutePrefix("api/DisponibilizacaoDados")]
    public class DisponibilizacaoDadosController : ApiController
    {
        /// <summary>
        /// An omitted cdempresa arrives as int.MinValue, and omitted CNPJ and token arrive as null;
        /// the service receives these values unchanged.
        /// </summary>
        [HttpGet]
        [Route("disponibilizaDadosVendas")]
        public IHttpActionResult DisponibilizaDadosVendas([FromBody] DisponibilizaDadosVendas dadosRelatorio, [FromUri] int cdempresa = int.MinValue, [FromUri] string CNPJ = null,[FromUri] string token = null)
        {
            // Nothing is caught here, so an exception from the service reaches the Web API
            // pipeline instead of becoming an OK payload.
            return Ok(new DisponibilizacaoDadosService().BuscarDadosVendas(cdempresa, CNPJ, token, dadosRelatorio));
        }

        [HttpGet]
        [Route("disponibilizaDadosFaturamento")]
        public IHttpActionResult DisponibilizaDadosFaturamento([FromBody] DisponibilizaDadosFaturamento dadosRelatorio, [FromUri] int cdempresa = int.MinValue, [FromUri] string CNPJ = null, [FromUri] string token = null)
        {
            return Ok(new DisponibilizacaoDadosService().BuscarDadosFaturamento(cdempresa, CNPJ, token, dadosRelatorio));
        }

        /// <summary>
        /// Same binding and defaults as the sales endpoint; only the body type and service method
        /// differ.
        /// </summary>
        [HttpGet]
        [Route("disponibilizaDadosFinanceiro")]
        public IHttpActionResult DisponibilizaDadosFinanceiro([FromBody] DisponibilizaDadosFinanceiro dadosRelatorio, [FromUri] int cdempresa = int.MinValue, [FromUri] string CNPJ = null, [FromUri] string token = null)
        {
            return Ok(new DisponibilizacaoDadosService().BuscarDadosFinanceiro(cdempresa, CNPJ, token, dadosRelatorio));
        }

        [HttpGet]
        [Route("disponibilizaDadosClientes")]
        public IHttpActionResult DisponibilizaDadosClientes([FromBody] DisponibilizaDadosClientes dadosRelatorio, [FromUri] int cdempresa = int.MinValue, [FromUri] string CNPJ = null, [FromUri] string token = null)
        {
            return Ok(new DisponibilizacaoDadosService().BuscarDadosClientes(cdempresa, CNPJ, token, dadosRelatorio));
        }

        [HttpGet]
        [Route("disponibilizaDadosEstoque")]
        public IHttpActionResult DisponibilizaDadosEstoque([FromBody] DisponibilizaDadosEstoque dadosRelatorio, [FromUri] int cdempresa = int.MinValue, [FromUri] string CNPJ = null, [FromUri] string token = null)
        {
            // Like the other four actions, this builds a new service instance per call and shares
            // no state between requests.
            return Ok(new DisponibilizacaoDadosService().BuscarDadosEstoque(cdempresa, CNPJ, token, dadosRelatorio));
        }
    }
}
