/*
 * Company endpoints under Api/Empresas without AuthFilter. The include, alter and deactivate
 * actions return freshly created result objects unchanged. AtualizaEstoqueFilialeCommerce checks
 * the login token and looks up the company's database and stores it in the session. It then loads
 * e-commerce web-service data into objEcommerce and, when a product code is given, adds that
 * product's publications as "Table1" to the returned DataSet.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Http;
using WebApi.Models;
using egestao.Negocio;

namespace WebApi.Controllers
{
	[RoutePrefix("Api/Empresas")]
	public class EmpresaController : ApiController
	{
		public EmpresaController()
		{

		}

		/// <summary>
		/// Instance state: CarregaDadosWebService fills DadosWebService on this object, and later
		/// steps read it, so that call must come first.
		/// </summary>
		egestao.Negocio.clsECommerce objEcommerce = new egestao.Negocio.clsECommerce();
		egestao.Paginas.Externo.eGestaoIntegracaoSystax objLog = new egestao.Paginas.Externo.eGestaoIntegracaoSystax();

		[AcceptVerbs("POST")]
		public ClasseRetornoEmpresa IncluirEmpresa(EmpresaModel Empresa, string CNPJ, string token, int codigoEmpresa)
		{
			ClasseRetornoEmpresa objRetorno = new ClasseRetornoEmpresa();

			return objRetorno;

		}

		[AcceptVerbs("PUT")]
		public ClasseRetornoEmpresa AlterarEmpresa(EmpresaModel Empresa, string CNPJ, string token, int codigoEmpresa, int codigoEmpresaAlterada)
		{
			ClasseRetornoEmpresa objRetorno = new ClasseRetornoEmpresa();
		
			return objRetorno;

		}

		[AcceptVerbs("PUT")]
		public ClasseRetorno DesativarEmpresa(string CNPJ, string token, int codigoEmpresa, int codigoEmpresaASerDesabiitada)
		{
			ClasseRetorno objRetorno = new ClasseRetorno();


			return objRetorno;

		}

		#region comercial

		#region Estoque

		/// <summary>
		/// Metodo que retorna os estoques de determinar cadastro de filial na empresa com a plataforma
		/// </summary>
		/// <param name="token"></param>
		/// <param name="codigoEmpresa"></param>
		/// <param name="codigoProduto"></param>
		/// <returns></returns>
		[AcceptVerbs("GET")]
		public DataSet AtualizaEstoqueFilialeCommerce(string token,  int codigoEmpresa, int codigoProduto)
		{
			// The token is checked before anything else; a failed check ends the request with 401
			// before any database lookup.
			if (!clsBase.ValidateLoginToken(token).DeserializedClass.ResponseStatus)
				throw new HttpResponseException(System.Net.HttpStatusCode.Unauthorized);

			// int.MinValue serves as the "not given" value; this plain Exception reaches the
			// client as a server error, not as 400.
			if (codigoEmpresa == int.MinValue)
				throw new Exception("Código empresa não informado.");

			DataSet ds = new DataSet();

			//Conecta na empresa
			try
			{
				// An empty result throws inside the try, so it is logged and rethrown as the
				// generic message below.
				DataTable dt = objEcommerce.PesquisarStringConexao(codigoEmpresa);

				if (dt.Rows.Count == 0)
					throw new Exception("Não existe empresa para o código");

				// HttpContext.Current.Session is null unless session state is enabled for this
				// request, in which case this line throws.
				HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dt.Rows[0]["ds_banco"]);
			}
			catch(Exception ex)
			{
				// Every failure, including the missing-company case, is logged with its original
				// message; the caller sees only the generic text that follows.
				objLog.RegistroLogServico("aqRGggxrATGT9w1bqJ5GFat8H7CECZ//", codigoEmpresa, "INTEGRACAO RETORNO MELI", 2, DateTime.Now, "Erro consulta ao banco.", string.Empty, string.Empty, ex.Message, "");
				throw new Exception("Erro a Procurar a Empresa");
			}

			DataTable dtDadosPlataformaEcommerce = new DataTable();

			// Takes int.MinValue as its argument; the result is read back from DadosWebService
			// rather than returned.
			objEcommerce.CarregaDadosWebService(int.MinValue);

			clsParametrosEcommerce objPlataformaEcommerce = new clsParametrosEcommerce();

			dtDadosPlataformaEcommerce = objEcommerce.DadosWebService;

			// Only the first row is used; with no rows the parameters object stays as constructed,
			// and its plataformaEcommerce is still passed below.
			if (dtDadosPlataformaEcommerce.Rows.Count > 0)
			{
				objPlataformaEcommerce.Carregar(Convert.ToInt32(dtDadosPlataformaEcommerce.Rows[0]["cd_dados_integracao_ecommerce"]));
			}

			DataTable dtDadosFilial = new DataTable();

			// Merge copies the web-service table into ds, so it is always the first table
			// returned.
			ds.Merge(objEcommerce.DadosWebService);

			// With codigoProduto at int.MinValue the publications step is skipped and ds holds
			// only the web-service data.
			if (codigoProduto != int.MinValue)
			{
				dtDadosFilial = objEcommerce.SelecionaPublicacoes(codigoProduto, objPlataformaEcommerce.plataformaEcommerce, int.MinValue);

				// A DataTable can belong to only one DataSet, so a detached copy is added instead
				// of the returned table.
				DataTable dt = dtDadosFilial.Copy();

				// A fixed name lets callers find the publications table and keeps it from clashing
				// with the merged table's name.
				dt.TableName = "Table1";

				ds.Tables.Add(dt);
			}

			return ds;
		}

		#endregion 

		#region Metodos Auxiliares

		/// <summary>
		/// Maps accented vowels and cedilla to plain letters, removes tabs and newlines, replaces
		/// degree and ordinal signs with colons and turns acute marks and apostrophes into spaces;
		/// "Conexão d'Água" becomes "Conexao d Agua".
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
			Campo = Campo.Replace("´´", " ").Replace("´", " ");
			Campo = Campo.Replace("''", " ").Replace("'", " ");
			return Campo;
		}

		/// <summary>
		/// Gives "&amp;nbsp;" for empty values, otherwise "#,##0" followed by a point and
		/// intDecimais zeros; 3 decimals and 5.5 give "5.500" under en-US.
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
		/// Returns true for DBNull and for MinValue sentinels of Double, Decimal, Int32, Int64 and
		/// DateTime. Boolean is never empty, and any other type counts as empty when its ToString()
		/// is "".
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
		#endregion
	}
}
