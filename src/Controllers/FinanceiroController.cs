/*
 * Web API actions let an integration client read receivables, issue a boleto for an order as a PDF
 * or HTML file, re-render one, request its cancellation, read a detailed financial report with
 * attachments, and read a customer's credit figures. Each action keeps one order of steps: reject
 * missing parameters, look up the company by codigoEmpresa and store its ds_banco in the session
 * key v_connectionstring, load clsConfiguracaoSistema and match token and CNPJ, optionally map
 * RegistroAluno to a customer code, then do the work. Failures come back as results with
 * CodigoRetorno 0 or Status false plus a message, and most are also logged through
 * objLog.RegistroLogServico.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http;
using WebApi.Models;
using WebApi.Models.ResponseAPI;
using egestao.Negocio;
using System.Configuration;
using System.Web;
using System.Web.UI.WebControls;
using System.Data;
using NReco.PdfGenerator;
using System.IO;
using System.Web.UI;
using System.ServiceModel;
using Newtonsoft.Json;
using egestao.Paginas.Externo;

namespace WebApi.Controllers
{
    /// <summary>
    /// Only attribute-routed actions pick up this prefix. In this class that is
    /// ConsultarCreditoCliente, reached at Api/Alunos/consultarFinanceiroCliente. The other actions
    /// carry no Route attribute, so their URLs come from convention routing, not from this prefix.
    /// </summary>
    [System.Web.Http.RoutePrefixAttribute("Api/Alunos")]
    public class FinanceiroController : ApiController
    {
        /// <summary>
        /// Receivables helper used by ConsultarDadosFinanceiros for its final query. The connection
        /// lookups in every action build their own local clsECommerce instead. Web API creates a
        /// controller per request, so this instance lives for one request only.
        /// </summary>
        clsECommerce objEcommerce = new clsECommerce();
        /// <summary>
        /// Logger used by every action. The calls pass the company code, a category string, a small
        /// integer, the current time and an operation label, followed by free texts. The final text
        /// carries context such as the customer, order or nosso número of the request, so an entry
        /// can be tied back to the call that wrote it.
        /// </summary>
        eGestaoIntegracaoSystax objLog = new eGestaoIntegracaoSystax();

        /// <summary>
        /// Returns every receivable row that RetornoContaReceberWebservice yields, mapped into
        /// FinanceiroModel and each stamped with CodigoRetorno 1. Any rejection or exception
        /// instead returns a one-item list holding FinaceiroWebservice with CodigoRetorno 0 and the
        /// reason. Callers therefore tell success from failure by inspecting the items, not by the
        /// HTTP status. When RegistroAluno is given it must match a customer, or the call stops
        /// before the receivables query runs.
        /// </summary>
        [System.Web.Http.AcceptVerbs("GET")]
        public List<FinanceiroModel> ConsultarDadosFinanceiros(string CNPJ, string token, int codigoEmpresa, string RegistroAluno = "")
        {
            List<FinanceiroModel> dataSource = new List<FinanceiroModel>();
            // Single entry reused by every failure branch to carry CodigoRetorno 0 and the
            // message; it is added to the list only on failure.
            FinanceiroModel FinaceiroWebservice = new FinanceiroModel();

            #region Tratamentos Inicial

            // Required values are checked in a fixed order, token, then CNPJ, then company, and
            // only the first missing one is reported.
            if (string.IsNullOrEmpty(token))
            {
                FinaceiroWebservice.CodigoRetorno = 0;
                FinaceiroWebservice.MensagemRetorno = "Token não informado";
                dataSource.Add(FinaceiroWebservice);
                return dataSource;
            }

            // CNPJ is only checked for presence here; its content is compared later, after
            // punctuation has been removed from both sides.
            if (string.IsNullOrEmpty(CNPJ))
            {
                FinaceiroWebservice.CodigoRetorno = 0;
                FinaceiroWebservice.MensagemRetorno = "CNPJ não informado";
                dataSource.Add(FinaceiroWebservice);
                return dataSource;
            }

            // int.MinValue serves as the not-informed marker here, the same value the calls below
            // pass for filters they leave unset. A caller passing it explicitly gets this
            // rejection.
            if (codigoEmpresa == int.MinValue)
            {
                FinaceiroWebservice.CodigoRetorno = 0;
                FinaceiroWebservice.MensagemRetorno = "Código da Empresa não informado";
                dataSource.Add(FinaceiroWebservice);
                return dataSource;
            }

            #endregion

            #region DEFINIÇÃO CONEXÃO
            // Connection step, placed before the token check. The company row is looked up by
            // codigoEmpresa alone, and every later configuration and data call in this action runs
            // only after the session entry below has been written.
            try
            {
                clsECommerce objECommerce = new clsECommerce();
                DataTable dtRetorno = objECommerce.PesquisarStringConexao(codigoEmpresa);

                // An unknown company code gives an empty table. Throwing here sends that case
                // through the same catch, log and response path as a failed query, with the thrown
                // text returned as MensagemRetorno.
                if (dtRetorno.Rows.Count == 0) { throw new Exception("Não existe empresa para o código"); }

                // Only the first row's ds_banco is used. If the request has no session,
                // HttpContext.Current.Session is null, the indexer access throws, and the catch
                // reports that exception's message instead.
                HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dtRetorno.Rows[0]["ds_banco"]);
            }
            catch (Exception ex)
            {
                // Errors from the connection step are logged with the exception text and also
                // returned verbatim as MensagemRetorno.
                objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Consulta de Dados Financeiros.", string.Empty, string.Empty, ex.Message, string.Empty);
                FinaceiroWebservice.CodigoRetorno = 0;
                FinaceiroWebservice.MensagemRetorno = ex.Message;
                dataSource.Add(FinaceiroWebservice);
                return dataSource;
            }
            #endregion

            // Quote characters are stripped so a value sent wrapped in quote marks compares equal
            // to the stored one; the emptiness checks above ran on the raw values, so a value made
            // only of quotes passes them and becomes empty here.
            CNPJ = CNPJ.Replace("\"", "");
            token = token.Replace("\"", "");
            RegistroAluno = RegistroAluno.Replace("\"", "");

            #region VALIDAÇÃO TOKEN
            try
            {
                clsConfiguracaoSistema ConfiguracaoSistema = new clsConfiguracaoSistema();
                ConfiguracaoSistema.Carregar();

                // The token must equal TokenIntegracaoAPIeGestao exactly, using ordinal,
                // case-sensitive comparison. Both CNPJs are compared after removing dots, dashes
                // and slashes, so a value written with that punctuation matches the same digits
                // written plain. A null NumeroCnpj makes Replace throw, which the catch below
                // reports as a CodigoRetorno 0 result.
                if (ConfiguracaoSistema.TokenIntegracaoAPIeGestao != token.Replace("\"", "") || ConfiguracaoSistema.NumeroCnpj.Replace(".", "").Replace("-", "").Replace("/", "") != CNPJ.Replace(".", "").Replace("-", "").Replace("/", "").Replace("\"", ""))
                {
                    // The mismatch is logged with the fixed rejection text, which is also
                    // returned, so the response does not say whether token or CNPJ failed.
                    objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Consulta de Dados Financeiros.", string.Empty, string.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", string.Empty);

                    FinaceiroWebservice.CodigoRetorno = 0;
                    FinaceiroWebservice.MensagemRetorno = "Conjunto de informações – Código da empresa / Token / CNPJ inválidos";
                    dataSource.Add(FinaceiroWebservice);
                    return dataSource;
                }
            }
            catch (Exception ex)
            {
                // A configuration load failure, including Carregar itself throwing, is returned
                // with the raw exception message.
                objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Consulta de Dados Financeiros.", string.Empty, string.Empty, ex.Message, string.Empty);
                FinaceiroWebservice.CodigoRetorno = 0;
                FinaceiroWebservice.MensagemRetorno = ex.Message;
                dataSource.Add(FinaceiroWebservice);
                return dataSource;
            }
            #endregion

            #region CASO INFORME REGISTRO DO ALUNO LOCALIZO CODIGO.
            // codigoAluno starts at int.MinValue and changes only when RegistroAluno finds a
            // customer; with no RegistroAluno this block does nothing.
            clsCliente objCliente = new clsCliente();
            int codigoAluno = int.MinValue;

            try
            {
                if (!string.IsNullOrEmpty(RegistroAluno))
                {
                    // Searches customers by registration alone, passing int.MinValue for the code.
                    // No table and an empty first table are handled as the same not-found answer;
                    // when several rows match, the first row's cd_cliente is taken.
                    DataSet dsClienteRegistro = objCliente.Pesquisar(int.MinValue, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, int.MinValue, false, RegistroAluno);

                    if (dsClienteRegistro.Tables.Count == 0)
                    {
                        // codigoAluno is still int.MinValue at this point, so the logged context
                        // reads Aluno: -2147483648 followed by the registration that was searched.
                        objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Consulta Financeira - Consulta de Aluno.", string.Empty, "Aluno Não encontrado", string.Empty, "Aluno: " + codigoAluno + " Registro: " + RegistroAluno);
                        FinaceiroWebservice.CodigoRetorno = 0;
                        FinaceiroWebservice.MensagemRetorno = "Não econtrado aluno com o Registro / Codigo informado.";
                        dataSource.Add(FinaceiroWebservice);
                        return dataSource;
                    }
                    else if (dsClienteRegistro.Tables[0].Rows.Count == 0)
                    {
                        objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Consulta Financeira - Consulta de Aluno.", string.Empty, "Aluno Não encontrado", string.Empty, "Aluno: " + codigoAluno + " Registro: " + RegistroAluno);
                        FinaceiroWebservice.CodigoRetorno = 0;
                        FinaceiroWebservice.MensagemRetorno = "Não econtrado aluno com o Registro / Codigo informado.";
                        dataSource.Add(FinaceiroWebservice);
                        return dataSource;
                    }
                    else
                    {
                        // Convert.ToInt32 throws on a DBNull cd_cliente, and that exception is
                        // reported by the catch below with its own message.
                        codigoAluno = Convert.ToInt32(dsClienteRegistro.Tables[0].Rows[0]["cd_cliente"]);
                    }
                }
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Geração de Boleto - Consulta de Aluno.", string.Empty, string.Empty, ex.Message, "Aluno: " + RegistroAluno);
                FinaceiroWebservice.CodigoRetorno = 0;
                FinaceiroWebservice.MensagemRetorno = ex.Message;
                dataSource.Add(FinaceiroWebservice);
                return dataSource;
            }
            #endregion

            #region CONSULTA FATURAMENTO
            try
            {
                // Everything from here to the return is one try. A failure while mapping a later
                // table leaves rows from earlier tables in the list, and the catch appends the
                // error entry after them.
                DataSet dsFinanceiro = objEcommerce.RetornoContaReceberWebservice(1);

                // Every table in the DataSet contributes, and tables with no rows are skipped.
                // When no table has rows the list is returned empty and the call is still logged
                // as a success, so an empty array is a valid success answer.
                for (int i = 0; i < dsFinanceiro.Tables.Count; i++)
                { 
                    if (dsFinanceiro.Tables[i].Rows.Count > 0)
                    {
                        // Json.NET writes a DataTable as an array of objects keyed by column name.
                        // Deserializing that array fills the FinanceiroModel properties whose
                        // names match the columns; columns with no matching property are ignored.
                        string dt = JsonConvert.SerializeObject(dsFinanceiro.Tables[i]);

                        List<FinanceiroModel> linhas = JsonConvert.DeserializeObject<List<FinanceiroModel>>(dt);
                        // Rows come back without status fields, so each one is stamped here; in a
                        // success answer every item carries CodigoRetorno 1.
                        linhas.ForEach(linha => { linha.CodigoRetorno = 1; linha.MensagemRetorno = "Requisição executada com sucesso"; });
                        dataSource.AddRange(linhas);
                    }
                }

                // The success log runs after the list is complete, so it is written even when the
                // list is empty.
                objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 0, DateTime.Now, "Consulta de Dados Financeiros executada com sucesso.", string.Empty, string.Empty, string.Empty, string.Empty);
                return dataSource;
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Consulta de Dados Financeiros.", string.Empty, string.Empty, ex.Message, string.Empty);
                FinaceiroWebservice.CodigoRetorno = 0;
                FinaceiroWebservice.MensagemRetorno = ex.Message;
                dataSource.Add(FinaceiroWebservice);
                return dataSource;
            }
            #endregion
        }


        /// <summary>
        /// Issues a boleto for one order of one customer. After the shared checks it validates the
        /// due date, resolves the customer, loads the order's receivable parcel, refuses when a
        /// nosso número is already stored, requires an address, generates a nosso número, saves it
        /// on the parcel, renders the boleto HTML and writes it as PDF (tipoRetorno 0) or HTML (any
        /// other value). On success ValorRetorno is the file's application path and
        /// ValorRetornoComplementar the nosso número. A rendering failure clears the saved nosso
        /// número again, so the order can be retried.
        /// </summary>
        [System.Web.Http.AcceptVerbs("GET")]
        public ClasseRetorno GerarBoleto(int codigoAluno, int codigoPedido, string dataVencimento, short tipoRetorno, string CNPJ, string token, int codigoEmpresa, string RegistroAluno = "")
        {
            // Every return path below also sets ValorRetorno and ValorRetornoComplementar;
            // ValorRetornoComplementar2 is set only on success.
            ClasseRetorno dadosRetorno = new ClasseRetorno();
            dadosRetorno.ValorRetornoComplementar = string.Empty;

            #region TRATAMENTOS INICIAIS 
            if (string.IsNullOrEmpty(token))
            {
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = "Token não informado";
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;

                return dadosRetorno;
            }

            if (string.IsNullOrEmpty(CNPJ))
            {
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = "CNPJ não informado";
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;

                return dadosRetorno;
            }

            if (codigoEmpresa == int.MinValue)
            {
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = "Código da Empresa não informado";
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;

                return dadosRetorno;
            }

            // Only null is rejected here. An empty or malformed date passes and is rejected later
            // by DateTime.TryParse, after the connection step.
            if (dataVencimento == null)
            {
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = "Data de Vencimento não informada.";
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;

                return dadosRetorno;
            }

            // Either identifier is enough. A RegistroAluno, when present, is resolved to a
            // customer code later and overrides codigoAluno.
            if (codigoAluno == int.MinValue && string.IsNullOrEmpty(RegistroAluno))
            {
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = "Código do Aluno e Registro do Aluno não informado.";
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;

                return dadosRetorno;
            }

            if (codigoPedido == int.MinValue)
            {
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = "Código ddo pedido não informado";
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;

                return dadosRetorno;
            }

            // short.MinValue is the not-informed marker; 0 selects PDF output and every other
            // value selects HTML.
            if (tipoRetorno == short.MinValue)
            {
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = "Tipo de Retorno não informado";
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;

                return dadosRetorno;
            }

            // dataVencimento is already known to be non-null here. RegistroAluno defaults to an
            // empty string, so Replace has a string to work on when the caller omits it.
            dataVencimento = dataVencimento.Replace("\"", "");
            CNPJ = CNPJ.Replace("\"", "");
            token = token.Replace("\"", "");
            RegistroAluno = RegistroAluno.Replace("\"", "");
            

            #endregion

            #region DEFINIÇÃO CONEXÃO
            // Same connection step as in ConsultarDadosFinanceiros. It comes before the date
            // check, so a malformed date is reported only for a known company.
            try
            {
                clsECommerce objECommerce = new clsECommerce();
                DataTable dtRetorno = objECommerce.PesquisarStringConexao(codigoEmpresa);

                if (dtRetorno.Rows.Count == 0) { throw new Exception("Não existe empresa para o código"); }

                HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dtRetorno.Rows[0]["ds_banco"]);
            }
            catch (Exception ex)
            {
                // The log context joins the customer code and order number, so entries can be
                // matched to one boleto request even before the customer is resolved.
                objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Geração de Boleto.", string.Empty, string.Empty, ex.Message, "Aluno: " + codigoAluno + " Pedido: " + codigoPedido);
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = ex.Message;
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;
                return dadosRetorno;
            }
            #endregion            

            #region VALIDAÇÃO DATA VENCIMENTO
            // DateTime.TryParse without a culture argument uses the server's current culture, so
            // whether a string is read day-first or month-first depends on that culture's pattern.
            DateTime dt;
            if (!DateTime.TryParse(dataVencimento, out dt))
            {
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = "Data de Vencimento com formato inválido, informe um campo data válido.";
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;

                return dadosRetorno;
            }

            // Today's midnight is built as year/month/day text and parsed back, so the comparison
            // ignores the current time. A due date of today passes, with or without a time part,
            // while any earlier day is refused.
            if (Convert.ToDateTime(dataVencimento) < Convert.ToDateTime(DateTime.Now.Year + "/" + DateTime.Now.Month + "/" + DateTime.Now.Day))
            {
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = "Data de Vencimento não pode ser menor que hoje.";
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;

                return dadosRetorno;
            }
            #endregion

            #region VALIDAÇÃO TOKEN
            // Created outside the try because PastaEmpresa is needed after validation, for the
            // logo path, the output folder and the returned path.
            clsConfiguracaoSistema objConfiguracaoSistema = new clsConfiguracaoSistema();
            try
            {
                objConfiguracaoSistema.Carregar();

                // Same token and CNPJ rule as in ConsultarDadosFinanceiros; here the rejection log
                // carries the customer and order for context.
                if (objConfiguracaoSistema.TokenIntegracaoAPIeGestao != token.Replace("\"", "") || objConfiguracaoSistema.NumeroCnpj.Replace(".", "").Replace("-", "").Replace("/", "") != CNPJ.Replace(".", "").Replace("-", "").Replace("/", "").Replace("\"", ""))
                {
                    objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Geração de Boleto.", string.Empty, string.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", "Aluno: " + codigoAluno + " Pedido: " + codigoPedido);

                    dadosRetorno.CodigoRetorno = 0;
                    dadosRetorno.MensagemRetorno = "Conjunto de informações – Código da empresa / Token / CNPJ inválidos";
                    dadosRetorno.ValorRetorno = string.Empty;
                    dadosRetorno.ValorRetornoComplementar = string.Empty;
                    return dadosRetorno;
                }
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Geração de Boleto.", string.Empty, string.Empty, ex.Message, "Aluno: " + codigoAluno + " Pedido: " + codigoPedido);
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = ex.Message;
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;

                return dadosRetorno;
            }
            #endregion

            #region CASO INFORME REGISTRO DO ALUNO LOCALIZO CODIGO.
            clsCliente objCliente = new clsCliente();
            try
            {
                if (!string.IsNullOrEmpty(RegistroAluno))
                {
                    // Unlike ConsultarDadosFinanceiros, this search passes the informed
                    // codigoAluno together with RegistroAluno. Whatever customer is found first
                    // replaces codigoAluno for the rest of the action.
                    DataSet dsClienteRegistro = objCliente.Pesquisar(codigoAluno, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, int.MinValue, false, RegistroAluno);

                    if (dsClienteRegistro.Tables.Count == 0)
                    {
                        objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Geração de Boleto - Consulta de Aluno.", string.Empty, "Aluno Não encontrado", string.Empty, "Aluno: " + codigoAluno + " Registro: " + RegistroAluno);
                        dadosRetorno.CodigoRetorno = 0;
                        dadosRetorno.MensagemRetorno = "Não econtrado aluno com o Registro / Codigo informado.";
                        dadosRetorno.ValorRetorno = string.Empty;
                        dadosRetorno.ValorRetornoComplementar = string.Empty;

                        return dadosRetorno;
                    }
                    else if (dsClienteRegistro.Tables[0].Rows.Count == 0)
                    {
                        // The log message adds (2) to tell the empty-table case from the no-table
                        // case, while the caller sees the same text for both.
                        objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Geração de Boleto - Consulta de Aluno.", string.Empty, "Aluno Não encontrado (2)", string.Empty, "Aluno: " + codigoAluno + " Registro: " + RegistroAluno);
                        dadosRetorno.CodigoRetorno = 0;
                        dadosRetorno.MensagemRetorno = "Não econtrado aluno com o Registro / Codigo informado.";
                        dadosRetorno.ValorRetorno = string.Empty;
                        dadosRetorno.ValorRetornoComplementar = string.Empty;

                        return dadosRetorno;
                    }
                    else
                    {
                        codigoAluno = Convert.ToInt32(dsClienteRegistro.Tables[0].Rows[0]["cd_cliente"]);
                    }
                }
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Geração de Boleto - Consulta de Aluno.", string.Empty, string.Empty, ex.Message, "Aluno: " + codigoAluno + " Pedido: " + codigoPedido);
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = ex.Message;
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;

                return dadosRetorno;
            }
            #endregion

            #region CONSULTA E GERAÇÃO BOLETO
            DataSet dsFinanceiro;
            // Both settings are read outside any try, so a missing ApplicationPath or
            // egestao.caminho.fisico.arquivo key makes AppSettingsReader throw
            // InvalidOperationException. That exception reaches Web API instead of becoming a
            // CodigoRetorno 0 result. PastaEmpresa is appended to endFisico without a separator,
            // so endFisico has to end with one for the folder names to stay apart.
            AppSettingsReader Config = new AppSettingsReader();
            string html = string.Empty;
            string MensagemErro = string.Empty;

            string endApp_PATH = Config.GetValue("ApplicationPath", typeof(string)).ToString();
            string endFisico = Config.GetValue("egestao.caminho.fisico.arquivo", typeof(string)).ToString();

            string Path_Arquivo = string.Empty;
            string nossoNumero = string.Empty;
            string retornoBoleto = string.Empty;

            clsContaReceber contaReceber = new clsContaReceber();

            try
            {
                //Carregando dados da conta a receber cuja parcela está em aberto.
                dsFinanceiro = contaReceber.Pesquisar(codigoAluno, int.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue,
                    DateTime.MinValue, DateTime.MinValue, false, false, string.Empty, -1, -1, string.Empty, 10, 1, " nr_nosso_numero", codigoPedido, int.MinValue,
                    DateTime.MinValue, DateTime.MinValue, false, false, string.Empty, int.MinValue, string.Empty, false, false, false, int.MinValue, int.MinValue,
                    int.MinValue, int.MinValue, DateTime.MinValue, DateTime.MinValue, int.MinValue, false, int.MinValue, int.MinValue, int.MinValue, int.MinValue);

                // Only the first row of the first table is used from here on. When the search
                // matches several parcels, the others are ignored.
                if (dsFinanceiro.Tables.Count > 0)
                {
                    if (dsFinanceiro.Tables[0].Rows.Count > 0)
                    {
                        // A stored nosso número blocks a second boleto. Null and the text 0 both
                        // count as none: a parcel holding 0 continues to generation, while one
                        // holding 12345 is refused with the already-generated message.
                        if (dsFinanceiro.Tables[0].Rows[0]["nr_nosso_numero"] != DBNull.Value)
                        {
                            if (dsFinanceiro.Tables[0].Rows[0]["nr_nosso_numero"].ToString() != "0")
                            {
                                // MensagemErro is still empty here, so this log entry carries only
                                // the context text.
                                objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Geração de Boleto.", string.Empty, MensagemErro, string.Empty, "Aluno: " + codigoAluno + " Pedido: " + codigoPedido);
                                dadosRetorno.CodigoRetorno = 0;
                                dadosRetorno.MensagemRetorno = "Ja existe boleto gerado para esse Aluno nesse pedido.";
                                dadosRetorno.ValorRetorno = string.Empty;
                                dadosRetorno.ValorRetornoComplementar = string.Empty;

                                return dadosRetorno;
                            }
                        }

                        // The address lookup happens only after the duplicate check, so an order
                        // that already has a boleto is refused without it.
                        clsEndereco oEndereco = new clsEndereco();

                        DataTable dtEndereco;
                        int codigoEndereco = int.MinValue;
                        // The customer's first address row supplies cd_endereco. With no rows,
                        // codigoEndereco keeps int.MinValue and the next check stops the action
                        // before anything is written.
                        dtEndereco = oEndereco.Pesquisar(codigoAluno);

                        if (dtEndereco.Rows.Count > 0)
                        {
                            codigoEndereco = Convert.ToInt32(dtEndereco.Rows[0]["cd_endereco"]);
                        }

                        if (codigoEndereco == int.MinValue)
                        {
                            objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Geração de Boleto.", string.Empty, MensagemErro, string.Empty, "Aluno: " + codigoAluno + " Pedido: " + codigoPedido);
                            dadosRetorno.CodigoRetorno = 0;
                            dadosRetorno.MensagemRetorno = "Falha localizando endereço do aluno para geração do boleto.";
                            dadosRetorno.ValorRetorno = string.Empty;
                            dadosRetorno.ValorRetornoComplementar = string.Empty;

                            return dadosRetorno;
                        }

                        clsDominioBanco dominioBanco = new clsDominioBanco();
                        // The nosso número is produced once and reused for the parcel update, the
                        // rendering call, the file name and the response, so all of them refer to
                        // the same boleto.
                        nossoNumero = dominioBanco.GeraNossoNumero(10);
                        // variacaoCarteira comes from the first cell of the first row that
                        // SelecionaBoleto returns for this parcel. An empty result throws
                        // IndexOutOfRangeException, which the outer catch answers with Problema ao
                        // gerar boleto(2) before anything has been saved.
                        string variacaoCarteira = string.Empty;

                        //Selecionando Variação Carteira
                        variacaoCarteira = contaReceber.SelecionaBoleto(10, Convert.ToInt32(dsFinanceiro.Tables[0].Rows[0]["cd_conta_receber_parcela"])).Rows[0][0].ToString();

                        decimal vlrTarifa = -1;
                        // vlr_parcela is read before the parcel is updated and becomes the amount
                        // argument of VisualizarBoleto. A DBNull value makes Convert.ToDecimal
                        // throw into the outer catch, still before any write.
                        vlrTarifa = Convert.ToDecimal(dsFinanceiro.Tables[0].Rows[0]["vlr_parcela"]);

                        //Salvando dados em conta_receber_parcela na tabela do aluno.
                        contaReceber.AtualizaBoletoIndividual(Convert.ToInt32(dsFinanceiro.Tables[0].Rows[0]["cd_conta_receber_parcela"]), Convert.ToDateTime(dataVencimento), 10, nossoNumero.ToString(), codigoEndereco, variacaoCarteira, -1);

                        //Processamento do boleto.
                        try
                        {
                            // Rendering happens after the parcel already holds the new nosso
                            // número, so both failure paths below write the parcel again with a
                            // null nosso número. VisualizarBoleto returns an error text that is
                            // empty on success and fills html and retornoBoleto through its ref
                            // parameters.
                            MensagemErro = contaReceber.VisualizarBoleto(10, codigoAluno, Convert.ToDateTime(dataVencimento), vlrTarifa, nossoNumero, variacaoCarteira.ToString(), Convert.ToInt32(dsFinanceiro.Tables[0].Rows[0]["cd_conta_receber_parcela"]), false, -1, Convert.ToInt32(dsFinanceiro.Tables[0].Rows[0]["cd_conta_receber"]), codigoEmpresa, false, objConfiguracaoSistema.PastaEmpresa, "empresas/" + objConfiguracaoSistema.PastaEmpresa + "/images/logo.jpg", endApp_PATH, -1, @"C:\inetpub\wwwroot\e-Gestao\Dados\Sistema\Empresas\", int.MinValue, string.Empty, ref html, ref retornoBoleto);
                        }
                        catch (Exception ex)
                        {
                            //o boleto não saiu: a parcela volta a ficar sem nosso número
                            contaReceber.AtualizaBoletoIndividual(Convert.ToInt32(dsFinanceiro.Tables[0].Rows[0]["cd_conta_receber_parcela"]), Convert.ToDateTime(dataVencimento), 10, null, codigoEndereco, variacaoCarteira, -1);
                            // If the clearing update itself throws, control leaves this catch for
                            // the outer one, which answers Problema ao gerar boleto(2) and leaves
                            // the parcel as the earlier update left it.
                            objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Geração de Boleto - Visualização.", string.Empty, ex.Message, string.Empty, "Aluno: " + codigoAluno + " Pedido: " + codigoPedido);
                            dadosRetorno.CodigoRetorno = 0;
                            dadosRetorno.MensagemRetorno = "Problema ao gerar boleto.";
                            dadosRetorno.ValorRetorno = string.Empty;
                            dadosRetorno.ValorRetornoComplementar = string.Empty;

                            return dadosRetorno;
                        }

                        // A non-empty returned text counts as failure even though no exception was
                        // raised. The parcel is cleared the same way, and the text goes back to
                        // the caller with a period appended.
                        if (MensagemErro != string.Empty)
                        {
                            contaReceber.AtualizaBoletoIndividual(Convert.ToInt32(dsFinanceiro.Tables[0].Rows[0]["cd_conta_receber_parcela"]), Convert.ToDateTime(dataVencimento), 10, null, codigoEndereco, variacaoCarteira, -1);
                            objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Consulta de Boleto.", string.Empty, MensagemErro, string.Empty, "Aluno: " + codigoAluno + " Pedido: " + codigoPedido);
                            dadosRetorno.CodigoRetorno = 0;
                            dadosRetorno.MensagemRetorno = MensagemErro + ".";
                            dadosRetorno.ValorRetorno = string.Empty;
                            dadosRetorno.ValorRetornoComplementar = string.Empty;

                            return dadosRetorno;
                        }

                        // RetiraEspeciais runs first because it removes tabs and line feeds. The
                        // marker in the next Replace is a single line, so it can only match HTML
                        // that has been flattened this way.
                        html = RetiraEspeciais(html);
                        // Drops the print button and the Corte Aqui cut line, keeping the closing
                        // form tag. If the rendered markup differs from the marker by even one
                        // character, nothing is replaced and the HTML is kept as rendered.
                        html = html.Replace("<input class=\"no-print\" type=\"button\" value=\"Clique aqui para imprimir\" onclick=\"window.print();return false;\" /> </form> <table border=0 cellpadding=0 cellspacing=0 width=640><tr><td nowrap height=25 valign=bottom><font face=\"Times New Roman\" size=1>---------------------------------------------------------------------------------------------------------------------------------------------------------------- Corte Aqui ------------------------------</font></td></tr></table>", "</form>");
                    }
                    else
                    {
                        // The search returned a table without rows: no receivable parcel matched
                        // this customer and order.
                        objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Geração de Boleto else 1.", string.Empty, string.Empty, string.Empty, "Aluno: " + codigoAluno + " Pedido: " + codigoPedido);
                        dadosRetorno.CodigoRetorno = 0;
                        dadosRetorno.MensagemRetorno = "Não encontrado financeiro do pedido para o aluno informado.";
                        dadosRetorno.ValorRetorno = string.Empty;
                        dadosRetorno.ValorRetornoComplementar = string.Empty;

                        return dadosRetorno;
                    }
                }
                else
                {
                    // The search returned no table at all. The caller gets the same text as for an
                    // empty table; only the log label tells the two apart.
                    objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Geração de Boleto else 2.", string.Empty, string.Empty, string.Empty, "Aluno: " + codigoAluno + " Pedido: " + codigoPedido);
                    dadosRetorno.CodigoRetorno = 0;
                    dadosRetorno.MensagemRetorno = "Não encontrado financeiro do pedido para o aluno informado.";
                    dadosRetorno.ValorRetorno = string.Empty;
                    dadosRetorno.ValorRetornoComplementar = string.Empty;

                    return dadosRetorno;
                }
            }
            catch (Exception ex)
            {
                // Catches everything between the search and the HTML cleanup that the inner
                // branches did not handle, including failures of the clearing updates. Its message
                // carries (2) to set it apart from the rendering failure text.
                objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Geração de Boleto geral 3.", string.Empty, ex.Message, string.Empty, "Aluno: " + codigoAluno + " Pedido: " + codigoPedido);
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = "Problema ao gerar boleto(2).";
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;
                return dadosRetorno;
            }

            // Output step, reached only after a successful render. The nosso número is already
            // saved on the parcel, and nothing from here on clears it.
            if (tipoRetorno == 0)
            {
                //PDF
                try
                {
                    if (!Directory.Exists(endFisico + objConfiguracaoSistema.PastaEmpresa))
                    {
                        // The company folder is created on first use; Directory.CreateDirectory
                        // also creates any missing parent folders.
                        Directory.CreateDirectory(endFisico + objConfiguracaoSistema.PastaEmpresa);
                    }

                    HtmlToPdfConverter pdf = new HtmlToPdfConverter();
                    var pdfBytes = pdf.GeneratePdf(html);
                    // The file name is Convert.ToInt64(nossoNumero), so leading zeros disappear:
                    // 0000012345 is written as 12345.pdf, and the response reports the same
                    // shortened value. GeneratePdf with an output path writes the file directly.
                    pdf.GeneratePdf(html, null, endFisico + objConfiguracaoSistema.PastaEmpresa + "/" + Convert.ToInt64(nossoNumero).ToString() + ".pdf");
                }
                catch (Exception ex)
                {
                    // A PDF failure is reported with its own message. The rendered HTML is
                    // discarded and no path is returned.
                    objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Geração de Boleto arquivo pdf.", string.Empty, "Falha gerando PDF do Boleto", ex.Message, "Aluno: " + codigoAluno + " Pedido: " + codigoPedido);
                    dadosRetorno.CodigoRetorno = 0;
                    dadosRetorno.MensagemRetorno = "Falha gerando PDF do boleto.";
                    dadosRetorno.ValorRetorno = string.Empty;
                    dadosRetorno.ValorRetornoComplementar = string.Empty;

                    return dadosRetorno;
                }
                // The returned path mirrors the disk location: same company folder and file name,
                // but rooted at ApplicationPath plus /arquivo/ instead of endFisico.
                Path_Arquivo = endApp_PATH + @"/arquivo/" + objConfiguracaoSistema.PastaEmpresa + "/" + Convert.ToInt64(nossoNumero).ToString() + ".pdf";
            }
            else
            {
                // The HTML branch has no try of its own, so a folder or write error escapes to Web
                // API instead of becoming a CodigoRetorno 0 result.
                if (!Directory.Exists(endFisico + objConfiguracaoSistema.PastaEmpresa))
                {
                    Directory.CreateDirectory(endFisico + objConfiguracaoSistema.PastaEmpresa);
                }

                StreamWriter tw;
                // StreamWriter(path) overwrites an existing file and writes UTF-8, so a repeated
                // name replaces the earlier boleto page.
                using (tw = new StreamWriter(endFisico + objConfiguracaoSistema.PastaEmpresa + "/" + Convert.ToInt64(nossoNumero).ToString() + ".html"))
                {
                    tw.WriteLine(html);
                }
                tw.Close();

                Path_Arquivo = endApp_PATH + @"/arquivo/" + objConfiguracaoSistema.PastaEmpresa + "/" + Convert.ToInt64(nossoNumero).ToString() + ".html";
            }
            #endregion

            // ValorRetornoComplementar carries the nosso número in the same zero-stripped form
            // used for the file name, and ValorRetornoComplementar2 carries the extra text
            // VisualizarBoleto returned through retornoBoleto.
            dadosRetorno.CodigoRetorno = 1;
            dadosRetorno.MensagemRetorno = "Requisição executada com sucesso";
            dadosRetorno.ValorRetorno = Path_Arquivo;
            dadosRetorno.ValorRetornoComplementar = Convert.ToInt64(nossoNumero).ToString();
            dadosRetorno.ValorRetornoComplementar2 = retornoBoleto;

            // The success log's last argument is the shortened nosso número, so searching the logs
            // by the value returned to the caller finds this entry.
            objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 0, DateTime.Now, "Geração de Boleto.", string.Empty, "Geração do boleto executada com Sucesso.", string.Empty, Convert.ToInt64(nossoNumero).ToString());
            return dadosRetorno;
        }

        /// <summary>
        /// Re-renders an existing boleto identified by customer and nosso número. The parcel is
        /// searched by those two values, its HTML is rebuilt by RotinaBoletoAPI, and the result is
        /// either a PDF path or a freshly written HTML file. With tipoRetorno 0 it returns a path
        /// named after cd_conta_receber_parcela. Any other value writes the HTML under the caller's
        /// nosso número and returns that file's path.
        /// </summary>
        [System.Web.Http.AcceptVerbs("GET")]
        public ClasseRetorno ConsultaBoleto(int codigoAluno, string nossoNumero, short tipoRetorno, string CNPJ, string token, int codigoEmpresa, string RegistroAluno = "")
        {
            ClasseRetorno dadosRetorno = new ClasseRetorno();
            dadosRetorno.ValorRetornoComplementar = string.Empty;
            string _urlImagemDanfe = string.Empty;

            #region TRATAMENTOS INICIAIS 
            if (string.IsNullOrEmpty(token))
            {
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = "Token não informado";
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;

                return dadosRetorno;
            }

            if (string.IsNullOrEmpty(CNPJ))
            {
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = "CNPJ não informado";
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;

                return dadosRetorno;
            }

            // nossoNumero is required because it is both the search key and, for HTML output, the
            // file name.
            if (string.IsNullOrEmpty(nossoNumero))
            {
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = "Nosso Número não informado";
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;

                return dadosRetorno;
            }

            if (codigoEmpresa == int.MinValue)
            {
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = "Código da Empresa não informado";
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;

                return dadosRetorno;
            }

            if (codigoAluno == int.MinValue && string.IsNullOrEmpty(RegistroAluno))
            {
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = "Código do Aluno ou Registro do Aluno não informado";
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;

                return dadosRetorno;
            }

            if (tipoRetorno == short.MinValue)
            {
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = "Tipo de Retorno não informado";
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;

                return dadosRetorno;
            }

            CNPJ = CNPJ.Replace("\"", "");
            token = token.Replace("\"", "");
            // Quotes are stripped from nossoNumero before it reaches the search and the file name.
            nossoNumero = nossoNumero.Replace("\"", "");
            RegistroAluno = RegistroAluno.Replace("\"", "");

            #endregion

            #region DEFINIÇÃO CONEXÃO
            // Connection step identical to the other actions; its log context is the
            // quote-stripped nossoNumero.
            try
            {
                clsECommerce objECommerce = new clsECommerce();

                DataTable dtRetorno = objECommerce.PesquisarStringConexao(codigoEmpresa);

                if (dtRetorno.Rows.Count == 0) { throw new Exception("Não existe empresa para o código"); }

                HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dtRetorno.Rows[0]["ds_banco"]);
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Consulta de Boleto.", string.Empty, string.Empty, ex.Message, nossoNumero);
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = ex.Message;
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;
                return dadosRetorno;
            }
            #endregion

            #region VALIDAÇÃO TOKEN
            // Both objects are declared before the try because PastaEmpresa and the customer
            // search are used after it.
            clsConfiguracaoSistema objConfiguracaoSistema = new clsConfiguracaoSistema();
            clsCliente objCliente = new clsCliente();

            try
            {
                objConfiguracaoSistema.Carregar();

                if (objConfiguracaoSistema.TokenIntegracaoAPIeGestao != token.Replace("\"", "") || objConfiguracaoSistema.NumeroCnpj.Replace(".", "").Replace("-", "").Replace("/", "") != CNPJ.Replace(".", "").Replace("-", "").Replace("/", "").Replace("\"", ""))
                {
                    objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Consulta de Boleto.", string.Empty, string.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", nossoNumero);

                    dadosRetorno.CodigoRetorno = 0;
                    dadosRetorno.MensagemRetorno = "Conjunto de informações – Código da empresa / Token / CNPJ inválidos";
                    dadosRetorno.ValorRetorno = string.Empty;
                    dadosRetorno.ValorRetornoComplementar = string.Empty;

                    return dadosRetorno;
                }
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Consulta de Boleto.", string.Empty, string.Empty, ex.Message, nossoNumero);
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = ex.Message;
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;
                return dadosRetorno;
            }
            #endregion

            #region CASO INFORME REGISTRO DO ALUNO LOCALIZO CODIGO.
            try
            {
                if (!string.IsNullOrEmpty(RegistroAluno))
                {
                    // Same customer resolution as GerarBoleto: codigoAluno and RegistroAluno are
                    // both passed, and the first match replaces codigoAluno.
                    DataSet dsClienteRegistro = objCliente.Pesquisar(codigoAluno, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, int.MinValue, false, RegistroAluno);

                    if (dsClienteRegistro.Tables.Count == 0)
                    {
                        objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Consulta de Boleto - Consulta de Aluno.", string.Empty, "Aluno Não encontrado", string.Empty, "Aluno: " + codigoAluno + " Registro: " + RegistroAluno);
                        dadosRetorno.CodigoRetorno = 0;
                        dadosRetorno.MensagemRetorno = "Não econtrado aluno com o Registro / Codigo informado.";
                        dadosRetorno.ValorRetorno = string.Empty;
                        dadosRetorno.ValorRetornoComplementar = string.Empty;
                        return dadosRetorno;
                    }
                    else if (dsClienteRegistro.Tables[0].Rows.Count == 0)
                    {
                        objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Consulta de Boleto - Consulta de Aluno.", string.Empty, "Aluno Não encontrado (2)", string.Empty, "Aluno: " + codigoAluno + " Registro: " + RegistroAluno);
                        dadosRetorno.CodigoRetorno = 0;
                        dadosRetorno.MensagemRetorno = "Não econtrado aluno com o Registro / Codigo informado.";
                        dadosRetorno.ValorRetorno = string.Empty;
                        dadosRetorno.ValorRetornoComplementar = string.Empty;
                        return dadosRetorno;
                    }
                    else
                    {
                        codigoAluno = Convert.ToInt32(dsClienteRegistro.Tables[0].Rows[0]["cd_cliente"]);
                    }
                }
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Geração de Boleto - Consulta de Aluno.", string.Empty, string.Empty, ex.Message, "Aluno: " + RegistroAluno);
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = ex.Message;
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;
                return dadosRetorno;
            }
            #endregion

            #region CONSULTA BOLETO
            clsContaReceber contaReceber = new clsContaReceber();
            DataSet dsFinanceiro;
            string html = string.Empty;
            string retornoBoleto = string.Empty;

            // These settings are read outside any try, as in GerarBoleto, so a missing key escapes
            // instead of becoming a CodigoRetorno 0 result.
            AppSettingsReader Config = new AppSettingsReader();
            string endApp_PATH = Config.GetValue("ApplicationPath", typeof(string)).ToString();
            string endFisico = Config.GetValue("egestao.caminho.fisico.arquivo", typeof(string)).ToString();

            string Path_Arquivo = string.Empty;

            try
            {
                //Carregando dados da conta a receber cuja parcela está em aberto.
                dsFinanceiro = contaReceber.Pesquisar(codigoAluno, int.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue,
                    DateTime.MinValue, DateTime.MinValue, false, false, string.Empty, -1, -1, string.Empty, 10, 1, " nr_nosso_numero", int.MinValue, int.MinValue,
                    DateTime.MinValue, DateTime.MinValue, false, false, string.Empty, int.MinValue, nossoNumero, false, false, false, int.MinValue, int.MinValue,
                    int.MinValue, int.MinValue, DateTime.MinValue, DateTime.MinValue, int.MinValue, false, int.MinValue, int.MinValue, int.MinValue, int.MinValue);

                // This search differs from GerarBoleto's. The order slot gets int.MinValue, and
                // the caller's nossoNumero fills a text slot that GerarBoleto leaves empty, so the
                // parcel is located by customer and nosso número.
                if (dsFinanceiro.Tables.Count > 0)
                {
                    if (dsFinanceiro.Tables[0].Rows.Count > 0)
                    {
                        egestao.padraoFinancReceberGeraBoleto geraBaixa = new egestao.padraoFinancReceberGeraBoleto();

                        // RotinaBoletoAPI rebuilds the HTML from the first row's
                        // cd_conta_receber_parcela and cd_conta_receber. PastaEmpresa is inserted
                        // into the logo image path, and endFisico is passed as the last argument.
                        html = geraBaixa.RotinaBoletoAPI(int.MinValue, int.MinValue, DateTime.MinValue, -1, string.Empty, string.Empty, Convert.ToInt32(dsFinanceiro.Tables[0].Rows[0]["cd_conta_receber_parcela"]),
                            true, -1, Convert.ToInt32(dsFinanceiro.Tables[0].Rows[0]["cd_conta_receber"]), codigoEmpresa, false, objConfiguracaoSistema.PastaEmpresa,
                            @"C:\Inetpub\wwwroot\e-Gestao\egestao.Paginas\empresas\" + objConfiguracaoSistema.PastaEmpresa + @"\images\LogoDanf.gif",
                            "https://www.sistema.example/sistema/", -1, endFisico);

                        if (retornoBoleto != string.Empty)
                        {
                            objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Consulta de Boleto.", string.Empty, retornoBoleto, string.Empty, nossoNumero);
                            dadosRetorno.CodigoRetorno = 0;
                            dadosRetorno.MensagemRetorno = retornoBoleto + ".";
                            dadosRetorno.ValorRetorno = string.Empty;
                            dadosRetorno.ValorRetornoComplementar = string.Empty;

                            return dadosRetorno;
                        }
                    }
                    else
                    {
                        // The search returned a table without rows: no parcel carries this nosso
                        // número for the customer.
                        objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Consulta de Boleto.", string.Empty, string.Empty, string.Empty, nossoNumero);
                        dadosRetorno.CodigoRetorno = 0;
                        dadosRetorno.MensagemRetorno = "Nosso Numero não encontrado para o Aluno informado.";
                        dadosRetorno.ValorRetorno = string.Empty;
                        dadosRetorno.ValorRetornoComplementar = string.Empty;

                        return dadosRetorno;
                    }
                }
                else
                {
                    objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Consulta de Boleto.", string.Empty, string.Empty, string.Empty, nossoNumero);
                    dadosRetorno.CodigoRetorno = 0;
                    dadosRetorno.MensagemRetorno = "Nosso Numero não encontrado para o Aluno informado.";
                    dadosRetorno.ValorRetorno = string.Empty;
                    dadosRetorno.ValorRetornoComplementar = string.Empty;

                    return dadosRetorno;
                }
            }
            catch (Exception ex)
            {
                // Any failure in the search or the rendering ends here with a generic message; the
                // exception text goes only to the log.
                objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Consulta de Boleto.", string.Empty, ex.Message, string.Empty, nossoNumero);
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = "Problema ao consultar boleto.";
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;
                return dadosRetorno;
            }

            // tipoRetorno 0 selects the PDF path and every other value the HTML file, as in
            // GerarBoleto.
            if (tipoRetorno == 0)
            {
                try
                {
                    // The PDF name comes from the parcel code, not from nossoNumero. This branch
                    // writes no file and checks only that the company folder exists before the
                    // path is returned.
                    string NomeArquivoPDF = Convert.ToString(dsFinanceiro.Tables[0].Rows[0]["cd_conta_receber_parcela"]) + ".pdf";

                    if (Directory.Exists(endFisico + objConfiguracaoSistema.PastaEmpresa))
                    {
                        Path_Arquivo = endApp_PATH + @"/arquivo/" + objConfiguracaoSistema.PastaEmpresa + "/" + NomeArquivoPDF;
                    }
                    else throw new Exception("Pasta da empresa não encontrada: " + endFisico + objConfiguracaoSistema.PastaEmpresa);
                }
                catch (Exception ex)
                {
                    // A missing company folder is reported through this catch with the PDF failure
                    // text; the folder path goes only to the log.
                    objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Consulta de Boleto.", string.Empty, "Falha gerando PDF do Boleto", ex.Message, nossoNumero);
                    dadosRetorno.CodigoRetorno = 0;
                    dadosRetorno.MensagemRetorno = "Falha gerando PDF do boleto.";
                    dadosRetorno.ValorRetorno = string.Empty;
                    dadosRetorno.ValorRetornoComplementar = string.Empty;

                    return dadosRetorno;
                }
            }
            else
            {
                // The folder is created before the containment check, so a rejected nossoNumero
                // still leaves the company folder in place.
                if (!Directory.Exists(endFisico + objConfiguracaoSistema.PastaEmpresa))
                {
                    Directory.CreateDirectory(endFisico + objConfiguracaoSistema.PastaEmpresa);
                }

                // The file name comes from caller input, so the combined path is checked before
                // writing. A nossoNumero such as ../outra/x resolves outside the company folder
                // and is refused with Nosso Número inválido.
                string caminhoHtml = endFisico + objConfiguracaoSistema.PastaEmpresa + "/" + nossoNumero + ".html";
                if (!CaminhoDentroDaPasta(endFisico + objConfiguracaoSistema.PastaEmpresa, caminhoHtml))
                {
                    objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Consulta de Boleto.", string.Empty, "Nosso Número inválido.", string.Empty, nossoNumero);
                    dadosRetorno.CodigoRetorno = 0;
                    dadosRetorno.MensagemRetorno = "Nosso Número inválido.";
                    dadosRetorno.ValorRetorno = string.Empty;
                    dadosRetorno.ValorRetornoComplementar = string.Empty;

                    return dadosRetorno;
                }

                StreamWriter tw;
                // Overwrites any earlier HTML file for the same nosso número.
                using (tw = new StreamWriter(caminhoHtml))
                {
                    tw.WriteLine(html);
                }
                tw.Close();

                Path_Arquivo = endApp_PATH + @"/arquivo/" + objConfiguracaoSistema.PastaEmpresa + "/" + nossoNumero + ".html";
            }
            #endregion

            // Success answer: ValorRetorno is the application path, ValorRetornoComplementar stays
            // empty, and ValorRetornoComplementar2 carries _urlImagemDanfe, which nothing in this
            // action changes from empty.
            dadosRetorno.CodigoRetorno = 1;
            dadosRetorno.MensagemRetorno = "Requisição executada com sucesso";
            dadosRetorno.ValorRetorno = Path_Arquivo;
            dadosRetorno.ValorRetornoComplementar = string.Empty;
            dadosRetorno.ValorRetornoComplementar2 = _urlImagemDanfe;

            objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 0, DateTime.Now, "Consulta de Boleto.", string.Empty, "Consulta do boleto executada com Sucesso.", string.Empty, nossoNumero);

            return dadosRetorno;
        }

        /// <summary>
        /// Records a cancellation request for an order's boleto. The order's parcel is searched by
        /// codigoPedido alone, with no customer filter and no RegistroAluno step, and its
        /// nr_nosso_numero is handed to solicitacaoBaixaBoleto. Success means only that the request
        /// was recorded, as the returned message says. Its logs pass the text 0 as the sixth
        /// argument on failure and 1 on success, where the other actions pass an empty string.
        /// </summary>
        [System.Web.Http.AcceptVerbs("PUT")]
        public ClasseRetorno CancelarBoleto(string CNPJ, string token, int codigoEmpresa, int codigoPedido)
        {
            ClasseRetorno dadosRetorno = new ClasseRetorno();
            dadosRetorno.ValorRetornoComplementar = string.Empty;

            #region TRATAMENTOS INICIAIS 
            if (string.IsNullOrEmpty(token))
            {
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = "Token não informado";
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;

                return dadosRetorno;
            }

            if (string.IsNullOrEmpty(CNPJ))
            {
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = "CNPJ não informado";
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;

                return dadosRetorno;
            }

            if (codigoEmpresa == int.MinValue)
            {
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = "Código da Empresa não informado";
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;

                return dadosRetorno;
            }

            if (codigoPedido == int.MinValue)
            {
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = "Código ddo pedido não informado";
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;

                return dadosRetorno;
            }

            // Only CNPJ and token are stripped of quotes; codigoPedido is an integer and needs
            // none.
            CNPJ = CNPJ.Replace("\"", "");
            token = token.Replace("\"", "");
            #endregion

            #region DEFINIÇÃO CONEXÃO
            try
            {
                clsECommerce objECommerce = new clsECommerce();
                DataTable dtRetorno = objECommerce.PesquisarStringConexao(codigoEmpresa);

                if (dtRetorno.Rows.Count == 0) { throw new Exception("Não existe empresa para o código"); }

                HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dtRetorno.Rows[0]["ds_banco"]);
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Cancelamento de Boleto.", "0", "Não existe empresa para o código", ex.Message, "Pedido: " + codigoPedido);
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = ex.Message;
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;
                return dadosRetorno;
            }
            #endregion

            #region VALIDAÇÃO TOKEN
            clsConfiguracaoSistema objConfiguracaoSistema = new clsConfiguracaoSistema();
            try
            {
                objConfiguracaoSistema.Carregar();

                if (objConfiguracaoSistema.TokenIntegracaoAPIeGestao != token.Replace("\"", "") || objConfiguracaoSistema.NumeroCnpj.Replace(".", "").Replace("-", "").Replace("/", "") != CNPJ.Replace(".", "").Replace("-", "").Replace("/", "").Replace("\"", ""))
                {
                    objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Cancelamento de Boleto.", "0", "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", string.Empty, "Pedido: " + codigoPedido);

                    dadosRetorno.CodigoRetorno = 0;
                    dadosRetorno.MensagemRetorno = "Conjunto de informações – Código da empresa / Token / CNPJ inválidos";
                    dadosRetorno.ValorRetorno = string.Empty;
                    dadosRetorno.ValorRetornoComplementar = string.Empty;
                    return dadosRetorno;
                }
            }
            catch (Exception ex)
            {
                // A configuration load failure is returned prefixed with Falha recuperando dados
                // da empresa, where the other actions return the bare exception message.
                objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Cancelamento de Boleto.", "0", "Falha recuperando dados da empresa", ex.Message, "Pedido: " + codigoPedido);
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = "Falha recuperando dados da empresa: " + ex.Message;
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;
                return dadosRetorno;
            }
            #endregion

            #region CASO INFORME REGISTRO DO ALUNO LOCALIZO CODIGO.
            clsCliente objCliente = new clsCliente();
            #endregion

            #region CONSULTA BOLETO

            clsContaReceber contaReceber = new clsContaReceber();
            DataSet dsFinanceiro;

            AppSettingsReader Config = new AppSettingsReader();

            string html = string.Empty;
            string retornoBoleto = string.Empty;

            string endApp_PATH = Config.GetValue("ApplicationPath", typeof(string)).ToString();
            string endFisico = Config.GetValue("egestao.caminho.fisico.arquivo", typeof(string)).ToString();

            try
            {
                //Carregando dados da conta a receber cuja parcela está em aberto.
                dsFinanceiro = contaReceber.Pesquisar(int.MinValue, int.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue,
                    DateTime.MinValue, DateTime.MinValue, false, false, string.Empty, -1, -1, string.Empty, 10, 1, " nr_nosso_numero", codigoPedido, int.MinValue,
                    DateTime.MinValue, DateTime.MinValue, false, false, string.Empty, int.MinValue, string.Empty, false, false, false, int.MinValue, int.MinValue,
                    int.MinValue, int.MinValue, DateTime.MinValue, DateTime.MinValue, int.MinValue, false, int.MinValue, int.MinValue, int.MinValue, int.MinValue);

                // Search by order only: the customer slot is int.MinValue, so the first parcel
                // returned for the order decides which nosso número is cancelled.
                if (dsFinanceiro.Tables.Count > 0)
                {
                    if (dsFinanceiro.Tables[0].Rows.Count > 0)
                    {
                        //DBNull.ToString() é "": a parcela sem nosso número também cai aqui
                        if (string.IsNullOrEmpty(dsFinanceiro.Tables[0].Rows[0]["nr_nosso_numero"].ToString()))
                        {
                            objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Cancelamento de Boleto.", "0", "Informação do nosso numero não encontrada.", string.Empty, "Pedido: " + codigoPedido);
                            dadosRetorno.CodigoRetorno = 0;
                            dadosRetorno.MensagemRetorno = "Informação do nosso numero não encontrada.";
                            dadosRetorno.ValorRetorno = string.Empty;
                            dadosRetorno.ValorRetornoComplementar = string.Empty;
                            return dadosRetorno;
                        }

                        // Only null or empty stops the request above. A stored text 0, which
                        // GerarBoleto reads as no boleto, passes through to
                        // solicitacaoBaixaBoleto.
                        try
                        {
                            // The inner try gives failures of the request call their own message.
                            // Anything thrown earlier, such as by the search, is answered by the
                            // outer catch with the (2) text.
                            contaReceber.solicitacaoBaixaBoleto(10, dsFinanceiro.Tables[0].Rows[0]["nr_nosso_numero"].ToString(), 1);
                            objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 0, DateTime.Now, "Cancelamento de Boleto.", "1", "Solicitação de Cancelamento de Boleto Registrada com sucesso.", string.Empty, "Pedido: " + codigoPedido);
                            dadosRetorno.CodigoRetorno = 1;
                            dadosRetorno.MensagemRetorno = "Solicitação de Cancelamento de Boleto Registrada com sucesso.";
                            dadosRetorno.ValorRetorno = string.Empty;
                            dadosRetorno.ValorRetornoComplementar = string.Empty;

                            return dadosRetorno;
                        }
                        catch (Exception ex)
                        {
                            objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Cancelamento de Boleto.", "0", "Problema ao solicitar cancelamento do boleto.", ex.Message, "Pedido: " + codigoPedido);
                            dadosRetorno.CodigoRetorno = 0;
                            dadosRetorno.MensagemRetorno = "Problema ao solicitar cancelamento do boleto.";
                            dadosRetorno.ValorRetorno = string.Empty;
                            dadosRetorno.ValorRetornoComplementar = string.Empty;

                            return dadosRetorno;
                        }

                    }
                    else
                    {
                        // The table came back empty: the order has no parcel to cancel.
                        objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Cancelamento de Boleto.", "0", "Não encontrado financeiro ativo do pedido informado.", string.Empty, "Pedido: " + codigoPedido);
                        dadosRetorno.CodigoRetorno = 0;
                        dadosRetorno.MensagemRetorno = "Não encontrado financeiro ativo do pedido informado.";
                        dadosRetorno.ValorRetorno = string.Empty;
                        dadosRetorno.ValorRetornoComplementar = string.Empty;

                        return dadosRetorno;
                    }
                }
                else
                {
                    objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Cancelamento de boleto.", "0", "Não encontrado financeiro do pedido informado (2).", string.Empty, "Pedido: " + codigoPedido);
                    dadosRetorno.CodigoRetorno = 0;
                    dadosRetorno.MensagemRetorno = "Não encontrado financeiro do pedido informado (2).";
                    dadosRetorno.ValorRetorno = string.Empty;
                    dadosRetorno.ValorRetornoComplementar = string.Empty;

                    return dadosRetorno;
                }
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Cancelamento de boleto.", "0", "Problema ao registrar cancalamento do boleto(2).", ex.Message, "Pedido: " + codigoPedido);
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = "Problema ao registrar cancalamento do boleto(2).";
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;
                return dadosRetorno;
            }

            #endregion
        }

        /// <summary>
        /// Returns true when arquivo, after full-path resolution, lies inside pasta. Both go
        /// through Path.GetFullPath, which resolves relative parts and .. segments; an empty pasta
        /// is taken as the current directory. The folder gets exactly one trailing separator, so
        /// /base/emp accepts /base/emp/1.html but rejects /base/empresa2/1.html, which merely
        /// shares the prefix. Case is ignored. Characters invalid in a path make GetFullPath throw,
        /// and this method does not catch that.
        /// </summary>
        private static bool CaminhoDentroDaPasta(string pasta, string arquivo)
        {
            string pastaCompleta = Path.GetFullPath(string.IsNullOrEmpty(pasta) ? "." : pasta)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(arquivo).StartsWith(pastaCompleta, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Flattens text for the boleto HTML. Accented vowels and ç lose their marks, tabs and line
        /// feeds are removed, ° and º become colons, some escaped ampersand sequences are deleted,
        /// and acute accents and single quotes become spaces. Each pair is replaced before its
        /// single character, so two quotes in a row become one space, not two. Letters outside
        /// these lists, such as ñ, pass through unchanged.
        /// </summary>
        private string RetiraEspeciais(string Campo)
        {

            Campo = Campo.Replace("ç", "c").Replace("Ç", "C");
            Campo = Campo.Replace("Ã", "A").Replace("ã", "a").Replace("Â", "A").Replace("â", "a").Replace("Á", "A").Replace("á", "a").Replace("À", "A").Replace("à", "a").Replace("Ä", "A").Replace("ä", "a");
            Campo = Campo.Replace("Ê", "E").Replace("ê", "e").Replace("É", "E").Replace("é", "e").Replace("È", "E").Replace("è", "e").Replace("Ë", "E").Replace("ë", "e");
            Campo = Campo.Replace("Î", "I").Replace("î", "i").Replace("Í", "I").Replace("í", "i").Replace("Ì", "I").Replace("ì", "i").Replace("Ï", "I").Replace("ï", "i");
            Campo = Campo.Replace("Õ", "O").Replace("õ", "o").Replace("Ô", "O").Replace("ô", "o").Replace("Ó", "O").Replace("ó", "o").Replace("Ò", "O").Replace("ò", "o").Replace("Ö", "O").Replace("ö", "o");
            Campo = Campo.Replace("Û", "U").Replace("û", "u").Replace("Ú", "U").Replace("ú", "u").Replace("Ù", "U").Replace("ù", "u").Replace("Ü", "U").Replace("ü", "u");

            // Carriage returns are kept, so CRLF line ends become lone CR characters.
            Campo = Campo.Replace("\t", "").Replace("\n", "");
            Campo = Campo.Replace("°", ":");
            Campo = Campo.Replace("º", ":");
            // These sequences are removed outright, not decoded, so a&amp;amp;b becomes ab.
            Campo = Campo.Replace("&amp;amp;", "");
            Campo = Campo.Replace("&amp;amp;", "");
            Campo = Campo.Replace("&amp;&amp;", "");
            Campo = Campo.Replace("´´", " ").Replace("´", " ");
            Campo = Campo.Replace("''", " ").Replace("'", " ");

            return Campo;
        }

        /// <summary>
        /// Formats a value as money text with intDecimais decimal places, or &amp;nbsp; when IsNull
        /// treats it as empty. The mask grows from #,##0: with intDecimais 2 it becomes #,##0.00,
        /// and 1234.5 formats as 1,234.50 under en-US or 1.234,50 under pt-BR, since separators
        /// follow the current culture. A non-numeric value makes Convert.ToDecimal throw.
        /// </summary>
        private string ReturnValueMoney(object obj, int intDecimais)
        {
            string returnValue = "";

            if (IsNull(obj))
            {
                returnValue = "&nbsp;";
            }
            else
            {
                string sMascara = "#,##0";

                // A dot is added only for a positive count, so zero or negative intDecimais gives
                // a whole number with no decimal point.
                if (intDecimais > 0)
                    sMascara += ".";

                for (int i = 0; i < intDecimais; i++)
                {
                    sMascara += "0";
                }

                returnValue = Convert.ToDecimal(obj).ToString(sMascara);
            }

            return returnValue;
        }

        /// <summary>
        /// Decides whether a value counts as empty under this code's conventions: DBNull, the
        /// MinValue of double, decimal, int, long or DateTime, or any other value whose ToString is
        /// empty. A null reference is not DBNull.Value, so it reaches GetType and throws
        /// NullReferenceException.
        /// </summary>
        private bool IsNull(object obj)
        {
            bool response = false;

            if (obj == DBNull.Value)
            {
                response = true;
            }
            else
            {
                // Type.Name yields CLR names such as Int32, Int64 and String, so those names are
                // the ones that select the branches.
                switch (obj.GetType().Name)
                {
                    // Booleans have no empty marker, so false counts as a value.
                    case "Boolean":
                        break;

                    case "Double":
                        double dblAux = Convert.ToDouble(obj);
                        response = (dblAux == double.MinValue);
                        break;

                    case "Decimal":
                        decimal decAux = Convert.ToDecimal(obj);
                        response = (decAux == decimal.MinValue);
                        break;

                    case "int":
                    case "Int32":
                        // The direct unbox works because this branch is only reached for boxed
                        // Int32 values.
                        int intAux = (int)obj;
                        response = (intAux == int.MinValue);
                        break;

                    case "long":
                    case "Int64":
                        long lngAux = Convert.ToInt64(obj);
                        response = (lngAux == long.MinValue);
                        break;

                    case "DateTime":
                        DateTime datAux = (DateTime)obj;
                        response = (datAux == DateTime.MinValue);
                        break;

                    case "string":
                    default:
                        // Any type not listed, strings included, counts as empty only when its
                        // text form has no characters.
                        response = (obj.ToString() == string.Empty);
                        break;
                }
            }

            return response;
        }

        /// <summary>
        /// Runs the shared parameter, connection and token steps. When they pass, it answers
        /// CodigoRetorno 1 with empty ValorRetorno, ValorRetornoComplementar and
        /// ValorRetornoComplementar2. codigoAluno or RegistroAluno must still be present to pass
        /// validation.
        /// </summary>
        [System.Web.Http.AcceptVerbs("GET")]
        public ClasseRetorno ConsultaNFe(int codigoAluno, string nossoNumero, string CNPJ, string token, int codigoEmpresa, string RegistroAluno = "", int CodigoPedido = int.MinValue)
        {
            ClasseRetorno dadosRetorno = new ClasseRetorno();
            dadosRetorno.ValorRetornoComplementar = string.Empty;

            #region TRATAMENTOS INICIAIS 
            if (string.IsNullOrEmpty(token))
            {
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = "Token não informado";
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;

                return dadosRetorno;
            }

            if (string.IsNullOrEmpty(CNPJ))
            {
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = "CNPJ não informado";
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;

                return dadosRetorno;
            }

            if (string.IsNullOrEmpty(nossoNumero))
            {
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = "Nosso Número não informado";
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;

                return dadosRetorno;
            }

            if (codigoEmpresa == int.MinValue)
            {
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = "Código da Empresa não informado";
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;

                return dadosRetorno;
            }

            if (codigoAluno == int.MinValue && string.IsNullOrEmpty(RegistroAluno))
            {
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = "Código do Aluno ou Registro do Aluno não informado";
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;

                return dadosRetorno;
            }

            CNPJ = CNPJ.Replace("\"", "");
            token = token.Replace("\"", "");
            nossoNumero = nossoNumero.Replace("\"", "");
            RegistroAluno = RegistroAluno.Replace("\"", "");

            #endregion

            #region DEFINIÇÃO CONEXÃO
            try
            {
                clsECommerce objECommerce = new clsECommerce();

                DataTable dtRetorno = objECommerce.PesquisarStringConexao(codigoEmpresa);

                if (dtRetorno.Rows.Count == 0) { throw new Exception("Não existe empresa para o código"); }

                HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dtRetorno.Rows[0]["ds_banco"]);
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Consulta de Boleto.", string.Empty, string.Empty, ex.Message, nossoNumero);
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = ex.Message;
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;
                return dadosRetorno;
            }
            #endregion

            #region VALIDAÇÃO TOKEN
            clsConfiguracaoSistema objConfiguracaoSistema = new clsConfiguracaoSistema();

            try
            {
                objConfiguracaoSistema.Carregar();

                if (objConfiguracaoSistema.TokenIntegracaoAPIeGestao != token.Replace("\"", "") || objConfiguracaoSistema.NumeroCnpj.Replace(".", "").Replace("-", "").Replace("/", "") != CNPJ.Replace(".", "").Replace("-", "").Replace("/", "").Replace("\"", ""))
                {
                    objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Consulta de Boleto.", string.Empty, string.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", nossoNumero);

                    dadosRetorno.CodigoRetorno = 0;
                    dadosRetorno.MensagemRetorno = "Conjunto de informações – Código da empresa / Token / CNPJ inválidos";
                    dadosRetorno.ValorRetorno = string.Empty;
                    dadosRetorno.ValorRetornoComplementar = string.Empty;

                    return dadosRetorno;
                }
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Consulta de Boleto.", string.Empty, string.Empty, ex.Message, nossoNumero);
                dadosRetorno.CodigoRetorno = 0;
                dadosRetorno.MensagemRetorno = ex.Message;
                dadosRetorno.ValorRetorno = string.Empty;
                dadosRetorno.ValorRetornoComplementar = string.Empty;
                return dadosRetorno;
            }
            #endregion           

            dadosRetorno.CodigoRetorno = 1;
            dadosRetorno.MensagemRetorno = "Requisição executada com sucesso";
            dadosRetorno.ValorRetorno = "";
            dadosRetorno.ValorRetornoComplementar = string.Empty;
            dadosRetorno.ValorRetornoComplementar2 = "";

            return dadosRetorno;
        }
        
        #region Consultar Faturas Detalhadas
        /// <summary>
        /// Returns the rows of a detailed financial report for DataInicial to DataFinal, passing
        /// Documento through, each row with its attachments. Table 0 of the report becomes the
        /// items and table 1 the attachments, joined on Codigo_Identificador_lancamento. On success
        /// a status entry is appended after the rows, so three report rows yield four list items.
        /// On failure the list ends with an entry carrying CodigoRetorno 0 and the reason. Its logs
        /// use the INTEGRACAOCONTABIL category.
        /// </summary>
        [System.Web.Http.AcceptVerbs("GET")]
        public List<FinanceiroDetalhadoModel> ConsultarDadosFinanceirosDetalhados(string CNPJ, string token, int codigoEmpresa, DateTime DataInicial, DateTime DataFinal, string Documento = "")
        {
            List<FinanceiroDetalhadoModel> dataSource = new List<FinanceiroDetalhadoModel>();
            // ContaPagarWebservice is the status entry, added to the list on success as well as on
            // failure.
            FinanceiroDetalhadoModel ContaPagarWebservice = new FinanceiroDetalhadoModel();

            #region Tratamentos Inicial

            // Same presence checks as ConsultarDadosFinanceiros; DataInicial and DataFinal are not
            // checked here.
            if (string.IsNullOrEmpty(token))
            {
                ContaPagarWebservice.CodigoRetorno = 0;
                ContaPagarWebservice.MensagemRetorno = "Token não informado";
                dataSource.Add(ContaPagarWebservice);
                return dataSource;
            }

            if (string.IsNullOrEmpty(CNPJ))
            {
                ContaPagarWebservice.CodigoRetorno = 0;
                ContaPagarWebservice.MensagemRetorno = "CNPJ não informado";
                dataSource.Add(ContaPagarWebservice);
                return dataSource;
            }

            if (codigoEmpresa == int.MinValue)
            {
                ContaPagarWebservice.CodigoRetorno = 0;
                ContaPagarWebservice.MensagemRetorno = "Código da Empresa não informado";
                dataSource.Add(ContaPagarWebservice);
                return dataSource;
            }

            #endregion

            #region DEFINIÇÃO CONEXÃO
            try
            {
                clsECommerce objECommerce = new clsECommerce();
                DataTable dtRetorno = objECommerce.PesquisarStringConexao(codigoEmpresa);

                if (dtRetorno.Rows.Count == 0) { throw new Exception("Não existe empresa para o código"); }

                HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dtRetorno.Rows[0]["ds_banco"]);
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAOCONTABIL", 2, DateTime.Now, "Consulta de Dados Financeiros Detalhados.", string.Empty, string.Empty, ex.Message, string.Empty);
                ContaPagarWebservice.CodigoRetorno = 0;
                ContaPagarWebservice.MensagemRetorno = ex.Message;
                dataSource.Add(ContaPagarWebservice);
                return dataSource;
            }
            #endregion

            // Only CNPJ and token are stripped of quotes; Documento reaches the report as
            // received.
            CNPJ = CNPJ.Replace("\"", "");
            token = token.Replace("\"", "");

            #region VALIDAÇÃO TOKEN
            try
            {
                clsConfiguracaoSistema ConfiguracaoSistema = new clsConfiguracaoSistema();
                ConfiguracaoSistema.Carregar();

                // This action expects the configured token with a constant suffix appended. The
                // plain integration token accepted by the other actions is refused here, and the
                // suffixed one is refused there.
                if (ConfiguracaoSistema.TokenIntegracaoAPIeGestao + "API_TOKEN_SUFFIX" != token.Replace("\"", "") || ConfiguracaoSistema.NumeroCnpj.Replace(".", "").Replace("-", "").Replace("/", "") != CNPJ.Replace(".", "").Replace("-", "").Replace("/", "").Replace("\"", ""))
                {
                    objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAOCONTABIL", 1, DateTime.Now, "Consulta de Dados Financeiros Detalhados.", string.Empty, string.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", string.Empty);

                    ContaPagarWebservice.CodigoRetorno = 0;
                    ContaPagarWebservice.MensagemRetorno = "Conjunto de informações – Código da empresa / Token / CNPJ inválidos";
                    dataSource.Add(ContaPagarWebservice);
                    return dataSource;
                }
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAOCONTABIL", 2, DateTime.Now, "Consulta de Dados Financeiros Detalhados.", string.Empty, string.Empty, ex.Message, string.Empty);
                ContaPagarWebservice.CodigoRetorno = 0;
                ContaPagarWebservice.MensagemRetorno = ex.Message;
                dataSource.Add(ContaPagarWebservice);
                return dataSource;
            }
            #endregion

            #region CONSULTA FATURAMENTO
            try
            {
                clsRelatorios rel = new clsRelatorios();
                // DataInicial and DataFinal have no range check here; the report receives them and
                // Documento unchanged.
                DataSet ds = rel.InformacoesFinanceiras(DataInicial, DataFinal, Documento);

                string dt = JsonConvert.SerializeObject(ds.Tables[0]);
                // dataSource is replaced by the mapped rows. If reading table 1 or the attachment
                // join then fails, the catch appends its error entry after those rows instead of
                // to an empty list.
                dataSource = JsonConvert.DeserializeObject<List<FinanceiroDetalhadoModel>>(dt);

                string dt2 = JsonConvert.SerializeObject(ds.Tables[1]);
                List<AnexoModel> lstAnexo = JsonConvert.DeserializeObject<List<AnexoModel>>(dt2);

                // The folder name comes from clsStaticConfiguracaoSistema.objConfig, not from the
                // configuration loaded for the token check, and is lowercased before it goes into
                // each attachment path.
                string pastaEmpresa = clsStaticConfiguracaoSistema.objConfig.PastaEmpresa.ToLower();
                foreach (FinanceiroDetalhadoModel item in dataSource)
                {
                    // Walking lstAnexo backwards lets RemoveAt drop the current attachment without
                    // shifting the ones still to visit. Because of the removal, each attachment
                    // goes to at most one item: the first report row, in list order, with its
                    // identifier. Later rows with the same identifier do not receive it.
                    for (int i = lstAnexo.Count - 1; i >= 0; i--)
                    {
                        if (item.Codigo_Identificador_lancamento == lstAnexo[i].Codigo_Identificador_lancamento)
                        {
                            // Anexos stays null for rows without attachments; it is created only
                            // when the first match appears.
                            if (item.Anexos == null)
                                item.Anexos = new List<AnexoModel>();

                            // CaminhoArquivo is built from a fixed base, the lowercased company
                            // folder, the conta_pagar folder and the attachment's Nome, with no
                            // URL encoding.
                            lstAnexo[i].CaminhoArquivo = "https://www.sistema.example/dados/sistema/empresas/" + pastaEmpresa + "/conta_pagar/" + lstAnexo[i].Nome;
                            item.Anexos.Add(lstAnexo[i]);

                            lstAnexo.RemoveAt(i);
                        }
                    }
                }

                // The status entry goes last, after all report rows.
                ContaPagarWebservice.CodigoRetorno = 1;
                ContaPagarWebservice.MensagemRetorno = "Requisição executada com sucesso";
                dataSource.Add(ContaPagarWebservice);

                objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAOCONTABIL", 0, DateTime.Now, "Consulta de Dados Financeiros Detalhada executada com sucesso.", string.Empty, string.Empty, string.Empty, string.Empty);
                return dataSource;
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAOCONTABIL", 2, DateTime.Now, "Consulta de Dados Financeiros Detalhados.", string.Empty, string.Empty, ex.Message, string.Empty);
                ContaPagarWebservice.CodigoRetorno = 0;
                ContaPagarWebservice.MensagemRetorno = ex.Message;
                dataSource.Add(ContaPagarWebservice);
                return dataSource;
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// Returns a customer's credit situation. Failures return the Response object with Status
        /// false and a message. Success returns an anonymous object with lowercase status, message
        /// and data, so the two outcomes serialize with different shapes. The action has no
        /// RegistroAluno step and takes codigoCliente directly.
        /// </summary>
        [System.Web.Http.HttpGet()]
        [System.Web.Http.Route("consultarFinanceiroCliente")]
        public object ConsultarCreditoCliente(string CNPJ, string token, int codigoEmpresa, int codigoCliente)
        {
            FinanceiroInformacoesClienteModel dadosRetorno = new FinanceiroInformacoesClienteModel();
            Response objResponseRetorno = new Response();

            // Same not-informed rules as the other actions, answered through Response instead of
            // CodigoRetorno.
            if (string.IsNullOrEmpty(token))
            {
                objResponseRetorno.Status = false;
                objResponseRetorno.Message = "Token não informado";
                return objResponseRetorno;
            }

            if (string.IsNullOrEmpty(CNPJ))
            {
                objResponseRetorno.Status = false;
                objResponseRetorno.Message = "CNPJ não informado";
                return objResponseRetorno;
            }

            if (codigoEmpresa == int.MinValue)
            {
                objResponseRetorno.Status = false;
                objResponseRetorno.Message = "Código da Empresa não informado";
                return objResponseRetorno;
            }

            #region DEFINIÇÃO CONEXÃO E VALIDAÇÕES
            try
            {
                clsECommerce objECommerce = new clsECommerce();
                DataTable dtRetorno = objECommerce.PesquisarStringConexao(codigoEmpresa);

                if (dtRetorno.Rows.Count == 0) { throw new Exception("Não existe empresa para o código"); }

                HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dtRetorno.Rows[0]["ds_banco"]);
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Consulta de Crédito do Cliente.", string.Empty, string.Empty, ex.Message, string.Empty);
                objResponseRetorno.Status = false;
                objResponseRetorno.Message = ex.Message;
                return objResponseRetorno;
            }

            // Quotes are removed only after the connection step, which uses codigoEmpresa alone.
            CNPJ = CNPJ.Replace("\"", "");
            token = token.Replace("\"", "");

            #region VALIDAÇÃO TOKEN
            try
            {
                clsConfiguracaoSistema ConfiguracaoSistema = new clsConfiguracaoSistema();
                ConfiguracaoSistema.Carregar();
                if (ConfiguracaoSistema.TokenIntegracaoAPIeGestao != token.Replace("\"", "") || ConfiguracaoSistema.NumeroCnpj.Replace(".", "").Replace("-", "").Replace("/", "") != CNPJ.Replace(".", "").Replace("-", "").Replace("/", "").Replace("\"", ""))
                {
                    objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Consulta de Crédito do Cliente.", string.Empty, string.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", string.Empty);

                    objResponseRetorno.Status = false;
                    objResponseRetorno.Message = "Conjunto de informações – Código da empresa / Token / CNPJ inválidos";
                    return objResponseRetorno;
                }
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Consulta de Crédito do Cliente.", string.Empty, string.Empty, ex.Message, string.Empty);
                objResponseRetorno.Status = false;
                objResponseRetorno.Message = ex.Message;
                return objResponseRetorno;
            }
            #endregion

            #endregion

            clsCliente objCliente = new clsCliente();

            try
            {
                // carregar fills objCliente's credit properties for codigoCliente.
                // VerificaFinanceiro supplies vlr_aberto and fg_inadimplente in its first row, and
                // an empty table makes Rows[0] throw into the catch.
                objCliente.carregar(codigoCliente);

                DataTable dtFinanceiro = objCliente.VerificaFinanceiro(codigoCliente);

                // Saldo is ValorCredito minus vlr_aberto. An unset credit, decimal.MinValue, gives
                // a saldo of 0 whatever the open amount. vlr_aberto counts only when it is a boxed
                // decimal, so DBNull gives 0. With credit 1000 and vlr_aberto 250.50 the saldo is
                // 749.50.
                decimal saldoCliente = objCliente.ValorCredito == decimal.MinValue ? decimal.Zero : objCliente.ValorCredito - (dtFinanceiro.Rows[0]["vlr_aberto"] as decimal? ?? decimal.Zero);
                // ValorAberto reads the same column through its text form. DBNull.ToString() is
                // empty and gives 0; otherwise Convert.ToDecimal parses the text with the current
                // culture. Inadimplente needs fg_inadimplente text of True or False in any case.
                // Anything else, including DBNull, throws FormatException, and the catch returns
                // Status false.
                var objRetorno = new FinanceiroInformacoesClienteModel()
                {
                    DataVerificaoCredito = objCliente.DataVerificaoCredito,
                    CreditoVerificado = objCliente.CreditoVerificado,
                    CreditoAprovado = objCliente.CreditoAprovado,
                    ValorCredito = objCliente.ValorCredito == decimal.MinValue ? decimal.Zero : objCliente.ValorCredito,
                    ValorAberto = dtFinanceiro.Rows[0]["vlr_aberto"].ToString() != string.Empty ? Convert.ToDecimal(dtFinanceiro.Rows[0]["vlr_aberto"].ToString()) : decimal.Zero,
                    Inadimplente = Convert.ToBoolean(dtFinanceiro.Rows[0]["fg_inadimplente"].ToString()),
                    Saldo = saldoCliente
                };

                objResponseRetorno.Status = true;
                objResponseRetorno.Message = "Dados disponibilizados com sucesso.";
                // The data field carries objRetorno. The Response object here only holds the
                // status and message copied into the anonymous answer.
                return new { status = objResponseRetorno.Status, message = objResponseRetorno.Message, data = objRetorno };
            }
            catch (Exception ex)
            {
                // Any failure in loading the customer or reading the row, including a missing row
                // or an unparsable flag, ends here with the exception text as Message; the log
                // adds the customer code.
                objLog.RegistroLogServico("LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Consulta de Crédito do Cliente.", string.Empty, string.Empty, ex.Message, "Código do Cliente: " + codigoCliente);
                objResponseRetorno.Status = false;
                objResponseRetorno.Message = ex.Message;
                return objResponseRetorno;
            }
        }

    }
}
