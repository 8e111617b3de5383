/*
 * xUnit tests that call the access endpoints over HTTP through the Api fixture and check status
 * flags and exact messages. Some tests seed rows straight into the database with Api.Sql. These
 * tests rely on an existing admin login, company 1 and profile 1. Since every test shares one
 * database, each test that creates a user gives it its own e-mail, so inserts do not collide.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Xunit;

namespace WebApi.Tests
{
    /// <summary>
    /// IClassFixture gives every test in this class the same Api instance.
    /// </summary>
    public class AcessoTests : IClassFixture<Api>
    {
        readonly Api api;

        public AcessoTests(Api api)
        {
            this.api = api;
        }

        [Fact]
        public void Login_devolve_token_e_login_na_empresa_e_recusa_senha_errada_e_email_desconhecido()
        {
            // JObject indexing is case-sensitive: login answers with lowercase status, while the
            // other endpoints use Status.
            var ok = api.Post("api/Acesso/login", new { Email = "admin@empresa.example", Senha = "admin123" });
            Assert.True((bool)ok["status"]);
            Assert.False(string.IsNullOrEmpty((string)ok["loginAdminInfo"]["Admin_usuario_token"]));
            Assert.Equal("Empresa Exemplo Ltda", (string)ok["loginEmpresaInfo"]["Configuracao_Empresa"]["RazaoSocialEmpresa"]);
            Assert.Equal("Administrador", (string)ok["loginEmpresaInfo"]["PerfilUsuario"]["Nome_usuario"]);

            var errada = api.Post("api/Acesso/login", new { Email = "admin@empresa.example", Senha = "outra" });
            Assert.Equal("Senha informada incorreta.", (string)errada["Message"]);

            var desconhecido = api.Post("api/Acesso/login", new { Email = "ninguem@empresa.example", Senha = "x" });
            Assert.Equal("Usuario não encontrado / não cadatrado no sistema.", (string)desconhecido["Message"]);
        }

        [Fact]
        public void Login_bloqueia_o_usuario_apos_cinco_senhas_erradas()
        {
            // After four wrong attempts with no assertion, the fifth reports the lockout and the
            // sixth reports that the login is already blocked.
            Api.Sql("INSERT INTO usuario_admin (ds_email, ds_senha) VALUES ('bloqueio@empresa.example', 'x')");
            for (int i = 0; i < 4; i++)
                api.Post("api/Acesso/login", new { Email = "bloqueio@empresa.example", Senha = "errada" });

            Assert.Equal("Senha informada incorreta. Usuario foi bloquado por informar senha invalida.",
                (string)api.Post("api/Acesso/login", new { Email = "bloqueio@empresa.example", Senha = "errada" })["Message"]);
            Assert.Equal("Login do usuario bloquado por tentativas invalidas.",
                (string)api.Post("api/Acesso/login", new { Email = "bloqueio@empresa.example", Senha = "errada" })["Message"]);
        }

        [Fact]
        public void Consulta_sem_token_ou_com_token_inventado_responde_401()
        {
            // A missing token and an unknown token get different messages.
            var sem = api.Enviar(HttpMethod.Get, "api/cadastro/consultaTiposCliente?cdempresa=1");
            Assert.Equal(HttpStatusCode.Unauthorized, sem.Status);
            Assert.Equal("Token inválido", (string)sem.Corpo["Message"]);

            var inventado = api.Enviar(HttpMethod.Get, "api/cadastro/consultaTiposCliente?cdempresa=1", null, "inventado");
            Assert.Equal(HttpStatusCode.Unauthorized, inventado.Status);
            Assert.Equal("Token inválido ou expirado", (string)inventado.Corpo["Message"]);
        }

        [Fact]
        public void LoginEmpresa_devolve_perfil_e_configuracao()
        {
            // Perfil_funcoes is keyed by the function id as a string.
            var r = api.Post("api/Acesso/loginEmpresa", new { Email = "admin@empresa.example", CdEmpresa = 1 }, api.Login());
            Assert.True((bool)r["Status"]);
            Assert.Equal("11.222.333/0001-81", (string)r["EmpresaInfo"]["Configuracao_Empresa"]["NumeroCnpj"]);
            Assert.Equal(1, (int)r["EmpresaInfo"]["PerfilUsuario"]["Perfil_funcoes"]["1"]);
        }

        [Fact]
        public void TrocarSenha_recusa_senha_antiga_errada_e_troca_com_a_certa()
        {
            // The password is seeded as hex SHA-256 of its UTF-8 text, the form trocarSenha must
            // match for SenhaAntiga to be accepted.
            Api.Sql("INSERT INTO usuario_admin (ds_email, ds_senha) VALUES ('troca@empresa.example', encode(sha256(convert_to('antiga', 'UTF8')), 'hex'))");
            // The default login token authorizes the call that changes another user's password.
            string token = api.Login();

            var errada = api.Post("api/Acesso/trocarSenha", new { Email = "troca@empresa.example", SenhaAntiga = "errada", Senha = "nova", LembreteSenha = "dica" }, token);
            Assert.Equal("Senha informada incorreta.", (string)errada["Message"]);

            var certa = api.Post("api/Acesso/trocarSenha", new { Email = "troca@empresa.example", SenhaAntiga = "antiga", Senha = "nova", LembreteSenha = "dica" }, token);
            Assert.True((bool)certa["Status"]);
            Assert.Equal("Senha informada incorreta.", (string)api.Post("api/Acesso/login", new { Email = "troca@empresa.example", Senha = "antiga" })["Message"]);
            Assert.Equal("dica", (string)api.Post("api/Acesso/consultaLembrete", new { Email = "troca@empresa.example" })["LembreteSenha"]);
        }

        [Fact]
        public void EsqueciSenha_envia_senha_temporaria_que_faz_login()
        {
            // max(cd_usuario_admin) picks the row just inserted, linking it to company 1 next to a
            // usuario row with the same e-mail.
            Api.Sql(@"INSERT INTO usuario_admin (ds_email, ds_senha) VALUES ('esqueci@empresa.example', 'x');
                INSERT INTO usuario_admin_empresa SELECT max(cd_usuario_admin), 1 FROM usuario_admin;
                INSERT INTO usuario (ds_usuario, ds_email, cd_perfil) VALUES ('Esquecido', 'esqueci@empresa.example', 1)");
            // The pickup folder is cleared so that Single() finds only this test's message.
            string pasta = "/var/tmp/egestao/teste/email";
            if (Directory.Exists(pasta))
                Directory.Delete(pasta, true);

            Assert.True((bool)api.Post("api/Acesso/esqueciSenha", new { Email = "esqueci@empresa.example" })["Status"]);

            string eml = File.ReadAllText(Directory.GetFiles(pasta, "*.eml").Single());
            // The body follows the first blank line; its base64 lines are joined and decoded, and
            // the text after the last colon is the temporary password.
            string base64 = string.Concat(eml.Replace("\r", "").Split(new[] { "\n\n" }, 2, System.StringSplitOptions.None)[1].Split('\n'));
            string senha = Encoding.UTF8.GetString(System.Convert.FromBase64String(base64)).Split(':').Last();
            var login = api.Post("api/Acesso/login", new { Email = "esqueci@empresa.example", Senha = senha });
            Assert.True((bool)login["status"]);
            // Logging in with the temporary password flags that a password change is required.
            Assert.True((bool)login["loginAdminInfo"]["Troca_senha"]);
        }

        [Fact]
        public void LogServico_grava_com_o_token_do_servico_e_recusa_outro()
        {
            // Builds the payload so that only Token varies between the two calls.
            object Log(string token) => new
            {
                Token = token, CdEmpresaAdmin = 1, NomeServico = "Integração", Tipo = 1, DataOcorrencia = "2026-12-10T10:00:00",
                TituloLog = "Pedido importado", CodigoRetorno = "0", DescricaoRetorno = "ok", DescricaoDetalhada = "detalhe", CodigoItem = "42"
            };

            Assert.Equal("Não foi possível realizar o log!", (string)api.Post("api/Acesso/logServico", Log("errado"))["Message"]);
            Assert.Equal("Processo de log realizado!", (string)api.Post("api/Acesso/logServico", Log("<LOG_SERVICE_TOKEN>"))["Message"]);
            // Reads the row back by CodigoItem to show that TituloLog was stored.
            Assert.Equal("Pedido importado", (string)Api.Escalar("SELECT ds_titulo FROM log_servico WHERE ds_codigo_item = '42'"));
        }
    }
}
