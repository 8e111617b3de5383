/*
 * Gives the business classes their database and HTTP plumbing. SQL runs on PostgreSQL against
 * either the company database or the central database. The company connection string is kept
 * encrypted in the session and decrypted on each use; the central one comes from the
 * configuration. Positional arguments become @p0, @p1 and onward, with null, int.MinValue and
 * DateTime.MinValue sent as NULL, so queries written as '@pN IS NULL OR ...' treat them as no
 * filter. Each call opens and disposes its own connection, so nothing is shared between calls.
 * TripleDES helpers decrypt the connection string, and a JSON HTTP helper backs the login-token
 * calls.
 */
using Newtonsoft.Json;
using Npgsql;
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace egestao.Negocio
{
    /// <summary>
    /// Base da camada de negócio: acesso ao banco (PostgreSQL), criptografia da string de conexão e token de login.
    /// </summary>
    public class clsBase
    {
        /// <summary>
        /// Key that ConexaoEmpresa passes to Decrypt with useHashing true. The session value must
        /// have been produced by Encrypt with this same key and flag.
        /// </summary>
        public const string CHAVE_CONEXAO = "ENCRYPTION_KEY_PLACEHOLDER";

        /// <summary>Usuário que faz a operação.</summary>
        [JsonIgnore]
        public int CodigoUsuario { get; set; } = int.MinValue;

        /// <summary>String de conexão do banco central (empresas e usuários admin).</summary>
        public static string ConexaoCentral => ConfigurationManager.ConnectionStrings["egestao.central"].ConnectionString;

        /// <summary>String de conexão da empresa da sessão (Session["v_connectionstring"], criptografada).</summary>
        public static string ConexaoEmpresa
        {
            get
            {
                // The null-conditional chain covers code running outside a request or without a
                // session. That case ends in the exception below rather than a
                // NullReferenceException.
                var valor = HttpContext.Current?.Session?["v_connectionstring"] as string;
                if (string.IsNullOrEmpty(valor))
                    throw new InvalidOperationException("Conexão da empresa não definida na sessão");
                return Decrypt(valor, CHAVE_CONEXAO, true);
            }
        }

        private static NpgsqlCommand Comando(NpgsqlConnection con, string sql, object[] parametros)
        {
            var cmd = new NpgsqlCommand(sql, con);
            for (int i = 0; i < parametros.Length; i++)
            {
                var valor = parametros[i];
                // These markers mean "no value" across the model classes, whose int properties
                // start at int.MinValue. A real int.MinValue or DateTime.MinValue can therefore
                // never be stored. Decimal -1 defaults are not converted and go out as -1.
                if (valor == null || (valor is int n && n == int.MinValue) || (valor is DateTime d && d == DateTime.MinValue))
                    valor = DBNull.Value;
                cmd.Parameters.AddWithValue("p" + i, valor);
            }
            return cmd;
        }

        /// <summary>Executa consultas (separadas por ';') e devolve uma tabela para cada uma. Parâmetros: @p0, @p1...; null, int.MinValue e DateTime.MinValue viram NULL.</summary>
        private static DataSet ConsultarEm(string conexao, string sql, params object[] parametros)
        {
            // Fill opens and closes the connection itself. A batch of ';'-separated SELECTs fills
            // Tables[0], Tables[1] and onward in order.
            var ds = new DataSet();
            using (var con = new NpgsqlConnection(conexao))
            using (var da = new NpgsqlDataAdapter(Comando(con, sql, parametros)))
                da.Fill(ds);
            return ds;
        }

        private static object EscalarEm(string conexao, string sql, params object[] parametros)
        {
            using (var con = new NpgsqlConnection(conexao))
            {
                // ExecuteScalar yields the first column of the first row, or null when there is
                // none. Callers that cast the result to int, such as an INSERT ... RETURNING,
                // depend on a row coming back.
                con.Open();
                using (var cmd = Comando(con, sql, parametros))
                    return cmd.ExecuteScalar();
            }
        }

        private static int ExecutarEm(string conexao, string sql, params object[] parametros)
        {
            using (var con = new NpgsqlConnection(conexao))
            {
                con.Open();
                // The result is the number of rows affected.
                using (var cmd = Comando(con, sql, parametros))
                    return cmd.ExecuteNonQuery();
            }
        }

        protected static DataSet Consultar(string sql, params object[] parametros) => ConsultarEm(ConexaoEmpresa, sql, parametros);
        protected static object Escalar(string sql, params object[] parametros) => EscalarEm(ConexaoEmpresa, sql, parametros);
        protected static int Executar(string sql, params object[] parametros) => ExecutarEm(ConexaoEmpresa, sql, parametros);
        protected static DataSet ConsultarCentral(string sql, params object[] parametros) => ConsultarEm(ConexaoCentral, sql, parametros);
        protected static object EscalarCentral(string sql, params object[] parametros) => EscalarEm(ConexaoCentral, sql, parametros);
        protected static int ExecutarCentral(string sql, params object[] parametros) => ExecutarEm(ConexaoCentral, sql, parametros);

        /// <summary>Cláusula de paginação: pageCount registros por página, pageNumber a partir de 1.</summary>
        protected static string Paginacao(int pageCount, int pageNumber)
        {
            if (pageCount <= 0)
                return string.Empty;
            // Example: pageCount 20 and pageNumber 3 give LIMIT 20 OFFSET 40. A pageNumber of 0 or
            // below is treated as 1. A pageCount of 0 or below adds nothing, so every row is
            // returned.
            return " LIMIT " + pageCount + " OFFSET " + (Math.Max(pageNumber, 1) - 1) * pageCount;
        }

        private static TripleDES Algoritmo(string chave, bool useHashing)
        {
            // With useHashing, MD5 turns the UTF-8 key into 16 bytes, a valid TripleDES key
            // length. Without it, the raw key bytes must already be 16 or 24 long, or setting Key
            // throws.
            byte[] bytesChave = Encoding.UTF8.GetBytes(chave);
            if (useHashing)
                using (var md5 = MD5.Create())
                    bytesChave = md5.ComputeHash(bytesChave);
            var tdes = TripleDES.Create();
            tdes.Key = bytesChave;
            // ECB needs no IV, so Encrypt and Decrypt only have to agree on the key and the
            // useHashing flag.
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;
            return tdes;
        }

        public static string Encrypt(string texto, string chave, bool useHashing)
        {
            using (var tdes = Algoritmo(chave, useHashing))
            {
                var bytes = Encoding.UTF8.GetBytes(texto);
                // The output is the Base64 of the ciphertext. Decrypt undoes the steps in reverse:
                // Base64, decryption, UTF-8.
                return Convert.ToBase64String(tdes.CreateEncryptor().TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        public static string Decrypt(string texto, string chave, bool useHashing)
        {
            using (var tdes = Algoritmo(chave, useHashing))
            {
                // Text that is not valid Base64 throws FormatException before any decryption.
                var bytes = Convert.FromBase64String(texto);
                return Encoding.UTF8.GetString(tdes.CreateDecryptor().TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        public static string GetIp()
        {
            var request = HttpContext.Current?.Request;
            // X-Forwarded-For wins when present and is returned as is, even when it holds a
            // comma-separated chain. With no current request the result is an empty string.
            return request?.ServerVariables["HTTP_X_FORWARDED_FOR"] ?? request?.UserHostAddress ?? string.Empty;
        }

        /// <summary>Serviço de token de login (appSetting egestao.token.url).</summary>
        public static clsRequestResponse<clsValidacao> GenerateLoginToken(int cdUsuarioAdmin, string ip)
        {
            // The ip goes through JsonConvert so quotes and backslashes are escaped, and a null ip
            // becomes JSON null. The int is written directly.
            return ChamarServicoToken("gerar", "{\"cdUsuarioAdmin\":" + cdUsuarioAdmin + ",\"ip\":" + JsonConvert.SerializeObject(ip) + "}");
        }

        public static clsRequestResponse<clsValidacao> ValidateLoginToken(string token)
        {
            return ChamarServicoToken("validar", JsonConvert.SerializeObject(new { token }));
        }

        private static clsRequestResponse<clsValidacao> ChamarServicoToken(string acao, string corpo)
        {
            // The action name is appended to egestao.token.url, so that setting must end where the
            // action path starts.
            var (status, resposta) = ChamarServico("POST", ConfigurationManager.AppSettings["egestao.token.url"] + acao, corpo);
            // An empty body deserializes to null, so DeserializedClass falls back to a new
            // clsValidacao whose ResponseStatus is false. A body that is not JSON throws.
            return new clsRequestResponse<clsValidacao>
            {
                ResponseCode = status,
                DeserializedClass = JsonConvert.DeserializeObject<clsValidacao>(resposta) ?? new clsValidacao()
            };
        }

        /// <summary>Chama um serviço HTTP com corpo JSON (ou sem corpo); devolve o status e o texto da resposta, também nas respostas de erro.</summary>
        protected static (HttpStatusCode, string) ChamarServico(string metodo, string url, string corpo)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = metodo;
            // A null corpo sends no body and no content type. GET requests need this, since
            // HttpWebRequest refuses a request stream for them.
            if (corpo != null)
            {
                request.ContentType = "application/json";
                byte[] bytes = Encoding.UTF8.GetBytes(corpo);
                using (var stream = request.GetRequestStream())
                    stream.Write(bytes, 0, bytes.Length);
            }
            HttpWebResponse response;
            // HTTP error statuses raise a WebException that carries the response. Taking that
            // response lets 4xx and 5xx bodies be returned like successes. Failures without a
            // response, such as a refused connection, still throw.
            try { response = (HttpWebResponse)request.GetResponse(); }
            catch (WebException ex) when (ex.Response != null) { response = (HttpWebResponse)ex.Response; }
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                return (response.StatusCode, reader.ReadToEnd());
        }
    }

    /// <summary>
    /// Pairs the HTTP status of a call with its deserialized body.
    /// </summary>
    public class clsRequestResponse<T>
    {
        public HttpStatusCode ResponseCode { get; set; }
        public T DeserializedClass { get; set; }
    }

    public class clsValidacao
    {
        public bool ResponseStatus { get; set; }
        public string ResponseMessage { get; set; }
        public string UserToken { get; set; }
    }
}
