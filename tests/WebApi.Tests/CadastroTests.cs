/*
 * Drives the api/cadastro lookup endpoints end to end through the shared Api fixture and checks
 * the JSON they return against the rows of the sample database. xUnit builds one Api per test
 * class, so the database is reloaded once for this class and any row a test adds stays visible to
 * the other tests here. Each test instance logs in again, and the Get helper sends that token as a
 * bearer header.
 */
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WebApi.Tests
{
    public class CadastroTests : IClassFixture<Api>
    {
        readonly Api api;
        readonly string token;

        public CadastroTests(Api api)
        {
            this.api = api;
            token = api.Login();
        }

        /// <summary>
        /// Prefixes the route and attaches the bearer token; query strings such as cdempresa travel
        /// inside acao.
        /// </summary>
        JToken Get(string acao) => api.Get("api/cadastro/" + acao, token);

        [Fact]
        public void Consulta_de_dominio_passa_pelo_AuthFilter_e_le_o_banco_da_empresa()
        {
            // The inserted type stays in the fixture database, so the expected list is the two
            // sample types followed by this one.
            Api.Sql("INSERT INTO tipo_cliente (ds_tipo_cliente) VALUES ('Distribuidor')");
            var r = Get("consultaTiposCliente?cdempresa=1");
            Assert.True((bool)r["Status"]);
            // The comparison is ordered, so the endpoint must return the types in exactly this
            // sequence.
            Assert.Equal(new[] { "Varejo", "Atacado", "Distribuidor" }, r["Tipos"].Select(t => (string)t["TipoCliente"]));
        }

        [Fact]
        public void ConsultaUfs_lista_as_siglas_com_o_exterior_por_ultimo()
        {
            var ufs = Get("consultaUfs")["Ufs"];
            // Count, first and last together pin the list: 28 entries, with AC first and EX last.
            Assert.Equal(28, ufs.Count());
            Assert.Equal("AC", (string)ufs.First()["NomeUF"]);
            Assert.Equal("EX", (string)ufs.Last()["NomeUF"]);
        }

        [Fact]
        public void ConsultaRotasVendas_traz_clientes_enderecos_pessoas_e_telefones_e_exige_o_executivo()
        {
            // Paging goes in the query string and the executive code in the JSON body; each Single
            // fails unless exactly one route, client, address, person and contact come back.
            var r = api.Post("api/cadastro/consultaRotasVendas?cdempresa=1&pageCount=10&pageNumber=1", new { CodigoExecutivoConta = 1 }, token);
            var cliente = r["Rotas"].Single()["Clientes"].Single();
            Assert.Equal("Cliente Exemplo Comércio Ltda", (string)cliente["NomeCliente"]);
            var pessoa = cliente["Enderecos"].Single()["Pessoas"].Single();
            Assert.Equal("Maria Compradora", (string)pessoa["Nome"]);
            Assert.Equal("912345678", (string)pessoa["Contatos"].Single()["Telefone"]);

            // An empty body object leaves CodigoExecutivoConta unset, and the endpoint answers
            // with a message instead of rows.
            var semExecutivo = api.Post("api/cadastro/consultaRotasVendas?cdempresa=1&pageCount=10&pageNumber=1", new { }, token);
            Assert.Equal("Favor informar o código do executivo de contas.", (string)semExecutivo["Message"]);
        }

        [Fact]
        public void ConsultaTransportadoras_traz_cubagem_placas_e_motoristas()
        {
            // Enviar attaches a JSON body even to a GET when corpo is not null, so this request
            // carries an empty object as its filter.
            var t = api.Enviar(HttpMethod.Get, "api/cadastro/consultaTransportadoras?cdempresa=1&pageCount=10&pageNumber=1", new { }, token).Corpo["Transportadoras"].Single();
            Assert.Equal(12000m, (decimal)t["Cubagem"]["CargaMaxima"]);
            Assert.Equal("ABC1D23", (string)t["Placas"].Single()["Placa"]);
            Assert.Equal("José Motorista", (string)t["Motoristas"].Single()["Motorista"]);
        }

        [Fact]
        public void ConsultaCentrosDeCusto_filtra_pelo_pai()
        {
            // With parent 2 the sample data holds exactly one child center.
            var r = Get("consultaCentrosDeCusto?cdempresa=1&cdCentroCustoPai=2");
            Assert.Equal("Vendas internas", (string)r["Objeto"].Single()["CentroCusto"]);
        }

        [Fact]
        public void Contas_contabeis_e_seus_tipos()
        {
            Assert.Equal(3, Get("consultaTiposContaContabil?cdempresa=1")["tipoContaContabil"].Count());
            // Type and parent are both 3 here; each label joins the account number and its
            // description, 3.1 for the account and 3 for its parent.
            var conta = Get("consultaContasContabeis?cdempresa=1&cdTipoContaContabil=3&cdContaContabilPai=3")["ContaContabilModel"].Single();
            Assert.Equal("3.1 - Despesas administrativas", (string)conta["ContaContabilCompleta"]);
            Assert.Equal("3 - Despesas", (string)conta["ContaContabilCompletaPai"]);
        }

        [Fact]
        public void Categorias_e_subcategorias_de_produto()
        {
            // Only the first category and the last subcategory are checked, so the order of each
            // list matters.
            Assert.Equal("Alimentos", (string)Get("consultaCategoriasProduto?cdempresa=1")["Categorias"].First()["CategoriaProduto"]);
            Assert.Equal("Detergentes", (string)Get("consultaSubcategoriasProduto?cdempresa=1")["Subcategorias"].Last()["Subcategoria"]);
        }

        [Fact]
        public void ConsultaCidades_lista_os_municipios_da_uf()
        {
            // Ordered comparison: the two cities of SP must come back in this sequence.
            Assert.Equal(new[] { "Campinas", "São Paulo" }, Get("consultaCidades?cdempresa=1&uf=SP")["Cidades"].Select(c => (string)c["Cidade"]));
        }

        [Fact]
        public void ConsultaCEP_pelo_ViaCEP_e_cep_desconhecido()
        {
            // No cdempresa is sent to this route; the address comes back under CepInfo with
            // lower-case field names.
            var r = Get("consultaCEP?cep=01310100");
            Assert.Equal("Avenida Paulista", (string)r["CepInfo"]["logradouro"]);
            Assert.Equal(35, (int)r["CepInfo"]["codigoUf"]);
            // An unknown code yields a Message instead of CepInfo.
            Assert.Equal("CEP não encontrado", (string)Get("consultaCEP?cep=99999999")["Message"]);
        }
    }
}
