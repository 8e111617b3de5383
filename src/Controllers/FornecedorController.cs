/*
 * Exposes supplier insert, update, single lookup and paged search under api/Fornecedor, with
 * AuthFilter applied to the whole controller. Each action builds a new FornecedorService for the
 * request and returns its result with 200 OK, whatever value the service gives back.
 */
using System.Web.Http;
using WebApi.Helpers;
using WebApi.Services.Fornecedor;

namespace WebApi.Controllers
{
    [AuthFilter]
    [RoutePrefix("api/Fornecedor")]
    public class FornecedorController : ApiController
    {
        [Route("inserir")]
        [HttpPost]
        public IHttpActionResult InserirFornecedor([FromUri] int cdEmpresa, [FromBody] Models.Fornecedor.Fornecedor f)
        {
            return Ok(new FornecedorService().InserirFornecedor(cdEmpresa, f));
        }

        [Route("alterar")]
        [HttpPut]
        public IHttpActionResult AlterarFornecedor([FromUri] int cdEmpresa, [FromBody] Models.Fornecedor.Fornecedor f)
        {
            return Ok(new FornecedorService().AlterarFornecedor(cdEmpresa, f));
        }

        /// <summary>
        /// Both lookup keys are optional in the query string and reach the service as null when
        /// absent. For example, selecionar?cdEmpresa=1&amp;documento=123 passes cdFornecedor as
        /// null.
        /// </summary>
        [Route("selecionar")]
        [HttpGet]
        public IHttpActionResult SelecionarFornecedor([FromUri] int cdEmpresa, [FromUri] int? cdFornecedor = null, [FromUri] string documento = null)
        {
            return Ok(new FornecedorService().SelecionarFornecedor(cdEmpresa, cdFornecedor, documento));
        }

        /// <summary>
        /// The search is a POST so the filter supplier can travel in the body, while page size and
        /// page number stay in the query.
        /// </summary>
        [Route("selecionarFornecedores")]
        [HttpPost]
        public IHttpActionResult SelecionarFornecedores([FromUri] int cdEmpresa, [FromUri] int pageCount, [FromUri] int pageNumber, [FromBody] Models.Fornecedor.Fornecedor f)
        {
            return Ok(new FornecedorService().SelecionarFornecedores(cdEmpresa, pageCount, pageNumber, f));
        }
    }
}
