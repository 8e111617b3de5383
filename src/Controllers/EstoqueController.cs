/*
 * Single authenticated POST endpoint that passes a company code and an EstoqueLiquidoProduto body
 * to EstoqueService and returns its net-stock report as OK.
 */
using System.Web.Http;
using WebApi.Helpers;
using WebApi.Models.Estoque;
using WebApi.Services.Estoque;

namespace WebApi.Controllers
{
	[AuthFilter]
	[RoutePrefix("api/Estoque")]
	public class EstoqueController:ApiController
	{
		[HttpPost]
		[Route("relatorioEstoqueLiquido")]
		public IHttpActionResult GerarRelatorioEstoqueLiquido([FromUri]int cdEmpresa, [FromBody]EstoqueLiquidoProduto m)
		{
			return Ok(new EstoqueService().RelatorioEstoqueLiquido(cdEmpresa, m));
		}
	}
}
