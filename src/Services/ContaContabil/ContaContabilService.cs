/*
 * Looks up chart-of-accounts entries and account types for one company and, on success, returns
 * them in anonymous objects carrying Status, Message and the mapped list. Each method first stores
 * the company's connection string in the session under v_connectionstring, then creates a
 * clsContaContabil and maps the returned DataTable rows into models. On an exception the error is
 * logged with the service name, method name and company code. A Response whose Message joins a
 * fixed text with the exception message is then returned instead.
 */
using egestao.Negocio;
using System;
using System.Reflection;
using System.Web;
using WebApi.Helpers;
using WebApi.Models.Banco;
using WebApi.Models.ContaContabil;
using WebApi.Models.ResponseAPI;

namespace WebApi.Services.ContaContabil
{
    public class ContaContabilService : IContaContabilService
    {
        private const string SERVICO = "Conta contábil";


        /// <summary>
        /// Returns the first table of the search mapped to ContaContabilModel. When the search
        /// yields no tables, control falls through and the plain Response is returned with no
        /// message set.
        /// </summary>
        public dynamic ConsultarContasContabeis(int cdEmpresa, int? cdTipoContaContabil, int? cdContaContabilPai)
        {
            var response = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);


                var oclsContaContabil = new clsContaContabil();
                // A null argument keeps whatever value the new object already holds, so only the
                // filters actually supplied change the search.
                oclsContaContabil.IDContaContabilPai = cdContaContabilPai ?? oclsContaContabil.IDContaContabilPai;
                oclsContaContabil.TipoContaContabil = cdTipoContaContabil ?? oclsContaContabil.TipoContaContabil;

                var Result = oclsContaContabil.Pesquisar();

                if (Result.Tables.Count > 0)
                {
                    var ContaContabilModel = Methods.DataTableToList<ContaContabilModel>(Result.Tables[0], false);

                    return new
                    {
                        Status = true,
                        Message = "Contas contábeis retornadas!",
                        ContaContabilModel
                    };
                }
            }
            catch (System.Exception ex)
            {
                var msg = "Erro ao consultar as contas contábeis";
                Methods.RegistraExecption(SERVICO, msg, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message = $"{msg} - {ex.Message}";
            }
            return response;
        }

        public dynamic ConsultarTipoContaContabil(int cdEmpresa)
        {
            var response = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                var oclsContaContabil = new clsContaContabil();
                var tipoContaContabil = Methods.DataTableToList<TipoContaContabilModel>(oclsContaContabil.CarregarTipoContaContabil(), false);

                return new
                {
                    Status = true,
                    Message = "Tipos de contas contábeis retornados!",
                    tipoContaContabil
                };
            }
            catch (System.Exception ex)
            {
                var msg = "Erro ao consultar os tipos de contas contábeis";
                Methods.RegistraExecption(SERVICO, msg, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message = $"{msg} - {ex.Message}";
            }
            return response;
        }
    }
}
