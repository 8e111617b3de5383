/*
 * Accounts-payable endpoints under Api/Pagamentos, guarded by AuthFilter, that hand paged and
 * unpaged installment queries, account lookup, insert, update and installment deletion to an
 * IContaPagarService. Insert and update first drop the "Fornecedor" entries from ModelState and
 * validate. On failure they still answer 200 OK, with a Response whose Message holds the first
 * binding or validation error. The private helpers normalize accented text and format money
 * values, treating MinValue sentinels and DBNull as empty.
 */
using System;
using System.Linq;
using System.Web.Http;
using WebApi.Helpers;
using WebApi.Helpers.Extensions;
using WebApi.Models.ContasPagar;
using WebApi.Models.ResponseAPI;
using WebApi.Services.ContasAPagar;

namespace WebApi.Controllers
{
	[RoutePrefix("Api/Pagamentos")]
	[AuthFilter]
	public class DocumentoPagamentoController : ApiController
	{
		/// <summary>
		/// Assigned once in the constructor; Web API builds a controller per request, so this
		/// service is not shared between requests.
		/// </summary>
		private readonly IContaPagarService service;
		public DocumentoPagamentoController()
		{
			service = new ContaPagarService();
		}

		[Route("SelecionarParcelasPaginado")]
		[HttpPost]
        public IHttpActionResult SelecionarParcelasPaginado(
			[FromUri] int cdempresa, 
			[FromUri] int pageNumber, 
			[FromUri] int pageCount, 
			[FromBody] ParcelaFiltro f)
        {
			// A missing body is replaced by an empty ParcelaFiltro so the service never receives a
			// null filter.
			return Ok(service.BuscarParcelasPaginado(cdempresa, pageNumber, pageCount, f ?? new ParcelaFiltro()));
        }

		[Route("SelecionarContaPagar")]
		[HttpGet]
		public IHttpActionResult SelecionarContaPagar([FromUri] int cdempresa, [FromUri] int? cdContaPagar, [FromUri] bool contaPaga)
        {
			// cdContaPagar is nullable and reaches the service as null when the query string omits
			// it.
			return Ok(service.BuscarContaAPagar(cdempresa, cdContaPagar, contaPaga));
		}

		[Route("SelecionarParcelas")]
		[HttpGet]
        public IHttpActionResult SelecionarParcelas([FromUri] int cdempresa, [FromUri] string nrDocumento, [FromUri] bool contaPaga)
        {
			return Ok(service.BuscarParcelas(cdempresa, nrDocumento, contaPaga));
		}

		[Route("InserirContaPagar")]
		[HttpPost]
        public IHttpActionResult InserirContaPagar(
			[FromUri] int cdempresa,
			[FromBody] ContaPagar c)
        {
			var retornoValidacao = new Response();
			// Must run before IsValid so that whatever RemoveSubClass drops for "Fornecedor" no
			// longer counts against validity.
			ModelState.RemoveSubClass("Fornecedor");
			if (ModelState.IsValid)
			{
				return Ok(service.InserirContaAPagar(cdempresa, c));
			}
			else
			{
				// IsValid is false only when some entry has errors, so First() finds one here;
				// only the first error is reported.
				var modelStateError = ModelState.Values.Where(v => v.Errors?.Count > 0).First();
				var modelError = modelStateError.Errors.First();
				// Prefers an exception message, such as a type-conversion failure during binding,
				// over ErrorMessage, then a fixed Portuguese fallback.
				retornoValidacao.Message = modelError.Exception?.Message ?? modelError.ErrorMessage ?? "Erro durante a validação das informações";
			}
			// A validation failure also returns 200 OK, so callers must inspect Message rather
			// than the status code.
			return Ok(retornoValidacao);
		}

		[Route("AlterarContaPagar")]
		[HttpPut]
		public IHttpActionResult AlterarContaPagar(
			[FromUri] int cdempresa,
			[FromBody] ContaPagar c)
		{
			var retornoValidacao = new Response();
			ModelState.RemoveSubClass("Fornecedor");
			if (ModelState.IsValid)
			{
				return Ok(service.AlterarContaAPagar(cdempresa, c));
			}
			else
			{
				var modelStateError = ModelState.Values.Where(v => v.Errors?.Count > 0).First();
				var modelError = modelStateError.Errors.First();
				retornoValidacao.Message = modelError.Exception?.Message ?? modelError.ErrorMessage ?? "Erro durante a validação das informações";
			}
			return Ok(retornoValidacao);
		}

		[Route("ExcluirParcela")]
		[HttpDelete]
		public IHttpActionResult AlterarContaPagar(
			[FromUri] int cdempresa,
			[FromUri] int cdContaPagar,
			[FromUri] int cdParcela,
			[FromUri] int cdUsuario)
		{
			// cdUsuario is passed along to the service together with the installment keys.
			return Ok(service.ApagarParcela(cdempresa, cdContaPagar, cdParcela, cdUsuario));
		}

		private egestao.Negocio.clsECommerce objEcommerce = new egestao.Negocio.clsECommerce();
		private egestao.Paginas.Externo.eGestaoIntegracaoSystax objLog = new egestao.Paginas.Externo.eGestaoIntegracaoSystax();

		#region Metodos Auxiliares

		/// <summary>
		/// Swaps Portuguese accented letters and cedilla for plain letters, removes tabs and
		/// newlines, turns degree and ordinal signs into colons, strips the listed ampersand
		/// sequences and turns acute marks and apostrophes into spaces. For example "Ação's"
		/// becomes "Acao s". A null Campo throws because Replace is called on it.
		/// </summary>
		private string RetiraEspeciais(string Campo)
		{
			Campo = Campo.Replace("ç", "c").Replace("Ç", "C");
			Campo = Campo.Replace("Ã", "A").Replace("ã", "a").Replace("Â", "A").Replace("â", "a").Replace("Á", "A").Replace("á", "a").Replace("À", "A").Replace("à", "a").Replace("Ä", "A").Replace("ä", "a");
			Campo = Campo.Replace("Ê", "E").Replace("ê", "e").Replace("É", "E").Replace("é", "e").Replace("È", "E").Replace("è", "e").Replace("Ë", "E").Replace("ë", "e");
			Campo = Campo.Replace("Î", "I").Replace("î", "i").Replace("Í", "I").Replace("í", "i").Replace("Ì", "I").Replace("ì", "i").Replace("Ï", "I").Replace("ï", "i");
			Campo = Campo.Replace("Õ", "O").Replace("õ", "o").Replace("Ô", "O").Replace("ô", "o").Replace("Ó", "O").Replace("ó", "o").Replace("Ò", "O").Replace("ò", "o").Replace("Ö", "O").Replace("ö", "o");
			Campo = Campo.Replace("Û", "U").Replace("û", "u").Replace("Ú", "U").Replace("ú", "u").Replace("Ù", "U").Replace("ù", "u").Replace("Ü", "U").Replace("ü", "u");
			Campo = Campo.Replace("\t", "").Replace("\n", "");
			Campo = Campo.Replace("°", ":");
			Campo = Campo.Replace("º", ":");
			Campo = Campo.Replace("&amp;amp;", "");
			Campo = Campo.Replace("&amp;amp;", "");
			Campo = Campo.Replace("&amp;&amp;", "");
			// The doubled marks are replaced first, so "´´" yields one space rather than two.
			Campo = Campo.Replace("´´", " ").Replace("´", " ");
			Campo = Campo.Replace("''", " ").Replace("'", " ");
			return Campo;
		}

		/// <summary>
		/// Returns the HTML "&amp;nbsp;" for empty values. Otherwise it builds the pattern "#,##0",
		/// adds a point and one zero per decimal, and formats with the current culture. With
		/// intDecimais 2 the pattern is "#,##0.00", and 1234.5 becomes "1,234.50" under en-US. With
		/// zero or a negative count no point is added and the value is rounded to a whole number.
		/// </summary>
		private string ReturnValueMoney(object obj, int intDecimais)
		{
			string ret = "";
			// Testa se o campo é nulo
			if (IsNull(obj))
			{
				ret = "&nbsp;";
			}

			else
			{
				string Format = "#,##0";
				if (intDecimais > 0)
					Format += ".";
				for (int i = 0; i < intDecimais; i++)
				{
					Format += "0";
				}
				ret = Convert.ToDecimal(obj).ToString(Format);
			}

			return ret;
		}

		/// <summary>
		/// Treats DBNull and each type's MinValue as empty: int.MinValue gives true, 0 gives false.
		/// Booleans are never empty, and other types count as empty when ToString() is "".
		/// </summary>
		private bool IsNull(object obj)
		{
			bool response = false;
			if (obj == System.Convert.DBNull)
			{
				response = true;
			}
			else
			{
				// Switches on the runtime type's short name, such as "Int32", "Decimal" or
				// "DateTime".
				switch (obj.GetType().Name)
				{
					case "Boolean":
						break;
					case "Double":
						double dblAux = Convert.ToDouble(obj);
						response = (dblAux == Double.MinValue);
						break;
					case "Decimal":
						decimal decAux = Convert.ToDecimal(obj);
						response = (decAux == Decimal.MinValue);
						break;
					case "int":
					case "Int32":
						int intAux = (int)obj;
						response = (intAux == Int32.MinValue);
						break;
					case "long":
					case "Int64":
						Int64 lngAux = Convert.ToInt64(obj);
						response = (lngAux == Int64.MinValue);
						break;
					case "DateTime":
						DateTime datAux = (DateTime)obj;
						response = (datAux == DateTime.MinValue);
						break;

					case "string":
						response = (obj == null || obj.ToString() == string.Empty);
						break;
					default:
						response = (obj.ToString() == string.Empty);
						break;
				}

			}

			return response;

		}

		#endregion
	}
}
