/*
 * Builds the net stock report for one company by querying the business layer with an optional
 * product and inventory filter and mapping the first result table into a list of
 * EstoqueLiquidoProduto inside a ResponseEstoque.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Web;
using WebApi.Models.Estoque;
using WebApi.Models.ResponseAPI;

namespace WebApi.Services.Estoque
{
    public class EstoqueService : IEstoqueService
    {
        public const string SERVICO = "Estoque";

        public ResponseEstoque RelatorioEstoqueLiquido(Int32 cdEmpresa, EstoqueLiquidoProduto m)
        {
            ResponseEstoque returnAPI = new ResponseEstoque();

            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Helpers.Methods.GetConnectionStringEmpresa(cdEmpresa);

                // A null m, Produto or Inventario sends Int32.MinValue for that argument, the
                // value these services use for an unset code.
                DataTable dtEstoqueLiquido = new egestao.Negocio.clsRelatorios().RelatorioEstoqueLiquido
                                                 (m?.Produto?.CdProduto ?? Int32.MinValue,
                                                 (Int32)Models.Estoque.TipoConsultaEstoqueLiquido.Filtros,
                                                 m?.Inventario?.CdInventario ?? Int32.MinValue).Tables[0];

                List<EstoqueLiquidoProduto> listEstoqueLiquido = Helpers.Methods.DataTableToList<EstoqueLiquidoProduto>(dtEstoqueLiquido, true);

                // Status is true only for a non-empty list; zero rows give Status false and the
                // not-found message, yet Relatorio still holds that list because the final return
                // hands back this same object.
                returnAPI.Status = listEstoqueLiquido != null && listEstoqueLiquido.Count > 0;
                returnAPI.Message = returnAPI.Status ? "Relatório de estoque líquido gerado" : "Informações não encontradas";
                returnAPI.Relatorio = listEstoqueLiquido;

                if (returnAPI.Status)
                    return returnAPI;
            }
            catch (Exception ex)
            {
                string mensagem = "Erro ao gerar relatório de estoque";

                Helpers.Methods.RegistraExecption(SERVICO, mensagem, MethodBase.GetCurrentMethod().Name, ex);

                returnAPI.Message = $"{mensagem} - {ex.Message}";
            }

            return returnAPI;
        }
    }
}
