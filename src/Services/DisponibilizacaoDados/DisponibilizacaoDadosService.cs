/*
 * Serves five BI data exports: sales, financial, billing, customers and stock. Every method runs
 * the same sequence. It rejects a missing token, CNPJ or company code, then looks up the company's
 * connection string by code and stores it in the HTTP session. Next it loads system configuration
 * and checks the token against the CNPJ, then finds the company's row among all companies. Finally
 * it runs the matching report query and maps the result rows to a typed list inside a response
 * object. The customers export differs by building nested executives, addresses, people and phones
 * from a five-table DataSet instead of a single table.
 */
using egestao.Paginas.Externo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using WebApi.Helpers;
using WebApi.Models.DisponibilizacaoDados;
using WebApi.Models.ResponseAPI;

namespace WebApi.Services.DisponibilizacaoDados
{
    /// <summary>
    /// Each public method returns its result typed as object, though the value is the method's own
    /// response type. Callers must cast or serialize it rather than rely on a shared base. The only
    /// per-instance state is the log helper; the connection string travels through the HTTP session
    /// instead of through fields.
    /// </summary>
    public class DisponibilizacaoDadosService : egestao.Ipadraopagina, IDisponibilizaDadosService
    {
        /// <summary>
        /// Passed as the service name to Methods.RegistraExecption in every method's final catch,
        /// so all unexpected failures from this class are grouped under one label.
        /// </summary>
        private const string SERVICO = "DisponibilizacaoDados";
        /// <summary>
        /// Created once per service instance and shared by all five methods. It writes the log
        /// entries for a failed company lookup and for a failed token/CNPJ check, using the same
        /// fixed first argument each time.
        /// </summary>
        private eGestaoIntegracaoSystax objLog = new eGestaoIntegracaoSystax();

        /// <summary>
        /// Returns a ResponseDisponibilizacaoDadosVendas. Status is true only when the sales query
        /// yields at least one row. Message carries either a success text, "not found" text, a
        /// validation message or an error description. dadosRelatorio may be null: every filter
        /// then falls back to empty text, null dates or Int32.MinValue paging.
        /// </summary>
        public object BuscarDadosVendas(int cdEmpresa, string CNPJ, string token, DisponibilizaDadosVendas dadosRelatorio)
        {
            // A single response object is reused on every exit path, so fields set early, such as
            // Message, remain unless a later step overwrites them.
            ResponseDisponibilizacaoDadosVendas response = new ResponseDisponibilizacaoDadosVendas();

            #region PRÉ-VALIDAÇÃO

            // The three pre-checks run before any database access, in order token, CNPJ, company
            // code. Only the first failing check is reported: a call with both token and CNPJ
            // empty returns "Token não informado".
            if (string.IsNullOrEmpty(token))
            {
                response.Status = false;
                response.Message = "Token não informado";
                return response;
            }

            if (string.IsNullOrEmpty(CNPJ))
            {
                response.Status = false;
                response.Message = "CNPJ não informado";
                return response;
            }

            // Int32.MinValue is treated as "company code not supplied"; any other value, including
            // 0 or negatives, passes here and is left to the lookup below to reject.
            if (cdEmpresa == Int32.MinValue)
            {
                response.Status = false;
                response.Message = "Código da Empresa não informado";
                return response;
            }

            #endregion

            // This block must run before the validation block. It places the company's connection
            // string in the session under v_connectionstring before the configuration load,
            // company list and report query are made in the same request.
            try
            {
                egestao.Negocio.clsECommerce clsEcomerce = new egestao.Negocio.clsECommerce();
                System.Data.DataTable dataTable = clsEcomerce.PesquisarStringConexao(cdEmpresa);
                // An empty result is turned into an exception on purpose, so a missing company
                // shares the catch below with real lookup errors and returns the same way.
                if (dataTable.Rows.Count == 0) throw new Exception("Não existe empresa para o código");
                // Only the first row's ds_banco column is used. Convert.ToString turns a DBNull
                // value into an empty string rather than throwing. If HttpContext.Current is null,
                // outside a web request, the resulting exception is caught and logged below.
                HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dataTable.Rows[0]["ds_banco"]);
            }
            catch (Exception e)
            {
                // Logs the lookup failure with the exception text, then returns immediately. No
                // token validation or report query is attempted for an unknown or unreadable
                // company.
                this.objLog.RegistroLogServico(
                    "aqRGggxrATGT9w1bqJ5GFat8H7CECZ//",
                    cdEmpresa,
                    "INTEGRACAO",
                    2,
                    DateTime.Now,
                    "Disponibilização de Dados de Vendas BI.",
                    string.Empty,
                    string.Empty,
                    e.Message,
                    string.Empty);

                // Message is the raw exception text; for a missing company that is "Não existe
                // empresa para o código".
                response.Status = false;
                response.Message = e.Message;
                return response;
            }

            #region VALIDAÇÃO API

            // Strips double quotes from the CNPJ and token before validation, so a value sent as
            // "\"12345\"" is compared as 12345. The emptiness checks above ran on the unstripped
            // values, so a token of only quotes reaches validation as an empty string.
            CNPJ = CNPJ.Replace("\"", "");
            token = token.Replace("\"", "");

            try
            {
                // Carregar is called before the configuration object is handed to ValidaTokenCNPJ,
                // which receives it as a parameter alongside the cleaned token and CNPJ.
                egestao.Negocio.clsConfiguracaoSistema clsConfiguracaoSistema = new egestao.Negocio.clsConfiguracaoSistema();
                clsConfiguracaoSistema.Carregar();

                // A failed check is logged through objLog with a fixed description and returns a
                // generic message that does not say which of token or CNPJ was wrong.
                if (!Methods.ValidaTokenCNPJ(token, CNPJ, clsConfiguracaoSistema))
                {
                    this.objLog.RegistroLogServico(
                        "aqRGggxrATGT9w1bqJ5GFat8H7CECZ//",
                        cdEmpresa,
                        "INTEGRACAO",
                        1,
                        DateTime.Now,
                        "Disponibilização de Dados de Vendas BI.",
                        string.Empty,
                        string.Empty,
                        "Conjunto de informações – Código da empresa / Token / CNPJ inválidos",
                        string.Empty);

                    response.Status = false;
                    response.Message = "Falha na validação das informações, verifique o CNPJ e/ou o TOKEN informados.";
                    return response;
                }

                // Loads every company and filters in memory. For cdEmpresa 42 the DataTable filter
                // string becomes "cd_empresa_admin = 42".
                egestao.Negocio.clsAlertaEmail clsAlertaEmail = new egestao.Negocio.clsAlertaEmail();
                System.Data.DataTable dtEmpresas = clsAlertaEmail.PesquisaTodasEmpresas();
                System.Data.DataRow[] dataRowArray = dtEmpresas.Select("cd_empresa_admin = " + cdEmpresa);

                // When no company row matches, nothing else is set and execution falls through to
                // the final return with the response as constructed. No log entry is written for
                // this case.
                if (dataRowArray.Length != 0)
                {
                    egestao.Negocio.clsRelatorios clsRelatorios = new egestao.Negocio.clsRelatorios();
                    // Null-conditional access lets a null dadosRelatorio mean "no filters". Text
                    // filters become empty strings and dates stay null.
                    string cpf = dadosRelatorio?.Cpf ?? string.Empty;
                    string cnpj = dadosRelatorio?.Cnpj ?? string.Empty;
                    DateTime? dataVendaDe = dadosRelatorio?.DataPedidoVendaDe;
                    DateTime? dataVendaAte = dadosRelatorio?.DataPedidoVendaAte;
                    string codigoProduto = dadosRelatorio?.CodigoProduto ?? string.Empty;
                    // Unlike the other text filters, the site order code has no empty-string
                    // fallback and may reach the query as null.
                    string codigoPvSite = dadosRelatorio?.CodigoPVSite;
                    string statusPvSite = dadosRelatorio?.StatusPV ?? string.Empty;
                    // Missing paging values are passed as Int32.MinValue, the same "not supplied"
                    // marker used for the company code, leaving the report method to decide how to
                    // page.
                    int pageNumber = dadosRelatorio?.PageNumber ?? Int32.MinValue;
                    int pageCount = dadosRelatorio?.PageCount ?? Int32.MinValue;

                    // The final argument is the matched company's ds_pasta value taken from the
                    // first row of the in-memory filter, read as text with ToString.
                    System.Data.DataTable dtRelatorio = clsRelatorios.RelatorioDisponibilizacaoDadosVendasBI(
                        cpf,
                        cnpj,
                        dataVendaDe,
                        dataVendaAte,
                        codigoProduto,
                        codigoPvSite,
                        statusPvSite,
                        pageNumber,
                        pageCount,
                        dataRowArray[0]["ds_pasta"].ToString());

                    // Rows are converted into a list of DisponibilizaDadosRelatorioVendas by
                    // Methods.DataTableToList, passing true as its second argument.
                    List<DisponibilizaDadosRelatorioVendas> relatorioClientes = Methods.DataTableToList<DisponibilizaDadosRelatorioVendas>(dtRelatorio, true);

                    // Status reflects only whether rows came back: 3 rows gives true with the
                    // "gerado" message; 0 rows or a null list gives false with "Informações não
                    // encontradas".
                    response.Status = relatorioClientes != null && relatorioClientes.Count != 0;
                    response.Message = (response.Status ? "Relatório de Disponibilização de Dados de Vendas gerado" : "Informações não encontradas");
                    // The list is attached even when empty, so a caller receives an empty
                    // collection rather than a missing one whenever the mapping returned a list.
                    response.RelatorioVendas = relatorioClientes;

                    // The early return only shortens the success path. The empty-result case
                    // reaches the same response through the final return.
                    if (response.Status) return response;
                }
            }
            catch (Exception ex)
            {
                // Any exception after the quote stripping lands here, including failures in
                // configuration loading, token validation, company listing, the query or row
                // mapping.
                string status = "Um erro ocorreu durante a busca para Disponibilização de Dados de Vendas";
                Methods.RegistraExecption(SERVICO, status, System.Reflection.MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                // The detailed cause is appended to a fixed prefix, giving "… de Vendas -
                // <exception message>". Status is not assigned in this catch.
                response.Message = status + " - " + ex.Message;
            }

            #endregion

            // Reached when the company row is missing, when the query found nothing, or after an
            // exception; in each case the response carries whatever this call already set.
            return response;
        }

        /// <summary>
        /// Returns a ResponseDisponibilizacaoDadosFinanceiro through the same pre-check, company
        /// lookup and validation sequence as the sales method. It differs only in the filters and
        /// the report query used.
        /// </summary>
        public object BuscarDadosFinanceiro(int cdEmpresa, string CNPJ, string token, DisponibilizaDadosFinanceiro dadosRelatorio)
        {
            // Status and Message follow the same rules as the sales export. The mapped rows go in
            // RelatorioFinanceiro.
            ResponseDisponibilizacaoDadosFinanceiro response = new ResponseDisponibilizacaoDadosFinanceiro();

            #region PRÉ-VALIDAÇÃO

            if (string.IsNullOrEmpty(token))
            {
                response.Status = false;
                response.Message = "Token não informado";
                return response;
            }

            if (string.IsNullOrEmpty(CNPJ))
            {
                response.Status = false;
                response.Message = "CNPJ não informado";
                return response;
            }

            if (cdEmpresa == Int32.MinValue)
            {
                response.Status = false;
                response.Message = "Código da Empresa não informado";
                return response;
            }

            #endregion

            try
            {
                egestao.Negocio.clsECommerce clsEcomerce = new egestao.Negocio.clsECommerce();
                System.Data.DataTable dataTable = clsEcomerce.PesquisarStringConexao(cdEmpresa);
                if (dataTable.Rows.Count == 0) throw new Exception("Não existe empresa para o código");
                // Same session entry as in every other method. Each call overwrites it with the
                // connection string of the company named in this request.
                HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dataTable.Rows[0]["ds_banco"]);
            }
            catch (Exception e)
            {
                this.objLog.RegistroLogServico(
                    "aqRGggxrATGT9w1bqJ5GFat8H7CECZ//",
                    cdEmpresa,
                    "INTEGRACAO",
                    2,
                    DateTime.Now,
                    "Disponibilização de Dados de Financeiro BI.",
                    string.Empty,
                    string.Empty,
                    e.Message,
                    string.Empty);

                response.Status = false;
                response.Message = e.Message;
                return response;
            }

            #region VALIDAÇÃO API

            // The quote stripping happens after the company lookup, so it affects only the
            // token/CNPJ validation and not the lookup, which uses only cdEmpresa.
            CNPJ = CNPJ.Replace("\"", "");
            token = token.Replace("\"", "");

            try
            {
                egestao.Negocio.clsConfiguracaoSistema clsConfiguracaoSistema = new egestao.Negocio.clsConfiguracaoSistema();
                clsConfiguracaoSistema.Carregar();

                if (!Methods.ValidaTokenCNPJ(token, CNPJ, clsConfiguracaoSistema))
                {
                    this.objLog.RegistroLogServico(
                        "aqRGggxrATGT9w1bqJ5GFat8H7CECZ//",
                        cdEmpresa,
                        "INTEGRACAO",
                        1,
                        DateTime.Now,
                        "Disponibilização de Dados de Financeiro BI.",
                        string.Empty,
                        string.Empty,
                        "Conjunto de informações – Código da empresa / Token / CNPJ inválidos",
                        string.Empty);

                    response.Status = false;
                    response.Message = "Falha na validação das informações, verifique o CNPJ e/ou o TOKEN informados.";
                    return response;
                }

                egestao.Negocio.clsAlertaEmail clsAlertaEmail = new egestao.Negocio.clsAlertaEmail();
                System.Data.DataTable dtEmpresas = clsAlertaEmail.PesquisaTodasEmpresas();
                System.Data.DataRow[] dataRowArray = dtEmpresas.Select("cd_empresa_admin = " + cdEmpresa);

                if (dataRowArray.Length != 0)
                {
                    egestao.Negocio.clsRelatorios clsRelatorios = new egestao.Negocio.clsRelatorios();
                    // The report's own cpf and cnpj filters come from dadosRelatorio and are
                    // separate from the CNPJ parameter, which is used only for authentication.
                    string cpf = dadosRelatorio?.Cpf ?? string.Empty;
                    string cnpj = dadosRelatorio?.Cnpj ?? string.Empty;
                    // Four date ranges are accepted: emission, expected, realized and expense.
                    // Each bound stays null when absent, leaving open-ended ranges to the report
                    // query.
                    DateTime? dataEmissaoDe = dadosRelatorio?.DataEmissaoDe;
                    DateTime? dataEmissaoAte = dadosRelatorio?.DataEmissaoAte;
                    DateTime? dataPrevistaDe = dadosRelatorio?.DataPrevistaDe;
                    DateTime? dataPrevistaAte = dadosRelatorio?.DataPrevistaAte;
                    DateTime? dataRealizadaDe = dadosRelatorio?.DataRealizadaDe;
                    DateTime? dataRealizadaAte = dadosRelatorio?.DataRealizadaAte;
                    DateTime? despesaDe = dadosRelatorio?.DataDespesaDe;
                    DateTime? despesaAte = dadosRelatorio?.DataDespesaAte;
                    string formaPagamento = dadosRelatorio?.FormaPagamento ?? string.Empty;
                    // Sale and purchase order numbers stay nullable ints with no sentinel, unlike
                    // the paging values below that fall back to Int32.MinValue.
                    int? cdVenda = dadosRelatorio?.PedidoVenda;
                    int? cdCompra = dadosRelatorio?.PedidoCompra;
                    string tipoConta = dadosRelatorio?.TipoConta ?? string.Empty;
                    int pageNumber = dadosRelatorio?.PageNumber ?? Int32.MinValue;
                    int pageCount = dadosRelatorio?.PageCount ?? Int32.MinValue;

                    // Argument order must match the report method's signature: sixteen filter
                    // values followed by the company's ds_pasta value. Several adjacent parameters
                    // share type DateTime?, so a swap would still compile.
                    System.Data.DataTable dtRelatorio = clsRelatorios.RelatorioDisponibilizacaoDadosFinanceiroBI(
                        cpf,
                        cnpj,
                        dataEmissaoDe,
                        dataEmissaoAte,
                        dataPrevistaDe,
                        dataPrevistaAte,
                        dataRealizadaDe,
                        dataRealizadaAte,
                        despesaDe,
                        despesaAte,
                        formaPagamento,
                        cdVenda,
                        cdCompra,
                        tipoConta,
                        pageNumber,
                        pageCount,
                        dataRowArray[0]["ds_pasta"].ToString());

                    // Rows become DisponibilizaDadosRelatorioFinanceiro objects; the variable name
                    // is shared with the customers method but holds financial rows here.
                    List<DisponibilizaDadosRelatorioFinanceiro> relatorioClientes = Methods.DataTableToList<DisponibilizaDadosRelatorioFinanceiro>(dtRelatorio, true);

                    response.Status = relatorioClientes != null && relatorioClientes.Count != 0;
                    response.Message = (response.Status ? "Relatório de Disponibilização de Dados do Financeiro gerado" : "Informações não encontradas");
                    response.RelatorioFinanceiro = relatorioClientes;

                    // An empty financial result leaves Status false and is returned by the final
                    // return below with the "not found" message.
                    if (response.Status) return response;
                }
            }
            catch (Exception ex)
            {
                // The exception text is both recorded through RegistraExecption under this
                // method's name and exposed to the caller in Message.
                string status = "Um erro ocorreu durante a busca para Disponibilização de Dados do Financeiro";
                Methods.RegistraExecption(SERVICO, status, System.Reflection.MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message = status + " - " + ex.Message;
            }

            #endregion

            // Single exit for the missing-company, empty-result and exception paths of the
            // financial export.
            return response;
        }

        /// <summary>
        /// Returns a ResponseDisponibilizacaoDadosFaturamento using the shared sequence. Filters
        /// cover customer document, emission dates, product, site order and movement type.
        /// </summary>
        public object BuscarDadosFaturamento(int cdEmpresa, string CNPJ, string token, DisponibilizaDadosFaturamento dadosRelatorio)
        {
            // Results are exposed through RelatorioFaturamento, with Status true only when at
            // least one billing row is mapped.
            ResponseDisponibilizacaoDadosFaturamento response = new ResponseDisponibilizacaoDadosFaturamento();

            #region PRÉ-VALIDAÇÃO

            if (string.IsNullOrEmpty(token))
            {
                response.Status = false;
                response.Message = "Token não informado";
                return response;
            }

            if (string.IsNullOrEmpty(CNPJ))
            {
                response.Status = false;
                response.Message = "CNPJ não informado";
                return response;
            }

            if (cdEmpresa == Int32.MinValue)
            {
                response.Status = false;
                response.Message = "Código da Empresa não informado";
                return response;
            }

            #endregion

            try
            {
                egestao.Negocio.clsECommerce clsEcomerce = new egestao.Negocio.clsECommerce();
                System.Data.DataTable dataTable = clsEcomerce.PesquisarStringConexao(cdEmpresa);
                if (dataTable.Rows.Count == 0) throw new Exception("Não existe empresa para o código");
                HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dataTable.Rows[0]["ds_banco"]);
            }
            catch (Exception e)
            {
                this.objLog.RegistroLogServico(
                    "aqRGggxrATGT9w1bqJ5GFat8H7CECZ//",
                    cdEmpresa,
                    "INTEGRACAO",
                    2,
                    DateTime.Now,
                    "Disponibilização de Dados de Faturamento BI.",
                    string.Empty,
                    string.Empty,
                    e.Message,
                    string.Empty);

                response.Status = false;
                response.Message = e.Message;
                return response;
            }

            #region VALIDAÇÃO API

            // As in the other methods, the cleaned values are used only for validation and are not
            // echoed back in the response.
            CNPJ = CNPJ.Replace("\"", "");
            token = token.Replace("\"", "");

            try
            {
                egestao.Negocio.clsConfiguracaoSistema clsConfiguracaoSistema = new egestao.Negocio.clsConfiguracaoSistema();
                clsConfiguracaoSistema.Carregar();

                if (!Methods.ValidaTokenCNPJ(token, CNPJ, clsConfiguracaoSistema))
                {
                    this.objLog.RegistroLogServico(
                        "aqRGggxrATGT9w1bqJ5GFat8H7CECZ//",
                        cdEmpresa,
                        "INTEGRACAO",
                        1,
                        DateTime.Now,
                        "Disponibilização de Dados de Faturamento BI.",
                        string.Empty,
                        string.Empty,
                        "Conjunto de informações – Código da empresa / Token / CNPJ inválidos",
                        string.Empty);

                    response.Status = false;
                    response.Message = "Falha na validação das informações, verifique o CNPJ e/ou o TOKEN informados.";
                    return response;
                }

                // The company row is required even though the billing filters themselves do not
                // include the company code; only its ds_pasta value is passed on.
                egestao.Negocio.clsAlertaEmail clsAlertaEmail = new egestao.Negocio.clsAlertaEmail();
                System.Data.DataTable dtEmpresas = clsAlertaEmail.PesquisaTodasEmpresas();
                System.Data.DataRow[] dataRowArray = dtEmpresas.Select("cd_empresa_admin = " + cdEmpresa);

                if (dataRowArray.Length != 0)
                {
                    egestao.Negocio.clsRelatorios clsRelatorios = new egestao.Negocio.clsRelatorios();
                    string cpf = dadosRelatorio?.Cpf ?? string.Empty;
                    string cnpj = dadosRelatorio?.Cnpj ?? string.Empty;
                    DateTime? dataEmissaoDe = dadosRelatorio?.DataEmissaoDe;
                    DateTime? dataEmissaoAte = dadosRelatorio?.DataEmissaoAte;
                    string codigoProduto = dadosRelatorio?.CodigoProduto ?? string.Empty;
                    // Left nullable like the sales method's site order code, while
                    // tipoMovimentacao just below falls back to an empty string.
                    string codigoPvSite = dadosRelatorio?.CodigoPVSite;
                    string tipoMovimentacao = dadosRelatorio?.TipoMovimentacao ?? string.Empty;
                    int pageNumber = dadosRelatorio?.PageNumber ?? Int32.MinValue;
                    int pageCount = dadosRelatorio?.PageCount ?? Int32.MinValue;

                    // Nine filter arguments plus the company's ds_pasta value, passed in the order
                    // the billing report method declares them.
                    System.Data.DataTable dtRelatorio = clsRelatorios.RelatorioDisponibilizacaoDadosFaturamentoBI(
                        cpf,
                        cnpj,
                        dataEmissaoDe,
                        dataEmissaoAte,
                        codigoProduto,
                        codigoPvSite,
                        tipoMovimentacao,
                        pageNumber,
                        pageCount,
                        dataRowArray[0]["ds_pasta"].ToString());

                    // Rows become DisponibilizaDadosRelatorioFaturamento objects via the same
                    // generic converter.
                    List<DisponibilizaDadosRelatorioFaturamento> relatorioClientes = Methods.DataTableToList<DisponibilizaDadosRelatorioFaturamento>(dtRelatorio, true);

                    response.Status = relatorioClientes != null && relatorioClientes.Count != 0;
                    response.Message = (response.Status ? "Relatório de Disponibilização de Dados do Faturamento gerado" : "Informações não encontradas");
                    response.RelatorioFaturamento = relatorioClientes;

                    // Success returns here; the empty case continues to the shared final return
                    // carrying "Informações não encontradas".
                    if (response.Status) return response;
                }
            }
            catch (Exception ex)
            {
                // Prefix used both for the RegistraExecption entry and for the Message returned to
                // the caller.
                string status = "Um erro ocorreu durante a busca para Disponibilização de Dados  do Faturamento";
                Methods.RegistraExecption(SERVICO, status, System.Reflection.MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message = status + " - " + ex.Message;
            }

            #endregion

            // Single exit for every billing path that did not return earlier.
            return response;
        }

        /// <summary>
        /// Returns a ResponseDisponibilizacaoDadosClientes. Unlike the other exports, the query
        /// returns a DataSet, and each customer is assembled with nested executives, addresses,
        /// people per address and phones per person. The company row must still exist, but its
        /// ds_pasta value is not passed to this query.
        /// </summary>
        public object BuscarDadosClientes(int cdEmpresa, string CNPJ, string token, DisponibilizaDadosClientes dadosRelatorio)
        {
            // The finished customer list, with nested collections already attached, is stored in
            // RelatorioClientes.
            ResponseDisponibilizacaoDadosClientes response = new ResponseDisponibilizacaoDadosClientes();

            #region PRÉ-VALIDAÇÃO

            if (string.IsNullOrEmpty(token))
            {
                response.Status = false;
                response.Message = "Token não informado";
                return response;
            }

            if (string.IsNullOrEmpty(CNPJ))
            {
                response.Status = false;
                response.Message = "CNPJ não informado";
                return response;
            }

            if (cdEmpresa == Int32.MinValue)
            {
                response.Status = false;
                response.Message = "Código da Empresa não informado";
                return response;
            }

            #endregion

            try
            {
                egestao.Negocio.clsECommerce clsEcomerce = new egestao.Negocio.clsECommerce();
                System.Data.DataTable dataTable = clsEcomerce.PesquisarStringConexao(cdEmpresa);
                if (dataTable.Rows.Count == 0) throw new Exception("Não existe empresa para o código");
                // Same connection string step as the other exports. It must precede the
                // multi-table customer query further down.
                HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dataTable.Rows[0]["ds_banco"]);
            }
            catch (Exception e)
            {
                this.objLog.RegistroLogServico(
                    "aqRGggxrATGT9w1bqJ5GFat8H7CECZ//",
                    cdEmpresa,
                    "INTEGRACAO",
                    2,
                    DateTime.Now,
                    "Disponibilização de Dados de Clientes BI.",
                    string.Empty,
                    string.Empty,
                    e.Message,
                    string.Empty);

                response.Status = false;
                response.Message = e.Message;
                return response;
            }

            #region VALIDAÇÃO API

            // Quote stripping applies only to the authentication values; customer filters come
            // from dadosRelatorio untouched.
            CNPJ = CNPJ.Replace("\"", "");
            token = token.Replace("\"", "");

            try
            {
                egestao.Negocio.clsConfiguracaoSistema clsConfiguracaoSistema = new egestao.Negocio.clsConfiguracaoSistema();
                clsConfiguracaoSistema.Carregar();

                if (!Methods.ValidaTokenCNPJ(token, CNPJ, clsConfiguracaoSistema))
                {
                    this.objLog.RegistroLogServico(
                        "aqRGggxrATGT9w1bqJ5GFat8H7CECZ//",
                        cdEmpresa,
                        "INTEGRACAO",
                        1,
                        DateTime.Now,
                        "Disponibilização de Dados de Clientes BI.",
                        string.Empty,
                        string.Empty,
                        "Conjunto de informações – Código da empresa / Token / CNPJ inválidos",
                        string.Empty);

                    response.Status = false;
                    response.Message = "Falha na validação das informações, verifique o CNPJ e/ou o TOKEN informados.";
                    return response;
                }

                egestao.Negocio.clsAlertaEmail clsAlertaEmail = new egestao.Negocio.clsAlertaEmail();
                System.Data.DataTable dtEmpresas = clsAlertaEmail.PesquisaTodasEmpresas();
                System.Data.DataRow[] dataRowArray = dtEmpresas.Select("cd_empresa_admin = " + cdEmpresa);

                if (dataRowArray.Length != 0)
                {
                    egestao.Negocio.clsRelatorios clsRelatorios = new egestao.Negocio.clsRelatorios();
                    // Name and trade-name filters default to empty strings when dadosRelatorio or
                    // the property is null.
                    string nmRazaoSocial = dadosRelatorio?.RazaoSocial ?? string.Empty;
                    string apelidoNome = dadosRelatorio?.NomeFantasia ?? string.Empty;
                    string cpf = dadosRelatorio?.Cpf ?? string.Empty;
                    string cnpj = dadosRelatorio?.Cnpj ?? string.Empty;
                    DateTime? dataCadastroDe = dadosRelatorio?.DataCadastroDe;
                    DateTime? dataCadastroAte = dadosRelatorio?.DataCadastroAte;
                    string tipoCliente = dadosRelatorio?.TipoCliente ?? string.Empty;
                    string grupoCliente = dadosRelatorio?.GrupoCliente ?? string.Empty;
                    string pais = dadosRelatorio?.Pais ?? string.Empty;
                    // Active status is a nullable bool. A missing value reaches the query as null
                    // rather than false.
                    bool? ativo = dadosRelatorio?.Ativo;
                    int? cdCliente = dadosRelatorio?.CodigoCliente;
                    // The fiscal and region filters have no empty-string fallback and may be
                    // passed as null.
                    string apuracaoFiscal = dadosRelatorio?.ApuracaoFiscal;
                    string regiaoCliente = dadosRelatorio?.RegiaoCliente;
                    int pageNumber = dadosRelatorio?.PageNumber ?? Int32.MinValue;
                    int pageCount = dadosRelatorio?.PageCount ?? Int32.MinValue;
                    // No ds_pasta argument is passed here. The DataSet is read by position: table
                    // 0 holds customers, 1 executives and 2 addresses keyed by codigocliente, 3
                    // people keyed by codigoendereco, and 4 phones keyed by codigopessoa.
                    System.Data.DataSet dsRelatorio = clsRelatorios.RelatorioDisponibilizacaoDadosClientesBI(
                        nmRazaoSocial,
                        apelidoNome,
                        cpf,
                        cnpj,
                        dataCadastroDe,
                        dataCadastroAte,
                        tipoCliente,
                        grupoCliente,
                        pais,
                        ativo,
                        cdCliente,
                        apuracaoFiscal,
                        regiaoCliente,
                        pageNumber,
                        pageCount);

                    // Only table 0 becomes the top-level customer list; the other tables are
                    // joined in memory by the loops below.
                    List<DisponibilizaDadosRelatorioClientes> relatorioClientes = Methods.DataTableToList<DisponibilizaDadosRelatorioClientes>(dsRelatorio.Tables[0], true);

                    // For each customer, child rows are matched by filtering the related tables on
                    // the customer's code. With 100 customers this runs 200 table filters before
                    // counting the address, person and phone lookups.
                    foreach (DisponibilizaDadosRelatorioClientes rel in relatorioClientes)
                    {
                        // The filter interpolates CodigoCliente directly, so customer 15 produces
                        // "codigocliente = 15"; each match is added to that customer's Executivos
                        // collection.
                        foreach (System.Data.DataRow dr in dsRelatorio.Tables[1].Select($"codigocliente = {rel.CodigoCliente}"))
                        {
                            ExecutivosContaRelatorio obj = new ExecutivosContaRelatorio();
                            // Column names are lowercased and rebuilt on every row so
                            // DataRowToObject receives a lowercase list of the table's columns
                            // along with the row.
                            List<string> columns = dsRelatorio.Tables[1].Columns.Cast<System.Data.DataColumn>().Select(column => column.ColumnName.ToLower()).ToList();
                            rel.Executivos.Add(Methods.DataRowToObject<ExecutivosContaRelatorio>(obj, dr, columns, true));
                        }

                        // A new address list is built per customer and replaces Enderecos after
                        // the loop, so addresses from any earlier assignment are not kept.
                        List<EnderecosRelatorio> enderecosRelatorios = new List<EnderecosRelatorio>();
                        foreach (System.Data.DataRow drp in dsRelatorio.Tables[2].Select($"codigocliente = {rel.CodigoCliente}"))
                        {
                            EnderecosRelatorio ep = new EnderecosRelatorio();
                            List<string> columns = dsRelatorio.Tables[2].Columns.Cast<System.Data.DataColumn>().Select(column => column.ColumnName.ToLower()).ToList();

                            List<PessoasRelatorio> pessoasRelatorios = new List<PessoasRelatorio>();
                            // People are matched by the address row's codigoendereco, read as text
                            // with ToString and concatenated into the filter, e.g. "codigoendereco
                            // = 7".
                            foreach (System.Data.DataRow drp3 in dsRelatorio.Tables[3].Select("codigoendereco = " + drp["codigoendereco"].ToString()))
                            {
                                PessoasRelatorio p = new PessoasRelatorio();
                                List<string> columns2 = dsRelatorio.Tables[3].Columns.Cast<System.Data.DataColumn>().Select(column => column.ColumnName.ToLower()).ToList();

                                List<TelefonesRelatorio> telefoneRelatorios = new List<TelefonesRelatorio>();
                                // Phones are matched on each person's codigopessoa the same way,
                                // producing one phone list per person.
                                foreach (System.Data.DataRow drp4 in dsRelatorio.Tables[4].Select("codigopessoa = " + drp3["codigopessoa"].ToString()))
                                {
                                    TelefonesRelatorio t = new TelefonesRelatorio();
                                    List<string> columns3 = dsRelatorio.Tables[4].Columns.Cast<System.Data.DataColumn>().Select(column => column.ColumnName.ToLower()).ToList();
                                    telefoneRelatorios.Add(Methods.DataRowToObject<TelefonesRelatorio>(t, drp4, columns3, true));
                                }

                                // The person is mapped from its row first, and then the phone list
                                // built above is assigned to its Telefones property.
                                pessoasRelatorios.Add(Methods.DataRowToObject<PessoasRelatorio>(p, drp3, columns2, true));
                                p.Telefones = telefoneRelatorios;
                            }

                            // Same order for addresses: map the address row, then attach the
                            // people list gathered for that address.
                            enderecosRelatorios.Add(Methods.DataRowToObject<EnderecosRelatorio>(ep, drp, columns, true));
                            ep.Pessoas = pessoasRelatorios;
                        }

                        // Assigned once per customer after all its addresses are processed; a
                        // customer without address rows gets an empty list.
                        rel.Enderecos = enderecosRelatorios;
                    }

                    // The nesting loops do not change the count, so Status depends only on how
                    // many customers table 0 produced.
                    response.Status = relatorioClientes != null && relatorioClientes.Count != 0;
                    response.Message = (response.Status ? "Relatório de Disponibilização de Dados do Clientes gerado" : "Informações não encontradas");
                    response.RelatorioClientes = relatorioClientes;

                    // Success exits here; an empty customer list falls through with Status false
                    // to the final return.
                    if (response.Status) return response;
                }
            }
            catch (Exception ex)
            {
                // Also catches mapping errors from any of the five tables, such as a missing index
                // in the DataSet.
                string status = "Um erro ocorreu durante a busca para Disponibilização de Dados  do Clientes";
                Methods.RegistraExecption(SERVICO, status, System.Reflection.MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message = status + " - " + ex.Message;
            }

            #endregion

            // Single exit for the customers export when nothing was found, the company row was
            // missing, or an exception occurred.
            return response;
        }

        /// <summary>
        /// Returns a ResponseDisponibilizacaoDadosEstoque via the shared sequence, filtering only
        /// by product attributes and paging. No customer document or date filters apply.
        /// </summary>
        public object BuscarDadosEstoque(int cdEmpresa, string CNPJ, string token, DisponibilizaDadosEstoque dadosRelatorio)
        {
            // Rows are exposed in RelatorioEstoque, with Status true only when the stock query
            // maps at least one row.
            ResponseDisponibilizacaoDadosEstoque response = new ResponseDisponibilizacaoDadosEstoque();

            #region PRÉ-VALIDAÇÃO

            if (string.IsNullOrEmpty(token))
            {
                response.Status = false;
                response.Message = "Token não informado";
                return response;
            }

            if (string.IsNullOrEmpty(CNPJ))
            {
                response.Status = false;
                response.Message = "CNPJ não informado";
                return response;
            }

            if (cdEmpresa == Int32.MinValue)
            {
                response.Status = false;
                response.Message = "Código da Empresa não informado";
                return response;
            }

            #endregion

            try
            {
                egestao.Negocio.clsECommerce clsEcomerce = new egestao.Negocio.clsECommerce();
                System.Data.DataTable dataTable = clsEcomerce.PesquisarStringConexao(cdEmpresa);
                if (dataTable.Rows.Count == 0) throw new Exception("Não existe empresa para o código");
                // Same session connection step; only the first matching row's ds_banco column is
                // used.
                HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dataTable.Rows[0]["ds_banco"]);
            }
            catch (Exception e)
            {
                this.objLog.RegistroLogServico(
                    "aqRGggxrATGT9w1bqJ5GFat8H7CECZ//",
                    cdEmpresa,
                    "INTEGRACAO",
                    2,
                    DateTime.Now,
                    "Disponibilização de Dados de Estoque BI.",
                    string.Empty,
                    string.Empty,
                    e.Message,
                    string.Empty);

                response.Status = false;
                response.Message = e.Message;
                return response;
            }

            #region VALIDAÇÃO API

            // Cleaning happens before the try block; CNPJ and token are non-empty here because the
            // pre-checks already returned otherwise.
            CNPJ = CNPJ.Replace("\"", "");
            token = token.Replace("\"", "");

            try
            {
                egestao.Negocio.clsConfiguracaoSistema clsConfiguracaoSistema = new egestao.Negocio.clsConfiguracaoSistema();
                clsConfiguracaoSistema.Carregar();

                if (!Methods.ValidaTokenCNPJ(token, CNPJ, clsConfiguracaoSistema))
                {
                    this.objLog.RegistroLogServico(
                        "aqRGggxrATGT9w1bqJ5GFat8H7CECZ//",
                        cdEmpresa,
                        "INTEGRACAO",
                        1,
                        DateTime.Now,
                        "Disponibilização de Dados de Estoque BI.",
                        string.Empty,
                        string.Empty,
                        "Conjunto de informações – Código da empresa / Token / CNPJ inválidos",
                        string.Empty);

                    response.Status = false;
                    response.Message = "Falha na validação das informações, verifique o CNPJ e/ou o TOKEN informados.";
                    return response;
                }

                egestao.Negocio.clsAlertaEmail clsAlertaEmail = new egestao.Negocio.clsAlertaEmail();
                System.Data.DataTable dtEmpresas = clsAlertaEmail.PesquisaTodasEmpresas();
                System.Data.DataRow[] dataRowArray = dtEmpresas.Select("cd_empresa_admin = " + cdEmpresa);

                if (dataRowArray.Length != 0)
                {
                    egestao.Negocio.clsRelatorios clsRelatorios = new egestao.Negocio.clsRelatorios();
                    // Every stock text filter falls back to an empty string, so a null
                    // dadosRelatorio sends six empty strings plus Int32.MinValue paging.
                    string codigoProduto = dadosRelatorio?.CodigoProduto ?? string.Empty;
                    string tipoProduto = dadosRelatorio?.TipoProduto ?? string.Empty;
                    string marcaProduto = dadosRelatorio?.MarcaProduto ?? string.Empty;
                    string categoriaProduto = dadosRelatorio?.CategoriaProduto ?? string.Empty;
                    // TipoRegistro is passed in the position the query names produtoServico; the
                    // order here must match the report method's parameter list.
                    string produtoServico = dadosRelatorio?.TipoRegistro ?? string.Empty;
                    string inventario = dadosRelatorio?.Inventario ?? string.Empty;
                    int pageNumber = dadosRelatorio?.PageNumber ?? Int32.MinValue;
                    int pageCount = dadosRelatorio?.PageCount ?? Int32.MinValue;
                    // Six product filters, two paging values and the company's ds_pasta value, in
                    // the stock report method's order.
                    System.Data.DataTable dtRelatorio = clsRelatorios.RelatorioDisponibilizacaoDadosEstoqueBI(
                        codigoProduto,
                        tipoProduto,
                        marcaProduto,
                        categoriaProduto,
                        produtoServico,
                        inventario,
                        pageNumber,
                        pageCount,
                        dataRowArray[0]["ds_pasta"].ToString());

                    // Rows become DisponibilizaDadosRelatorioEstoque objects; the variable name is
                    // reused from the customers method but holds stock rows.
                    List<DisponibilizaDadosRelatorioEstoque> relatorioClientes = Methods.DataTableToList<DisponibilizaDadosRelatorioEstoque>(dtRelatorio, true);

                    response.Status = relatorioClientes != null && relatorioClientes.Count != 0;
                    response.Message = (response.Status ? "Relatório de Disponibilização de Dados do Estoque gerado" : "Informações não encontradas");
                    response.RelatorioEstoque = relatorioClientes;

                    // Only a non-empty result returns here; other outcomes continue to the final
                    // return.
                    if (response.Status) return response;
                }
            }
            catch (Exception ex)
            {
                // Logged under this method's name through RegistraExecption, then appended to
                // Message with the exception text.
                string status = "Um erro ocorreu durante a busca para Disponibilização de Dados do Estoque";
                Methods.RegistraExecption(SERVICO, status, System.Reflection.MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message = status + " - " + ex.Message;
            }

            #endregion

            // Single exit for all stock paths that did not return earlier, including a missing
            // company row and caught exceptions.
            return response;
        }
    }
}
