using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Web;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using WebApi.Models.Tipos;
using WebApi.Services.Tipos;
using WebApi.Models.ResponseAPI;
using WebApi.Models;
using System.IO;
using System.Net.Http;
using egestao.Negocio;

namespace WebApi.Helpers
{
    public static class Methods
    {
        static egestao.Paginas.Externo.eGestaoIntegracaoSystax objLog = new egestao.Paginas.Externo.eGestaoIntegracaoSystax();
        public static Response LogServico(Log l)
        {
            Response ret = new Response();
            try
            {
                var response = RegistroLogServico(l.Token, l.CdEmpresaAdmin, l.NomeServico, l.Tipo, l.DataOcorrencia,
                                                    l.TituloLog, l.CodigoRetorno, l.DescricaoRetorno, l.DescricaoDetalhada, l.CodigoItem);

                ret.Status = response;
                ret.Message = response ? "Processo de log realizado!" : "Não foi possível realizar o log!";
            }
            catch (Exception ex)
            {
                ret.Message = "Um erro ocorreu ao realizar o log - " + ex.Message;
            }

            return ret;
        }

        static bool RegistroLogServico(string Token, int CodigoEmpresaAdmin, string NomeServico, int Tipo,
            DateTime DataRegistro, string TituloLog, string CodigoRetorno, string DescricaoRetorno, string DescricaoDetalhadaLog, string CodigoItem)
        {
            // Only this exact token writes a log. Any other token returns false, and nothing is
            // written.
            if (Token == "<LOG_SERVICE_TOKEN>")
            {
                try
                {
                    egestao.Negocio.clsSystax objSystax = new egestao.Negocio.clsSystax();
                    egestao.Negocio.clsECommerce objECommerce = new egestao.Negocio.clsECommerce();

                    var dtString = objECommerce.PesquisarStringConexao(CodigoEmpresaAdmin);

                    if (dtString.Rows.Count == 0)
                        throw new Exception("Não existe empresa para o código" + CodigoEmpresaAdmin.ToString());

                    // The company's database string is put in the session before RegistraLog runs.
                    // Without a session this throws and is rewrapped below with the company code.
                    HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dtString.Rows[0]["ds_banco"]);

                    objSystax.RegistraLog(NomeServico, Tipo, DataRegistro, TituloLog, CodigoRetorno, DescricaoRetorno, DescricaoDetalhadaLog, CodigoItem);
                }
                catch (Exception ex)
                {
                    throw new Exception("Falha efetuando registro de log de servico, empresa: " + CodigoEmpresaAdmin.ToString() + " - " + ex.Message);
                }

                return true;
            }
            else
                return false;
        }

        internal static void RegistraExecption(object servico, 
            string errorMsg, 
            object metodo, 
            Exception ex,
            int cdEmpresa)
        {
            try
            {
                string logMsg = string.Format("Serviço: {0}, Erro: {1}, Método: {2}, Empresa: {3}", 
                    servico, 
                    errorMsg, 
                    metodo, 
                    cdEmpresa) +
                        $"\nExceção: {ex.Message}" +
                         $"\nStackTrace: {ex.StackTrace}";

                string logFilePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", "error_log.txt");
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(logFilePath));
                // Any failure while writing the log goes only to the console, so logging never
                // throws into the caller.
                System.IO.File.AppendAllText(logFilePath, string.Format("{0}: {1}\n\n", DateTime.Now, logMsg));
            }
            catch (Exception logEx)
            {
                Console.WriteLine("Erro ao registrar exceção: " + logEx.Message);
            }
        }
        
        public static string GetConnectionStringEmpresa(int cdEmpresa)
        {
            egestao.Negocio.clsECommerce objECommerce = new egestao.Negocio.clsECommerce();
            var dtString = objECommerce.PesquisarStringConexao(cdEmpresa);

            if (dtString.Rows.Count == 0)
                throw new Exception("Não existe empresa para o código");

            // Only the first row is used. A DBNull ds_banco becomes an empty string.
            var ds_banco = Convert.ToString(dtString.Rows[0]["ds_banco"]);

            return ds_banco;
        }

        public static bool ValidaTokenCNPJ(string token, string CNPJ, clsConfiguracaoSistema objConfig)
        {
            // UrlDecode turns '+' into a space, which is why the configured token has its '+'
            // replaced before comparing. Quotes around the received token or CNPJ are ignored.
            token = HttpUtility.UrlDecode(token);

            if (objConfig.TokenIntegracaoAPIeGestao.Replace("+", " ") != token.Replace("\"", "") ||
                  objConfig.NumeroCnpj.Replace(".", "").Replace("-", "").Replace("/", "") != CNPJ.Replace(".", "").Replace("-", "").Replace("/", "").Replace("\"", ""))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Converte de forma dinâmica uma DataTable em uma lista de objetos forte tipada
        /// </summary>
        /// <typeparam name="T">Tipo do objeto a ser criado na lista</typeparam>
        /// <param name="dt">Tabela retornada do SP</param>
        /// <param name="checkSubField">Verifica sub campos do objeto ¹</param>
        /// <returns></returns>
        /// <remarks>
        /// <list type="bullet|number">
        /// <item><term>Sub campos possuem uma class própria para determinado campo caso exista, não checando recorisamente</term></item>
        ///  </list>
        /// </remarks>
        public static List<T> DataTableToList<T>(this DataTable dt, bool checkSubField = false) where T : new()
        {
            List<T> ret = new List<T>();
            // Column names are lower-cased once per table so each row reuses the list.
            List<string> columns = dt.Columns.Cast<DataColumn>().ToList()
                .Select(column => column.ColumnName.ToLower()).ToList();

            // Percorre linhas
            foreach (DataRow dr in dt.Rows)
            {
                T obj = new T();

                ret.Add(DataRowToObject(obj, dr, columns, checkSubField));
            }

            return ret;
        }

        /// <summary>
        /// Converte de forma dinâmica uma DataTable em uma lista de objetos forte tipada, podendo pegar os sub campos descencentemente
        /// </summary>
        /// <typeparam name="T">Tipo do objeto a ser criado na lista</typeparam>
        /// <param name="dt">Tabela retornada do SP</param>
        /// <param name="checkSubField">Verifica sub campos do objeto ¹</param>
        /// <returns></returns>
        /// <remarks>
        /// <list type="bullet|number">
        /// <item><term>Sub campos possuem uma class própria para determinado campo caso exista, checando recorisamente</term></item>
        ///  </list>
        /// </remarks>
        public static List<T> DataTableToListRecursive<T>(DataTable dt, bool checkSubField = true) where T : new()
        {
            List<T> ret = new List<T>();
            List<string> columns = dt.Columns.Cast<DataColumn>().ToList()
                .Select(column => column.ColumnName.ToLower()).ToList();

            // Percorre linhas
            foreach (DataRow dr in dt.Rows)
            {
                T obj = new T();

                ret.Add(DataRowToObjectRecursive(obj, dr, columns, checkSubField));
            }

            return ret;
        }

        /// <summary>
        /// Converte de forma dinâmica uma DataTable em um objeto forte tipado, pegando sua primeira linha
        /// </summary>
        /// <typeparam name="T">Tipo do objeto a ser criado na lista</typeparam>
        /// <param name="dt">Tabela retornada do SP</param>
        /// <param name="checkSubField">Verifica sub campos do objeto ¹</param>
        /// <returns></returns>
        /// <remarks>
        /// <list type="bullet|number">
        /// <item><term>Sub campos possuem uma class própria para determinado campo caso exista, não checando recorisamente</term></item>
        ///  </list>
        /// </remarks>
        public static T DataTableToSingleObject<T>(this DataTable dt, bool checkSubField = false) where T : new()
        {
            T obj = new T();
            List<string> columns = dt.Columns.Cast<DataColumn>().ToList()
                .Select(column => column.ColumnName.ToLower()).ToList();

            // Only the first row is read. With no rows the result is default(T), which is null for
            // classes.
            if (dt.Rows.Count > 0)
                DataRowToObject(obj, dt.Rows[0], columns, checkSubField);
            else
                obj = default(T);

            return obj;
        }

        /// <summary>
        /// Converte cada linha (DataRow) e a transforma em um objeto forte tipado, sendo que pode chamar novamente ele mesmo
        /// para inspecionar e preencher os sub campos também
        /// </summary>
        /// <typeparam name="T">Tipo do objeto a ser retornado</typeparam>
        /// <param name="objectDefault">Objeto de preenchimento</param>
        /// <param name="dr">Linha da consulta para preencher os campos e sub campos</param>
        /// <param name="columns">Colunas disponíveis na tabela</param>
        /// <param name="checkSubField">Habilita ou não a verificação em cima dos sub-campos do objeto¹</param>
        /// <returns></returns>
        /// <remarks>
        /// <list type="bullet|number">
        /// <item><term>Sub campos possuem uma class própria para determinado campo caso exista, não checando recorisamente</term></item>
        ///  </list>
        /// </remarks>
        public static T DataRowToObject<T>
            (T objectDefault,
             DataRow dr, List<string> columns, bool checkSubField = false)
        {
            // Only non-public instance fields are read, and a field fills only if its name equals
            // the lower-cased column name. Auto-property backing fields never match.
            FieldInfo[] objFields = objectDefault.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic);

            foreach (var field in objFields)
            {
                try
                {
                    Type fieldInfoType = field.FieldType;

                    // Se for um Object/Class e for habilitada a consulta dos sub campos, é chamada novamente o método passando o SubCampo como object atual
                    if (checkSubField && fieldInfoType.IsClass && fieldInfoType != typeof(String) && !fieldInfoType.IsArray)
                    {
                        // A sub-field type without a parameterless constructor throws here. The
                        // catch below then skips that field.
                        object instance = Activator.CreateInstance(fieldInfoType);

                        // SubCampo como primeiro objeto no método
                        field.SetValue(objectDefault, DataRowToObject(instance, dr, columns));
                    }

                    // Caso seja uma coluna válida
                    if (columns.Contains(field.Name))
                    {
                        TypeConverter typeConv = TypeDescriptor.GetConverter(fieldInfoType);
                        object filled = fieldInfoType.IsValueType ? Activator.CreateInstance(fieldInfoType) : null;
                        object value = dr[field.Name];

                        #region Verificações de tipo/classe do objeto com da coluna da DataRow
                        
                        // A TypeConverter is tried first, then an exact type match, then enums. A
                        // DBNull value matches none of these, so non-enum fields get null or the
                        // type's zero.
                        if (typeConv.CanConvertFrom(value.GetType()))
                            filled = typeConv.ConvertFrom(value);
                        
                        else if (fieldInfoType == value.GetType())
                            filled = value;

                        // Verificar enum válydo caso  DataRow seja um int e o enum seja uma declaração inline em vez de definition
                        else if (fieldInfoType.IsEnum)
                        {
                            var convertedValue = fieldInfoType.GetEnumUnderlyingType() == typeof(int) ? Convert.ToInt32(value) : (object)value;
                            // An undefined enum value leaves the field at its zero value. For a
                            // DBNull column, Convert.ToInt32 throws and the field is skipped.
                            filled = Enum.IsDefined(fieldInfoType, convertedValue) ? value : filled;
                        }

                        #endregion

                        field.SetValue(objectDefault, filled);
                    }

                }
                catch (Exception)
                {
                    // A failing field is skipped and keeps whatever value it already had, so one
                    // bad column does not lose the rest of the row.
                    continue;
                }
            }

            return objectDefault;
        }

        /// <summary>
        /// Converte cada linha (DataRow) e a transforma em um objeto forte tipado, podendo pegar os sub campos tambem, descendentemente
        /// </summary>
        /// <typeparam name="T">Tipo do objeto a ser retornado</typeparam>
        /// <param name="objectDefault">Objeto de preenchimento</param>
        /// <param name="dr">Linha da consulta para preencher os campos e sub campos</param>
        /// <param name="columns">Colunas disponíveis na tabela</param>
        /// <param name="checkSubField">Habilita ou não a verificação em cima dos sub-campos do objeto¹</param>
        /// <returns></returns>
        /// <remarks>
        /// <list type="bullet|number">
        /// <item><term>Sub campos possuem uma class própria para determinado campo caso exista, checando recorisamente</term></item>
        ///  </list>
        /// </remarks>
        public static T DataRowToObjectRecursive<T>
            (T objectDefault,
             DataRow dr, List<string> columns, bool checkSubField = true)
        {
            FieldInfo[] objFields = objectDefault.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic);

            foreach (var field in objFields)
            {
                try
                {
                    Type fieldInfoType = field.FieldType;

                    // Se for um Object/Class e for habilitada a consulta dos sub campos, é chamada novamente o método passando o SubCampo como object atual
                    if (checkSubField && fieldInfoType.IsClass && fieldInfoType != typeof(String) && !fieldInfoType.IsArray)
                    {
                        object instance = Activator.CreateInstance(fieldInfoType);

                        // SubCampo como primeiro objeto no método
                        field.SetValue(objectDefault, DataRowToObjectRecursive(instance, dr, columns, true));
                    }

                    // Caso seja uma coluna válida
                    if (columns.Contains(field.Name))
                    {
                        TypeConverter typeConv = TypeDescriptor.GetConverter(fieldInfoType);
                        object filled = fieldInfoType.IsValueType ? Activator.CreateInstance(fieldInfoType) : null;
                        object value = dr[field.Name];

                        #region Verificações de tipo/classe do objeto com da coluna da DataRow

                        if (typeConv.CanConvertFrom(value.GetType()))
                            filled = typeConv.ConvertFrom(value);

                        else if (fieldInfoType == value.GetType())
                            filled = value;

                        // Verificar enum válydo caso  DataRow seja um int e o enum seja uma declaração inline em vez de definition
                        else if (fieldInfoType.IsEnum)
                        {
                            var convertedValue = fieldInfoType.GetEnumUnderlyingType() == typeof(int) ? Convert.ToInt32(value) : (object)value;
                            filled = Enum.IsDefined(fieldInfoType, convertedValue) ? value : filled;
                        }

                        #endregion

                        field.SetValue(objectDefault, filled);
                    }

                }
                catch (Exception)
                {
                    continue;
                }
            }

            return objectDefault;
        }

        /// <summary>
        /// Lê a resposta HTTP e deserializa o JSON para o tipo especificado T.
        /// </summary>
        /// <typeparam name="T">O tipo para o qual a resposta JSON será deserializada.</typeparam>
        /// <param name="response">O objeto HttpWebResponse contendo a resposta HTTP.</param>
        /// <returns>Objeto do tipo T deserializado da resposta JSON.</returns>
        public static T ReadResponse<T>(HttpWebResponse response)
        {
            string responseString = null;

            // Lê o conteúdo da resposta
            using (var streamReader = new StreamReader(response.GetResponseStream()))
            {
                // The whole body is read into a string before deserializing. The response is
                // closed afterwards, so it cannot be read again.
                responseString = streamReader.ReadToEnd();
            }

            // Deserializa o conteúdo JSON para o tipo especificado T usando a biblioteca Newtonsoft.Json
            T objDes = JsonConvert.DeserializeObject<T>(responseString);

            // Fecha a resposta
            response.Close();

            return objDes;
        }

        /// <summary>
        /// Envia uma requisição HTTP para a URL especificada com o método HTTP especificado e o corpo da requisição fornecido.
        /// </summary>
        /// <typeparam name="T">O tipo da resposta esperado.</typeparam>
        /// <param name="url">A URL para a qual a requisição será enviada.</param>
        /// <param name="method">O método HTTP a ser usado na requisição (ex.: GET, POST).</param>
        /// <param name="body">O corpo da requisição a ser enviado.</param>
        /// <returns>Um objeto do tipo clsRequestResponse<T> contendo os dados da resposta.</returns>
        public static clsRequestResponse<T> SendHttpRequest<T>(string url, string method, object body = null)
        {
            HttpWebResponse httpResponse = null;

            try
            {
                // Cria a requisição
                var request = WebRequest.Create(url) as HttpWebRequest;

                // Configura o método
                request.Method = method;

                // Escreve o JSON no corpo da requisição
                if (body != null)
                {
                    // Cria string do body
                    var bodyAsStr = JsonConvert.SerializeObject(body);

                    // Converte o body em bytes
                    var dataBytes = Encoding.UTF8.GetBytes(bodyAsStr);

                    // Prepara o request
                    request.ContentType = "application/json";

                    // Define o tamanho do conteúdo
                    request.ContentLength = dataBytes.Length;

                    using (Stream requestStream = request.GetRequestStream())
                    {
                        requestStream.Write(dataBytes, 0, dataBytes.Length);
                    }
                }

                // Pega o response
                httpResponse = (request.GetResponse() as HttpWebResponse);
            }
            catch (WebException ex) when (ex.Response != null)
            {
                // Tratamento para percorrer data quando o envio do propósito HttpWebRequest não retorna response OK(200) no getResponse
                httpResponse = (HttpWebResponse)ex.Response;
            }

            // Define a classe clsRequestResponse pois do contrário é lançada exception pelo TItem na ser passado
            var objRequestResponse = new clsRequestResponse<T>()
            {
                ResponseCode = httpResponse.StatusCode, // Pega o status code do Get response do try/catch acima
                DeserializedClass = ReadResponse<T>(httpResponse) // Método de preenchimento com a string do request
            };

            return objRequestResponse;
        }

        public static HttpWebResponse SendHttpRequest(string url, string method, object body, string token = null, string authType = "Bearer")
        {
            try
            {
                // Cria a requisição
                var request = WebRequest.Create(url) as HttpWebRequest;

                // Configura o método
                request.Method = method;

                if (token != null)
                {
                    // Adiciona token, este endpoint irá retona um erro chamando sem um token 
                    request.Headers.Add("Authorization", authType + " " + token);
                }

                // Escreve o JSON no corpo da requisição
                if (body != null)
                {
                    // Prepara o request
                    request.ContentType = "application/json";

                    using (Stream requestStream = request.GetRequestStream())
                    {
                        // Cria string do body
                        var bodyAsStr = JsonConvert.SerializeObject(body);

                        // Converte o body em bytes
                        var dataBytes = Encoding.UTF8.GetBytes(bodyAsStr);

                        requestStream.Write(dataBytes, 0, dataBytes.Length);
                    }
                }

                // Pega o response
                return (request.GetResponse() as HttpWebResponse);
            }
            catch (WebException ex)
            {
                // Tratamento para percorrer data quando o envio do propósito HttpWebRequest não retorna response OK(200) no getResponse
                return (HttpWebResponse)ex.Response;
            }
        }

        public static void RegistraExecption(string servico, string message, string methodName, Exception ex, int? cdEmpresa = null, string ds_usuario = null)
        {
            // Needs HttpContext.Current, so it can only be called within a request.
            clsUtil.GravaLogErro(DateTime.Now.ToString()
                , "WebAPI Integracao - Serviço: " + servico
                , $"{message} - Nome do método: {methodName ?? "Ñão informado"} - " + (cdEmpresa == null ? "Sem código de empresa disponível" : "Código da empresa: " + cdEmpresa.ToString())
                , int.MinValue
                , ds_usuario ?? string.Empty
                , $"IP:{clsBase.GetIp()}"
                , $"Exception: {ex.Message} -Inner excpetion: {(string.IsNullOrWhiteSpace(ex.InnerException?.Message) ? "Não informada" : ex.InnerException.Message)}" +
                  $" - Exception completa: { ex.ToString()}"
                , $"Query string:" + Convert.ToString(HttpContext.Current.Request.Url.OriginalString));
        }

        public static CondicaoFaturamentoModel BuscarCondicaoFaturamentoPadrao(int cdEmpresa)
        {
            var typeService = new TypeService();

            var condicoesDeFaturamento = typeService.ConsultarTipo<CondicaoFaturamentoModel>(clsDominioBase.Tipodominio.CondicaoFaturamento, cdEmpresa);
            // The match is case-insensitive but accent-sensitive, so "SEM DEBITO" matches and "sem
            // débito" does not. With no match the first entry is used, and an empty list throws.
            var condicaoSemDebito = condicoesDeFaturamento.Tipos
                .Where(condicao => condicao.CondicaoFaturamento.ToLowerInvariant()
                .Contains("sem debito"))
                .FirstOrDefault();

            return condicaoSemDebito ?? condicoesDeFaturamento.Tipos.First();
        }

        public static PaisModel BuscarTipoPadrao(int cdEmpresa)
        {
            var typeService = new TypeService();

            var pais = typeService.ConsultarTipo<PaisModel>(clsDominioBase.Tipodominio.Pais, cdEmpresa);
            // "BRASIL" matches and "Brazil" does not. An empty list throws from First.
            var brasil = pais.Tipos
                .Where(condicao => condicao.Pais.ToLowerInvariant()
                .Contains("brasil"))
                .FirstOrDefault();

            return brasil ?? pais.Tipos.First();
        }

        /// <summary>
        /// Columns come from the public properties of T. An empty list gives a table with columns
        /// and no rows.
        /// </summary>
        public static DataTable ConvertToDataTable<T>(List<T> list)
        {
            DataTable dataTable = new DataTable();

            // Obter as propriedades da classe T
            PropertyInfo[] properties = typeof(T).GetProperties();

            // Criar colunas para cada propriedade
            foreach (PropertyInfo property in properties)
            {
                // Ajuste para lidar com tipos anuláveis
                var propertyType = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                dataTable.Columns.Add(property.Name, propertyType);
            }

            // Preencher o DataTable com os valores
            foreach (T item in list)
            {
                DataRow row = dataTable.NewRow();

                foreach (PropertyInfo property in properties)
                {
                    // Se o valor for nulo, use DBNull.Value
                    row[property.Name] = property.GetValue(item, null) ?? DBNull.Value;
                }

                dataTable.Rows.Add(row);
            }

            return dataTable;
        }
    }

    public static class NfeManager
    {
        // Token com validade apenas para as transações de XML
        const string _token_nfe = "<NFE_TOKEN>";

        /// <summary>
        /// Incluir nota fiscal eletrônica assinada
        /// </summary>
        /// <param name="codigoEmpresa">Código da empresa</param>
        /// <param name="xml">String com passagem XML dentro do Request body declarado na class apenas como "xml": "valor"</param>
        /// <param name="entrada">Indica se a nota fiscal é de entrada</param>
        /// <returns></returns>
        /// <exception cref="Exception">Caso ocorrer alguma falha</exception>
        public static int? IncluirNotaFiscalEletronicaAssinada(int codigoEmpresa, string xml, bool entrada = true)
        {
            var objConfiguracaoSistema = new clsConfiguracaoSistema();
            objConfiguracaoSistema.CarregarParametrosNFe(codigoEmpresa);
            objConfiguracaoSistema.Carregar();

            // Carregando documento XML e validando xml informado
            XmlDocument objXmlDocument = new XmlDocument() { XmlResolver = null };
            // Versao310 takes priority when it is set.
            string versaoNfe = string.IsNullOrEmpty(objConfiguracaoSistema.Versao310) ? 
                objConfiguracaoSistema.VersaoNFe : objConfiguracaoSistema.Versao310;
            string nomeArquivoXsd = "nfe_v" + versaoNfe + ".xsd";

            // Version "1.10" has no version subfolder. Version "4.00" resolves to
            // xsd/4.00/nfe_v4.00.xsd.
            string fullPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, System.Configuration.ConfigurationManager.AppSettings["lormero.xsd.caminho.fisico"], "xsd", versaoNfe == "1.10" ? "" : versaoNfe, nomeArquivoXsd);

            objXmlDocument.Schemas.Add("http://www.portalfiscal.inf.br/nfe", fullPath);

            // As credenciais são pré estabelecidas para este tipo de integração (Nota fiscal Assinada)
            clsNotaFiscalEletronica objNotaFiscalEletronica = new clsNotaFiscalEletronica()
            {
                XmlAssinado = true,
                TipoEmissao = 1,
                CodigoNotaFiscalEletronicaSituacao = clsNotaFiscalEletronica.Situacao.Nfe_Autorizado
            };

            #region Bloco de checagem da nota fiscal como pertencente ao CNPJ verificado

            // Realizando validação do XML no XSD
            if (ValidateNfeXML(objXmlDocument, xml, out string validationResult) is false)
                throw new Exception("XML inválido, " + validationResult);

            // Carregar o arquivo XML
            XPathNavigator navigator = objXmlDocument.CreateNavigator();
            XmlNamespaceManager namespaceManager = new XmlNamespaceManager(navigator.NameTable);

            // Registrar o namespace da NFe
            namespaceManager.AddNamespace("nfe", "http://www.portalfiscal.inf.br/nfe");

            // Encontrar o nó <nfe:CNPJ> dentro de <nfe:emit> (emitente)
            XPathNodeIterator iterator = navigator.Select("/nfe:NFe/nfe:infNFe/nfe:emit/nfe:CNPJ", namespaceManager);

            // Obter o primeiro nó <nfe:CNPJ> encontrado
            iterator.MoveNext();

            // The XML holds the CNPJ as digits only, so the configured value is stripped of
            // punctuation before comparing.
            var emitenteDaEmpresa = objConfiguracaoSistema.NumeroCnpj.Replace(".", "").Replace("-", "").Replace("/", "") == iterator.Current.InnerXml;

            objNotaFiscalEletronica.NFEntrada = entrada;

            // Para nota de saída, o CNPJ do emitente deve ser o mesmo CNPJ da configuração da empresa consultada
            if (emitenteDaEmpresa is false && entrada is false)
                throw new Exception("O CNPJ do emitente deve ser igual para a nota fiscal do pedido de venda");

            #endregion

            // Atribuindo dados ao model responsável por salvar no banco de dados
            // Grava o xml da NF
            clsFaturamento objFaturamento = new clsFaturamento();
            // GravaXML receives 1 for an entry note and 0 for an exit note. It runs before the
            // invoice row is inserted.
            objFaturamento.GravaXML(xml, Convert.ToInt32(entrada));

            // Passar o xml inserido manualmente
            return IncluirNotaFiscalEletronica(codigoEmpresa, objNotaFiscalEletronica, xml, objXmlDocument);
        }

        /// <summary>
        /// Inclui uma nota fiscal eletrônica
        /// </summary>
        /// <param name="codigoEmpresa">Código da empresa</param>
        /// <param name="objNotaFiscalEletronica">Model std de nota fiscal eletrônica</param>
        /// <param name="xml">XML informado pelo usuário no Request</param>
        /// <param name="objXmlDocument">Documento de XML com a estrutura marca bancária</param>
        /// <returns></returns>
        private static int? IncluirNotaFiscalEletronica(int codigoEmpresa, clsNotaFiscalEletronica objNotaFiscalEletronica, string xml, XmlDocument objXmlDocument)
        {
            //Carregando chave da nota fiscal
            if (objNotaFiscalEletronica.CodigoNotaFiscalEletronicaTipo == clsNotaFiscalEletronica.Tipo.NFe
                || objNotaFiscalEletronica.CodigoNotaFiscalEletronicaTipo == clsNotaFiscalEletronica.Tipo.NFCe)
            {
                //NFe 
                objNotaFiscalEletronica.ChaveAcesso = objXmlDocument.GetElementsByTagName("NFe").Item(0)["infNFe"].Attributes["Id"].Value.Substring(3);
            }
            else
            {
                //NFSe
                objNotaFiscalEletronica.ChaveAcesso = objXmlDocument.GetElementsByTagName("PedidoEnvioRPS").Item(0).ChildNodes[1].ChildNodes[0].InnerText;
            }

            // Atribuições padrões do método envolvidas na query
            objNotaFiscalEletronica.CodigoEmpresaAdmin = codigoEmpresa;
            objNotaFiscalEletronica.Xml = xml;
            objNotaFiscalEletronica.TipoEmissao = 1;

            // Caso a situação não seja autorizada, a nota é definida como pendente
            if (!(objNotaFiscalEletronica.CodigoNotaFiscalEletronicaSituacao == clsNotaFiscalEletronica.Situacao.Nfe_Autorizado))
                objNotaFiscalEletronica.CodigoNotaFiscalEletronicaSituacao = clsNotaFiscalEletronica.Situacao.Nfe_Pendente;

            // Id da nota fiscal inserida
            var nfeInserted = objNotaFiscalEletronica.Inserir();

            // A negative id from Inserir is returned as null.
            return nfeInserted >= 0 ? nfeInserted : (int?)null;
        }

        /// <summary>
        /// Método responsável pela verificação do documento XML a partir do XSD que acompanha o sistema
        /// </summary>
        /// <param name="objXmlDocument">XmlDocument da class instanciada</param>
        /// <param name="xml">String </param>
        /// <param name="validationResult"></param>
        /// <returns></returns>
        private static bool ValidateNfeXML(XmlDocument objXmlDocument, string xml, out string validationResult)
        {
            // Loading happens inside the validation call, so the document is only filled once it
            // gets here.
            objXmlDocument.LoadXml(xml);

            string valid = string.Empty;

            // Realizando leitura de eventos/erros do XML lendo o XSD e atribuindo a variável definida, caso não ocorra erro, o campo não será preenchido, por isso o utilizo
            // para indicar se a validação documento informado foi válida ou não
            ValidationEventHandler eventHandler = new ValidationEventHandler((sender, e) => ValidationEventHandler(sender, e, ref valid));

            // Realizando validação do documento
            objXmlDocument.Validate(eventHandler);

            // Atribuindo validação do documento
            validationResult = valid;

            // Caso a variável string seja vazia(default) significa que o documento foi válido
            return validationResult == string.Empty;
        }

        /// <summary>
        /// Método responsável pela apresentar o evento e(arguments) de validação
        /// </summary>
        /// <param name="sender">Class base da chamada de evento</param>
        /// <param name="e">Evento atual de validação</param>
        /// <param name="validXml">Variável que vai ser preenchida caso tenha erro ou vazia caso sucesso</param>
        private static void ValidationEventHandler(object sender, ValidationEventArgs e, ref string validXml)
        {
            //Erro na validação do XML
            validXml = e.Message;
        }
    }

    public class RequiredIfFalse : ValidationAttribute
    {
        private string _propertyToValidate;

        public RequiredIfFalse(string propertyToValidate)
        {
            _propertyToValidate = propertyToValidate;
        }

        public override bool RequiresValidationContext => true;

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // _propertyToValidate must name an existing property, because an unknown name throws
            // here.
            var property = validationContext.ObjectInstance.GetType().GetProperty(_propertyToValidate);
            // Only a plain bool is checked. bool? or any other type always passes.
            if (property.PropertyType != typeof(bool))
            {
                return ValidationResult.Success;
            }

            var propertyValue = property.GetValue(validationContext.ObjectInstance, null);
            if (!(bool)propertyValue)
            {
                bool isString = value is string;
                // null and "" count as missing, but whitespace does not. Non-string values are
                // only checked for null.
                if (value == null || (isString && string.IsNullOrEmpty((string)value)))
                {
                    return new ValidationResult(ErrorMessage = $"O campo {validationContext.DisplayName} deve ser informado quando o campo {property.Name} é falso");
                }
            }

            return ValidationResult.Success;
        }
    }

    public class RequiredIfNull : ValidationAttribute
    {
        private string _propertyToValidate;
        private bool _oneOrAnother = false;

        public RequiredIfNull(string propertyToValidate, bool oneOrAnother = false)
        {
            _propertyToValidate = propertyToValidate;
            _oneOrAnother = oneOrAnother;
        }

        public override bool RequiresValidationContext => true;

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var property = validationContext.ObjectInstance.GetType().GetProperty(_propertyToValidate);
            if (property.PropertyType != typeof(string))
            {
                return ValidationResult.Success;
            }

            // The attribute must sit on a string property, because the (string)value casts below
            // throw otherwise. Whitespace counts as empty.
            var propertyValue = property.GetValue(validationContext.ObjectInstance, null) as string;

            // With _oneOrAnother, exactly one of the two fields may be filled. Without it, at
            // least one must be.
            if (_oneOrAnother)
            {
                //Caso tenham sido informados os dois campos, entra na condição de falha
                if (!string.IsNullOrWhiteSpace(propertyValue) 
                    && !string.IsNullOrWhiteSpace((string)value))
                {
                    ErrorMessage = $"Apenas um dos campos deve ser informado ({validationContext.DisplayName} / {property.Name} )";
                    return new ValidationResult(ErrorMessage);
                }
            }

            // Obrigatória a informação desta comparação com um ou outro!
            if (string.IsNullOrWhiteSpace(propertyValue))
            {
                if (string.IsNullOrWhiteSpace((string)value))
                {
                    ErrorMessage = $"Um dos campos devem ser informados ({validationContext.DisplayName} / {property.Name})";
                    return new ValidationResult(ErrorMessage);
                }
            }

            return ValidationResult.Success;
        }
    }

    public class SerializeOnlyPropertiesResolver : Newtonsoft.Json.Serialization.DefaultContractResolver

    {
        protected override IList<Newtonsoft.Json.Serialization.JsonProperty> CreateProperties(Type type, Newtonsoft.Json.MemberSerialization memberSerialization)
        {
            IList<Newtonsoft.Json.Serialization.JsonProperty> all = base.CreateProperties(type, memberSerialization);
            return all;
        }
    }
}
