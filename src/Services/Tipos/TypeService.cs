/*
 * Looks up the entries of one domain type for a company and maps them onto a model type chosen by
 * the caller. The company's connection string is put in the session before clsDominioBase runs its
 * search. Failures are logged and returned as message text, not thrown.
 */
using egestao.Negocio;
using System;
using System.Reflection;
using System.Web;
using WebApi.Helpers;
using WebApi.Models;
using WebApi.Models.ResponseAPI;
using static WebApi.Helpers.Methods;

namespace WebApi.Services.Tipos
{
    public class TypeService : ITypeService
    {
        private const string SERVICO = "Tipo domínio";
        /// <summary>
        /// T must have a parameterless constructor so the row mapping can build one instance per
        /// row of the first result table.
        /// </summary>
        public ResponseTipo<T> ConsultarTipo<T>(clsDominioBase.Tipodominio tipo, int cdEmpresa) where T : new()
        {
            var response = new ResponseTipo<T>();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = GetConnectionStringEmpresa(cdEmpresa);

                var consultaTipo = new clsDominioBase(tipo).Pesquisar();
                if (consultaTipo.Tables.Count > 0)
                {
                    var classList = consultaTipo.Tables[0].DataTableToList<T>(false);
                    // Status is true only when at least one row was mapped, so an empty first
                    // table still says "Tipos retornados!" but with Status false.
                    return new ResponseTipo<T> { Status = classList.Count > 0, Message = "Tipos retornados!", Tipos = classList };
                }
                else
                    response.Message = "Tipos não encontrados!";
            }
            catch (Exception ex)
            {
                var msg = $"Erro durante a consulta do tipo de domínio: {tipo.ToString()} ";
                // The log entry carries the company code; the caller gets the message plus the
                // exception text, with Status left at its default.
                RegistraExecption(SERVICO, msg, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message = $"{msg} - {ex.Message}";
            }

            return response;
        }
    }
}
