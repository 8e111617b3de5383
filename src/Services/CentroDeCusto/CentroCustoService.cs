/*
 * Looks up one company's cost centres, optionally under a parent id, and returns them as a list of
 * CentroCustoModel. The company's connection string is written to the ASP.NET session before
 * clsCentroCusto is created and queried.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Web;
using egestao.Negocio;
using WebApi.Helpers;
using WebApi.Models;
using WebApi.Models.CentroCusto;
using WebApi.Models.ResponseAPI;

namespace WebApi.Services.CentroDeCusto
{
    public class CentroCustoService : ICentroCustoService
    {
        const string SERVICO = "Centro de custo";

        public object ConsultarCentroDeCusto(int cdEmpresa, int? idPai)
        {
            var response = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);
                var cCentroCusto = new clsCentroCusto();

                // A null idPai keeps whatever IDCentroCustoPai the new object already holds.
                cCentroCusto.IDCentroCustoPai = idPai ?? cCentroCusto.IDCentroCustoPai;
                DataSet ds = cCentroCusto.PesquisarCentroCusto();

                // With no tables, or after an exception, the method falls through to a default
                // Response; on success it returns an anonymous object, so callers receive two
                // different shapes.
                if (ds.Tables.Count > 0)
                {
                    List<CentroCustoModel> listaCentroDeCusto = Methods.DataTableToList<CentroCustoModel>(ds.Tables[0], false);
                    return new { Sucesso = true, Mensagem = "Centros de custo retornados!", Objeto = listaCentroDeCusto };
                }
            }
            catch (Exception ex)
            {
                string mensagem = "Erro ao consultar os centros de custo";
                Methods.RegistraExecption(SERVICO, mensagem, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);

                // Joins the fixed text and ex.Message with no separator.
                response.Message = mensagem + ex.Message;
            }

            return response;
        }
    }
}
