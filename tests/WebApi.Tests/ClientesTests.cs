/*
 * Exercises the client endpoints under Api/Cliente: insertion, update, lookup by code or by
 * document, a paged search and the state registry lookup. Clients are written through the HTTP
 * API, while some checks read the cliente table directly with Api.Escalar to confirm what was
 * stored. All tests share one fixture database, so clients inserted by one test remain in place
 * during the others.
 */
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WebApi.Tests
{
    public class ClientesTests : IClassFixture<Api>
    {
        readonly Api api;
        readonly string token;

        public ClientesTests(Api api)
        {
            this.api = api;
            token = api.Login();
        }

        /// <summary>
        /// Returns a JObject rather than an anonymous object so tests can remove or overwrite
        /// properties before posting; the nesting runs client, addresses, people, contacts. Each
        /// caller passes a different document number.
        /// </summary>
        static JObject NovoCliente(string cpf) => JObject.FromObject(new
        {
            Cpf = cpf, RazaoSocial = "José da Silva", InscricaoEstadual = "ISENTO", Tipo = new { CdTipoCliente = 1 }, Regiao = new { CdRegiao = 1 }, CdUsuario = 1,
            ExecutivosConta = new[] { new { CdExecutivoConta = 1 } },
            Enderecos = new[] { new {
                Tipo = new { CdTipoEndereco = 1 }, Endereco = "Rua das Flores", Numero = "10", Bairro = "Centro", Cep = "13015904", UF = "SP", Cidade = "Campinas",
                Pessoas = new[] { new { Nome = "José", Email = "jose@exemplo.example", Cargo = new { CdCargo = 1 },
                    Contatos = new[] { new { Tipo = new { CdTipoTelefone = 2 }, Ddd = 19, Ddi = 55, Telefone = "999998888" } } } } } }
        });

        [Fact]
        public void Inserir_grava_cliente_enderecos_pessoas_e_telefones_e_valida_o_corpo()
        {
            // The response carries the new client code in cd, used below to read the client back.
            var r = api.Post("api/Cliente/inserir?cdempresa=1", NovoCliente("52998224725"), token);
            Assert.True((bool)r["Status"]);

            // Documento is sent empty here, while the lookup by document further down leaves
            // cdCliente empty, so each lookup supplies just one key.
            var lido = api.Get("Api/Cliente/SelecionarCliente?cdempresa=1&cdCliente=" + (int)r["cd"] + "&Documento=", token)["Data"];
            Assert.Equal("José da Silva", (string)lido["RazaoSocial"]);
            Assert.Equal("999998888", (string)lido["Enderecos"].Single()["Pessoas"].Single()["Contatos"].Single()["Telefone"]);
            Assert.Equal("Executivo Exemplo", (string)lido["ExecutivosConta"].Single()["Nome"]);

            var semRazao = NovoCliente("11144477735");
            // Dropping the property leaves it absent from the JSON, which the insert rejects with
            // this message.
            semRazao.Remove("RazaoSocial");
            Assert.Equal("É necessário informar a razão social", (string)api.Post("api/Cliente/inserir?cdempresa=1", semRazao, token)["Message"]);
        }

        [Fact]
        public void Alterar_muda_o_cliente_e_exige_o_codigo()
        {
            var novo = NovoCliente("39053344705");
            // Inserted first so the update has a stored client to change.
            int cd = (int)api.Post("api/Cliente/inserir?cdempresa=1", novo, token)["cd"];

            novo["CdCliente"] = cd;
            novo["RazaoSocial"] = "José da Silva ME";
            // The update body adds TipoDolar and a billing condition that the insert body lacks.
            novo["TipoDolar"] = 0;
            novo["CondicaoFaturamento"] = new JObject { ["CdCondicaoFaturamento"] = 2 };
            Assert.True((bool)api.Enviar(HttpMethod.Put, "Api/Cliente/alterar?cdempresa=1", novo, token).Corpo["Status"]);
            // Reads the column straight from the database, so the check does not go through the
            // API's own read path.
            Assert.Equal("José da Silva ME", (string)Api.Escalar("SELECT ds_razao_social FROM cliente WHERE cd_cliente = @p0", cd));

            novo.Remove("CdCliente");
            // Without CdCliente the update returns an error whose Message ends with this phrase;
            // only the ending is checked.
            Assert.EndsWith("O código do cliente não pode ser nulo", (string)api.Enviar(HttpMethod.Put, "Api/Cliente/alterar?cdempresa=1", novo, token).Corpo["Message"]);
        }

        [Fact]
        public void SelecionarCliente_pelo_CNPJ()
        {
            // Client 1 keeps transportadora 1 for the rest of the fixture's life, which lets the
            // nested carrier object be checked.
            Api.Sql("UPDATE cliente SET cd_transportadora = 1 WHERE cd_cliente = 1");
            var r = api.Get("Api/Cliente/SelecionarCliente?cdempresa=1&cdCliente=&Documento=45723174000110", token);
            Assert.Equal(1, (int)r["Data"]["CdCliente"]);
            Assert.Equal("Transportes Exemplo Ltda", (string)r["Data"]["Transportadora"]["RazaoSocial"]);
            Assert.Equal("Avenida Paulista", (string)r["Data"]["Enderecos"].Single()["Endereco"]);
        }

        [Fact]
        public void SelecionarClientesPaginado_filtra_pela_razao_social()
        {
            // The other clients inserted in this class use a razão social without the text
            // Exemplo, so Single holds whatever order the tests run in.
            var r = api.Post("Api/Cliente/SelecionarClientesPaginado?cdempresa=1&pageNumber=1&pageCount=10", new { RazaoSocial = "Exemplo" }, token);
            var cliente = r["Data"].Single();
            Assert.Equal("45723174000110", (string)cliente["Cnpj"]);
            Assert.Equal("São Paulo", (string)cliente["Enderecos"].Single()["Cidade"]);
        }

        [Fact]
        public void ConsultaSintegra_le_o_retConsCad_da_SEFAZ()
        {
            // The asserted values come back in upper case, and RegimeApuracaoFiscal comes back as
            // 0.
            var r = api.Get("Api/Cliente/ConsultaSintegra?cdempresa=1&CNPJ=45723174000110&UF=SP", token)["Data"];
            Assert.Equal("110042490114", (string)r["InscricaoEstadual"]);
            Assert.Equal("CLIENTE EXEMPLO COMERCIO LTDA", (string)r["NomeFantasia"]);
            Assert.Equal("CLIENTE EXEMPLO COMERCIO LTDA", (string)r["RazaoSocial"]);
            Assert.Equal("AVENIDA PAULISTA", (string)r["Endereco"]["Endereco"]);
            Assert.Equal(0, (int)r["RegimeApuracaoFiscal"]);
            // A number not registered in SP returns Status false with an explanatory Message
            // instead of Data.
            var naoCadastrado = api.Get("Api/Cliente/ConsultaSintegra?cdempresa=1&CNPJ=11444777000161&UF=SP", token);
            Assert.False((bool)naoCadastrado["Status"]);
            Assert.Contains("não cadastrado como contribuinte na UF", (string)naoCadastrado["Message"]);
        }
    }
}
