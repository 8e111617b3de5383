/*
 * Accepts receipt XML uploads and entry-order inserts under api/Recebimento, behind AuthFilter.
 * Each action passes the company code from the query and the body model straight to a new
 * RecebimentoService and returns its result as 200 OK.
 */
using System.Web.Http;
using WebApi.Helpers;
using WebApi.Models.OrdemDeEntrada;
using WebApi.Models.Recebimento;
using WebApi.Services.Recebimento;

namespace WebApi.Controllers
{
    [AuthFilter]
    [RoutePrefix("api/Recebimento")]
    public class RecebimentoController : ApiController
    {
        [Route("enviarXml")]
        [HttpPost]
        public IHttpActionResult EnviarXml([FromUri] int cdEmpresa, [FromBody] EnvioXmlModel m)
        {
            return Ok(new RecebimentoService().EnviarXml(cdEmpresa, m));
        }

        [Route("inserirOrdemEntrada")]
        [HttpPost]
        public IHttpActionResult InserirOrdemEntrada([FromUri] int cdEmpresa, [FromBody] OrdemEntrada o)
        {
            return Ok(new RecebimentoService().InserirOrdemEntrada(cdEmpresa, o));
        }
    }
}
