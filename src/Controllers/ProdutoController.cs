/*
 * Maps product search, lookup by product number, insert and update under api/Produto, all behind
 * the controller-wide AuthFilter. Each action delegates to a new ProdutoService and answers 200 OK
 * with its result.
 */
using System.Web.Http;
using WebApi.Helpers;
using WebApi.Models.Produtos;
using WebApi.Services.Produto;

namespace WebApi.Controllers
{
    [AuthFilter]
    [RoutePrefix("api/Produto")]
    public class ProdutoController : ApiController
    {
        /// <summary>
        /// buscaApp is a nullable query flag that reaches the service as null when absent. Here
        /// pageNumber precedes pageCount, the opposite of the supplier search.
        /// </summary>
        [Route("buscarProdutosPaginado")]
        [HttpPost]
        public IHttpActionResult BuscarProdutosPaginado([FromUri] int cdEmpresa, [FromUri] int pageNumber, [FromUri] int pageCount, [FromUri] int cdCliente,
            [FromUri] bool? buscaApp, [FromBody] ProdutoModel p)
        {
            return Ok(new ProdutoService().BuscarProdutosPaginado(cdEmpresa, pageNumber, pageCount, cdCliente, buscaApp, p));
        }

        /// <summary>
        /// Looks up a product by nrCdProduto, the product number string, not by the numeric key.
        /// </summary>
        [Route("buscarProduto")]
        [HttpGet]
        public IHttpActionResult BuscarProduto([FromUri] int cdEmpresa, [FromUri] string nrCdProduto)
        {
            return Ok(new ProdutoService().BuscarProduto(cdEmpresa, nrCdProduto));
        }

        [Route("inserir")]
        [HttpPost]
        public IHttpActionResult InserirProduto([FromUri] int cdEmpresa, [FromBody] ProdutoModel p)
        {
            return Ok(new ProdutoService().InserirProduto(cdEmpresa, p));
        }

        [Route("alterar")]
        [HttpPut]
        public IHttpActionResult AlterarProduto([FromUri] int cdEmpresa, [FromBody] ProdutoModel p)
        {
            return Ok(new ProdutoService().AlterarProduto(cdEmpresa, p));
        }
    }
}
