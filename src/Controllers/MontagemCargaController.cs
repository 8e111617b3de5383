/*
 * Routes load-assembly requests under api/MontagemCarga to MontagemCargaServices, passing the
 * company code, CNPJ and token from the query string on every call. AuthFilter is set per action
 * here, on incluir, alterar and buscar, so a new action runs it only if it is marked itself. Each
 * action creates a fresh service and returns its result with 200 OK.
 */
using System.Web.Http;
using WebApi.Helpers;
using WebApi.Models;
using WebApi.Services.MontagemCarga;

namespace WebApi.Controllers
{
    [RoutePrefix("api/MontagemCarga")]
    public class MontagemCargaController : ApiController
    {
        [AuthFilter]
        [Route("incluir")]
        [HttpPost]
        public IHttpActionResult IncluirMontagemCarga([FromUri] int cdEmpresa, [FromUri] string CNPJ, [FromUri] string token, [FromBody] MontagemCargaModel mc)
        {
            return Ok(new MontagemCargaServices().IncluirMontagemCarga(cdEmpresa, CNPJ, token, mc));
        }

        [AuthFilter]
        [Route("alterar")]
        [HttpPut]
        public IHttpActionResult AlterarMontagemCarga([FromUri] int cdEmpresa, [FromUri] string CNPJ, [FromUri] string token, [FromBody] MontagemCargaModel mc)
        {
            return Ok(new MontagemCargaServices().AlteraMontagemCarga(cdEmpresa, CNPJ, token, mc));
        }

        /// <summary>
        /// PedidoFaturado is required in the query. pageNumber goes before pageSize, unlike buscar,
        /// where pageCount comes first, and strSortExpression is null when omitted.
        /// </summary>
        [Route("consultarPedidos")]
        [HttpGet]
        public IHttpActionResult ConsultarPedidosMontagemCarga([FromUri] int cdEmpresa, [FromUri] string CNPJ, [FromUri] string token, [FromUri] bool PedidoFaturado,
            [FromUri] int pageNumber, [FromUri] int pageSize, [FromUri] string strSortExpression = null)
        {
            return Ok(new MontagemCargaServices().ConsultaPedidosMontagemCarga(cdEmpresa, CNPJ, token, PedidoFaturado, pageNumber, pageSize, strSortExpression));
        }

        [Route("consultar")]
        [HttpGet]
        public IHttpActionResult ConsultarMontagemCarga([FromUri] int cdEmpresa, [FromUri] string CNPJ, [FromUri] string token, [FromUri] int codigoMontagemCarga)
        {
            return Ok(new MontagemCargaServices().ConsultaMontagemCarga(cdEmpresa, CNPJ, token, codigoMontagemCarga));
        }

        /// <summary>
        /// The search filter arrives in the body as MontagemCargaPesquisa rather than
        /// MontagemCargaModel, and pageCount is passed ahead of pageNumber.
        /// </summary>
        [AuthFilter]
        [Route("buscar")]
        [HttpPost]
        public IHttpActionResult BuscarMontagensCarga([FromUri] int cdEmpresa, [FromUri] string CNPJ, [FromUri] string token, [FromUri] int pageCount,
            [FromUri] int pageNumber, [FromBody] MontagemCargaPesquisa mc)
        {
            return Ok(new MontagemCargaServices().BuscarMontagensCarga(cdEmpresa, CNPJ, token, pageCount, pageNumber, mc));
        }
    }
}
