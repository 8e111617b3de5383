/*
 * Serves the RelatorioClientesInadimplentes report under api/Relatorios as a POST whose body
 * carries the report model. The company code, CNPJ and token come from the query string and go to
 * a new RelatoriosService.
 */
using System.Web.Http;
using WebApi.Models.Relatorios;
using WebApi.Services.Relatorios;

namespace WebApi.Controllers
{
    [RoutePrefix("api/Relatorios")]
    public class RelatoriosController : ApiController
    {
        [Route("clientesInadimplentes")]
        [HttpPost]
        public IHttpActionResult RelatorioClientesInadimplentes([FromUri] int cdEmpresa, [FromUri] string CNPJ, [FromUri] string token,
            [FromBody] RelatorioClientesInadimplentes relatorio)
        {
            return Ok(new RelatoriosService().RelatorioClientesInadimplentes(cdEmpresa, CNPJ, token, relatorio));
        }
    }
}
