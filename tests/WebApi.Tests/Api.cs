using egestao.Negocio;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Npgsql;
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Http;
using System.Web.SessionState;

// Todas as classes usam o mesmo banco egestao_teste: uma de cada vez.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace WebApi.Tests
{
    /// <summary>
    /// O programa montado em memória (roteamento, AuthFilter, controllers, serviços, biblioteca e PostgreSQL),
    /// sobre o banco egestao_teste recarregado de db/schema.sql e db/exemplo.sql.
    /// </summary>
    public class Api : IDisposable
    {
        /// <summary>
        /// Named "egestao.central" in the test App.config. The constructor also stores it as the
        /// company database, so every lookup reaches egestao_teste.
        /// </summary>
        public static readonly string Conexao = ConfigurationManager.ConnectionStrings["egestao.central"].ConnectionString;
        /// <summary>
        /// This goes five folders up from the build output to the repository root, where db/ lives.
        /// Changing the output folder depth breaks the schema load below.
        /// </summary>
        static readonly string RaizProjeto = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", ".."));

        readonly HttpServer servidor;
        readonly HttpClient cliente;
        /// <summary>
        /// There is one session per fixture, shared by every request of the class, so values one
        /// call puts in the session are seen by the next.
        /// </summary>
        readonly HttpSessionStateContainer sessao = new HttpSessionStateContainer(Guid.NewGuid().ToString("N"), new SessionStateItemCollection(),
            new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false);

        static Api()
        {
            // O System.Web do Mono troca o sistema de configuração ao criar o primeiro HttpContext; fora do ASP.NET
            // essa troca falha na leitura de appSettings. Volta-se ao App.config do teste.
            // Raiz virtual da "aplicação" (a pasta do teste), para o WebConfigurationManager que System.Web.UI.Page lê.
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            // These values must be in place before the first HttpContext below is created.
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            var campo = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);
            object original = campo.GetValue(null);
            // The context is discarded. It exists only to trigger the configuration swap here,
            // once, instead of during a test.
            _ = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            campo.SetValue(null, original);
        }

        public Api()
        {
            // This runs once per test class, because xUnit makes one fixture per class. Data
            // changed by one class never reaches the next, but it does stay for later tests of the
            // same class.
            Sql(File.ReadAllText(Path.Combine(RaizProjeto, "db", "schema.sql")) + File.ReadAllText(Path.Combine(RaizProjeto, "db", "exemplo.sql")));
            // The company's database is read from ds_banco, encrypted with CHAVE_CONEXAO. Pointing
            // it at this connection makes the per-company queries use egestao_teste too.
            Sql("UPDATE empresa_admin SET ds_banco = @p0", clsBase.Encrypt(Conexao, clsBase.CHAVE_CONEXAO, true));

            var config = new HttpConfiguration();
            WebApiConfig.Register(config);
            // With error details included, the 500 exception raised by Enviar carries the server's
            // own error text.
            config.IncludeErrorDetailPolicy = IncludeErrorDetailPolicy.Always;
            // This loads the assembly holding the controllers before EnsureInitialized maps the
            // routes.
            _ = typeof(Controllers.AcessoController);
            config.EnsureInitialized();
            servidor = new HttpServer(config);
            // Requests go straight into the in-memory HttpServer with no socket. BaseAddress lets
            // tests pass relative URLs.
            cliente = new HttpClient(servidor) { BaseAddress = new Uri("http://localhost/") };
        }

        public static object Escalar(string sql, params object[] parametros)
        {
            using (var con = new NpgsqlConnection(Conexao))
            {
                con.Open();
                using (var cmd = new NpgsqlCommand(sql, con))
                {
                    for (int i = 0; i < parametros.Length; i++)
                        cmd.Parameters.AddWithValue("p" + i, parametros[i] ?? DBNull.Value);
                    return cmd.ExecuteScalar();
                }
            }
        }

        public static void Sql(string sql, params object[] parametros) => Escalar(sql, parametros);

        /// <summary>Envia a requisição com o contexto HTTP e a sessão do "navegador" deste teste.</summary>
        public (HttpStatusCode Status, JToken Corpo) Enviar(HttpMethod metodo, string url, object corpo = null, string token = null)
        {
            // Each request gets a fresh HttpContext but the same session, so the class behaves
            // like one browser. HttpContext.Current must be set because the server code reads the
            // session through it.
            var contexto = new HttpContext(new HttpRequest("", "http://localhost/" + url, ""), new HttpResponse(new StringWriter()));
            SessionStateUtility.AddHttpSessionStateToContext(contexto, sessao);
            HttpContext.Current = contexto;

            var requisicao = new HttpRequestMessage(metodo, url);
            if (corpo != null)
                requisicao.Content = new StringContent(corpo as string ?? JsonConvert.SerializeObject(corpo), Encoding.UTF8, "application/json");
            if (token != null)
                requisicao.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);

            var resposta = cliente.SendAsync(requisicao).Result;
            string texto = resposta.Content?.ReadAsStringAsync().Result;
            // A 500 becomes an exception carrying the body, so tests that expect a server failure
            // use Assert.Throws. Every other status returns normally.
            if (resposta.StatusCode == HttpStatusCode.InternalServerError)
                throw new Exception("500 em " + url + ": " + texto);
            // An empty body gives a null Corpo.
            return (resposta.StatusCode, string.IsNullOrEmpty(texto) ? null : JToken.Parse(texto));
        }

        public JToken Get(string url, string token = null) => Enviar(HttpMethod.Get, url, null, token).Corpo;
        public JToken Post(string url, object corpo, string token = null) => Enviar(HttpMethod.Post, url, corpo, token).Corpo;

        /// <summary>Login do admin do exemplo; devolve o token.</summary>
        public string Login(string senha = "admin123")
        {
            // If the reply lacks loginAdminInfo, the second index runs on null and throws instead
            // of returning null.
            return (string)Post("api/Acesso/login", new { Email = "admin@empresa.example", Senha = senha })["loginAdminInfo"]["Admin_usuario_token"];
        }

        public void Dispose()
        {
            cliente.Dispose();
            servidor.Dispose();
        }
    }
}
