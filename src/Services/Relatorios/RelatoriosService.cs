/*
 * Builds the overdue-customers report for one company through a web service call.
 * RelatorioClientesInadimplentes first rejects a missing token, CNPJ, company code or reference
 * date. It then stores the company's database and OLE DB connection strings in the session and
 * checks the token against the CNPJ using the loaded system configuration. Only after that does it
 * run the report query and map its first table to a list. Each outcome goes back in a response
 * object whose Status and Message describe it, instead of an exception reaching the caller.
 */
using egestao.Negocio;
using System;
using System.Data;
using WebApi.Models;
using static WebApi.Models.ResponseAPI.ResponseRelatorios;
using System.Reflection;
using WebApi.Helpers;
using System.Linq;
using System.Web;
using egestao.Paginas.Externo;
using System.Web.UI;
using WebApi.Models.Relatorios;

namespace WebApi.Services.Relatorios
{
    public class RelatoriosService : egestao.Ipadraopagina, IRelatoriosService
    {
        /// <summary>
        /// Writes service log entries when the company lookup fails or the token and CNPJ do not
        /// match.
        /// </summary>
        private eGestaoIntegracaoSystax objLog = new eGestaoIntegracaoSystax();

        /// <summary>
        /// Service name recorded with any unexpected error through Methods.RegistraExecption.
        /// </summary>
        private const string SERVICO = "Relatorios";


        public object RelatorioClientesInadimplentes(int cdEmpresa, string CNPJ, string token, RelatorioClientesInadimplentes relatorioClientesInadimplentes)
        {
            ReponseRelatorioClienteInadinplente resposta = new ReponseRelatorioClienteInadinplente();


            #region Validações de TOKEN, CNPJ, CDEmpresa e DatasReferencia

            if (string.IsNullOrEmpty(token))
            {
                resposta.Status = false;
                resposta.Message = "Token não informado";
                return resposta;
            }
            if (string.IsNullOrEmpty(CNPJ))
            {
                resposta.Status = false;
                resposta.Message = "CNPJ não informado";
                return resposta;
            }
            // int.MinValue marks an absent company code, and the report query below receives the
            // same sentinel for unset optional filters.
            if (cdEmpresa == int.MinValue)
            {
                resposta.Status = false;
                resposta.Message = "Código da Empresa não informado";
                return resposta;
            }
            // A null request object also yields DateTime.MinValue through the null-conditional
            // chain, so a missing body is rejected here with the start-date message.
            if ((relatorioClientesInadimplentes?.DataReferenciaInicio ?? DateTime.MinValue) == DateTime.MinValue)
            {
                resposta.Status = false;
                resposta.Message = "Informe o inicio da Data de Referência para extrair o relatório.";
                return resposta;
            }
            if ((relatorioClientesInadimplentes?.DataReferenciaFim ?? DateTime.MinValue) == DateTime.MinValue)
            {
                resposta.Status = false;
                resposta.Message = "Informe o Fim da Data de Referência para extrair o relatório.";
                return resposta;
            }



            // An unknown company code throws here. It is logged and its text becomes the response
            // message, so validation and the query never run.
            try
            {
                clsECommerce objECommerce = new clsECommerce();
                DataTable stringConexao = objECommerce.PesquisarStringConexao(cdEmpresa);
                if (stringConexao.Rows.Count == 0)
                    throw new Exception("Não existe empresa para o código");


                HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(stringConexao.Rows[0]["ds_banco"]);


                DataTable dtEmpresas = objECommerce.PesquisaTodasEmpresas();

                // Keeps only the company whose cd_empresa_admin equals the requested code. The
                // first match supplies the OLE DB connection string, stored under a separate
                // session key.
                DataRow[] rowsEmpresasOleDb = dtEmpresas.Select("cd_empresa_admin = " + cdEmpresa);

                Page objPage = new Page();
                objPage.Session["v_connectionstringOleDb"] = rowsEmpresasOleDb[0]["ds_banco_oledb"].ToString();
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico(token, cdEmpresa, "INTEGRACAO", 2, DateTime.Now,
                      "Geração de Relatório de clientes inadimplentes.",
                      string.Empty, string.Empty, ex.Message, string.Empty);

                resposta.Status = false;
                resposta.Message = ex.Message;
                return resposta;
            }


            // Quotation marks are removed so values sent wrapped in quotes are validated without
            // them.
            CNPJ = CNPJ.Replace("\"", "");
            token = token.Replace("\"", "");
            #endregion

            try
            {
                clsConfiguracaoSistema clsConf = new clsConfiguracaoSistema();
                // The configuration is loaded once and used both for token validation and for the
                // maps key returned with the report.
                clsConf.Carregar();
                if (!Methods.ValidaTokenCNPJ(token, CNPJ, clsConf))
                {
                    objLog.RegistroLogServico(token, cdEmpresa, "INTEGRACAO", 1, DateTime.Now,
                      "Geração de Relatório de clientes inadimplentes.",
                      string.Empty, string.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", string.Empty);

                    resposta.Status = false;
                    resposta.Message = "Falha na validação das informações, verifique o CNPJ e/ou o TOKEN informados.";
                    return resposta;
                }

                #region Pesquisas
                clsRelatorios relatorio = new clsRelatorios { Consolidado = true };

                // Optional filters left unset reach the query as int.MinValue, DateTime.MinValue,
                // an empty string or ordering 0.
                var dsPesquisaClientesInadimplentes = relatorio.PesquisarClientesInadimplentes(relatorioClientesInadimplentes?.CodigoCliente ?? int.MinValue, relatorioClientesInadimplentes?.DataReferenciaInicio ?? DateTime.MinValue, relatorioClientesInadimplentes?.DataReferenciaFim ?? DateTime.MinValue, relatorioClientesInadimplentes?.CodigoExecutivoConta ?? int.MinValue, relatorioClientesInadimplentes?.CodigoOcorrencia ?? string.Empty, relatorioClientesInadimplentes?.TipoOrdenacao ?? 0, relatorioClientesInadimplentes?.CodigoTipoDocumento ?? int.MinValue, relatorioClientesInadimplentes?.CodigoBanco ?? int.MinValue);


                var dataTable = dsPesquisaClientesInadimplentes.Tables[0];

                var relatorioModelInadimplentes = dataTable.DataTableToList<RelatorioClientesInadimplentes>();
                #endregion
                // A null or empty list gives Status false and the no-information message, even
                // though the query itself succeeded.
                resposta.Status = relatorioModelInadimplentes != null && relatorioModelInadimplentes.Count > 0;
                resposta.Message = resposta.Status ? "Relatório de Clientes inadimplentes gerado" : "Nenhuma informação encontrada.";
                resposta.RelatorioClientesInadinplentes = relatorioModelInadimplentes;
                resposta.LogisticaChaveMapsRoteirizador = clsConf.ChaveGoogleMaps;
                return resposta;
            }
            catch (Exception ex)
            {

                var msg = "Um erro ocorreu durante a geração do relatório de clientes inadimplentes";
                // Records the error with the service and method name, then appends the exception
                // text to the returned message.
                Methods.RegistraExecption(SERVICO, msg, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa: cdEmpresa);
                resposta.Message = $"{msg} - {ex.Message}";
            }

            return resposta;
        }
    }
}
