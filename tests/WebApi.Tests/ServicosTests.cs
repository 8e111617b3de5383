/*
 * Drives load assembly, the overdue-clients report, goods receipt, products and suppliers through
 * their controllers, checking the JSON replies and the database directly. Routes under
 * api/MontagemCarga and api/Relatorios identify the company through the query string in Chave.
 * Sending another token there must be refused with a validation message. The load-assembly test
 * releases sales order 1 with Api.Sql and does not reset it.
 */
using System;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WebApi.Tests
{
    /// <summary>Montagem de carga, relatório de inadimplentes, recebimento, produtos e fornecedores pelos seus controllers.</summary>
    public class ServicosTests : IClassFixture<Api>
    {
        /// <summary>
        /// Company code, CNPJ and integration token travel in the query string; the report calls
        /// send no login token at all and rely on these alone.
        /// </summary>
        const string Chave = "cdEmpresa=1&CNPJ=11222333000181&token=token-integracao-exemplo";
        readonly Api api;
        readonly string token;

        public ServicosTests(Api api)
        {
            this.api = api;
            token = api.Login();
        }

        /// <summary>
        /// Builds a load body for sales order 1 alone, with transporter 1 and the given gross
        /// weight; the delivery date is always five days after today.
        /// </summary>
        static JObject Carga(decimal pesoBruto) => JObject.FromObject(new
        {
            DataEntrega = DateTime.Today.AddDays(5), Usuario = 1, Transportadora = new { CodigoTransportadora = 1 }, Placa = "ABC1D23", Motorista = "José",
            PedidosVenda = new[] { new { CdPedidoVenda = 1, PesoBruto = pesoBruto, Sequencia = 1 } }
        });

        [Fact]
        public void MontagemCarga_dos_pedidos_liberados_com_capacidade_da_transportadora()
        {
            // After this update, sales order 1 is the single order the pending-orders query
            // returns, with a total cubage of 0.036.
            Api.Sql("UPDATE pedido_venda SET fg_liberado = true, ind_status_pedido_venda = 16 WHERE cd_pedido_venda = 1");
            var pedido = api.Get("api/MontagemCarga/consultarPedidos?PedidoFaturado=false&pageNumber=1&pageSize=10&" + Chave)["pedidos"].Single();
            Assert.Equal(0.036m, (decimal)pedido["CubagemTotal"]);

            // Same company and CNPJ but another token, used to show that include, alter and search
            // each reject a token that does not match.
            const string outroToken = "cdEmpresa=1&CNPJ=11222333000181&token=outro";
            Assert.Equal("Falha na validação das informações, verifique o CNPJ e/ou o TOKEN informados.", (string)api.Post("api/MontagemCarga/incluir?" + outroToken, Carga(30.6m), token)["Message"]);
            // A weight of 20000 is over transporter 1's limit; this reply carries its text under a
            // lower-case message key, unlike the other refusals here.
            Assert.Equal("o peso excedeu o limite descrito no cadastro de transportadora",
                (string)api.Post("api/MontagemCarga/incluir?" + Chave, Carga(20000m), token)["message"]);
            // Transporter 9 is inserted with only a name, so it has no cubage and the include must
            // be refused with the cubage message.
            Api.Sql("INSERT INTO transportadora (cd_transportadora, ds_razao_social) VALUES (9, 'Sem cubagem')");
            var semCubagem = Carga(30.6m);
            semCubagem["Transportadora"]["CodigoTransportadora"] = 9;
            Assert.Equal("A cubagem precisa estar preenchida no cadastro da transportadora.", (string)api.Post("api/MontagemCarga/incluir?" + Chave, semCubagem, token)["Message"]);
            // With the valid key, transporter 1 and a weight of 30.6, the include succeeds and
            // returns the new load code.
            int cd = (int)api.Post("api/MontagemCarga/incluir?" + Chave, Carga(30.6m), token)["codMontagemCarga"];

            // The update raises the weight to 40, which the consultation then reports as
            // PesoTotal; CubagemMaxima of 48 is not sent in the body.
            var alterada = Carga(40m);
            alterada["CdMontagemCarga"] = cd;
            Assert.Equal("Falha na validação das informações, verifique o CNPJ e/ou o TOKEN informados.", (string)api.Enviar(HttpMethod.Put, "api/MontagemCarga/alterar?" + outroToken, alterada, token).Corpo["Message"]);
            Assert.True((bool)api.Enviar(HttpMethod.Put, "api/MontagemCarga/alterar?" + Chave, alterada, token).Corpo["status"]);

            var montagem = api.Get("api/MontagemCarga/consultar?codigoMontagemCarga=" + cd + "&" + Chave)["montagemCarga"];
            Assert.Equal(40m, (decimal)montagem["PesoTotal"]);
            Assert.Equal(48m, (decimal)montagem["CubagemMaxima"]);
            // The search filters by plate in the body and must return exactly this load.
            Assert.Equal(cd, (int)api.Post("api/MontagemCarga/buscar?pageCount=10&pageNumber=1&" + Chave, new { Placa = "ABC1D23", IndSituacao = int.MinValue }, token)["montagemCarga"].Single()["CdMontagemCarga"]);
            // With the wrong token, the search yields a null montagemCarga instead of an error
            // message.
            Assert.Null(api.Post("api/MontagemCarga/buscar?pageCount=10&pageNumber=1&" + outroToken, new { Placa = "ABC1D23" }, token)["montagemCarga"]);
            // Once the order is on a load, it no longer appears as pending. The ?? supplies an
            // empty array when the pedidos key is missing or null, which Assert.Empty would not
            // accept.
            Assert.Empty(api.Get("api/MontagemCarga/consultarPedidos?PedidoFaturado=false&pageNumber=1&pageSize=10&" + Chave)["pedidos"] ?? new JArray());
        }

        [Fact]
        public void RelatorioClientesInadimplentes_traz_as_parcelas_vencidas_e_exige_o_periodo()
        {
            // One installment is added to receivable 1, due ten days ago; with a wide period the
            // report must list exactly that row, and current_date - 10 yields the text of 10 days
            // overdue.
            Api.Sql("INSERT INTO conta_receber_parcela (cd_conta_receber, nr_parcela, dt_parcela, vlr_parcela, cd_banco) VALUES (1, '3/3', current_date - 10, 40, 1)");
            var linha = api.Post("api/Relatorios/clientesInadimplentes?" + Chave, new { DataReferenciaInicio = "2000-01-01", DataReferenciaFim = "2100-01-01" })["RelatorioClientesInadinplentes"].Single();
            Assert.Equal("10 dia(s) em atraso", (string)linha["Ocorrencia"]);
            Assert.Equal("Executivo Exemplo", (string)linha["ExecutivoConta"]);
            // Leaving out DataReferenciaFim must be refused with a message naming the missing end
            // of the period.
            Assert.Equal("Informe o Fim da Data de Referência para extrair o relatório.",
                (string)api.Post("api/Relatorios/clientesInadimplentes?" + Chave, new { DataReferenciaInicio = "2000-01-01" })["Message"]);
        }

        [Fact]
        public void Recebimento_da_nota_de_entrada_e_da_ordem_de_entrada()
        {
            // The shared invoice template is filled with a supplier CNPJ as emitter; after the
            // upload, the stored note is expected to be flagged as an entry.
            var nota = api.Post("api/Recebimento/enviarXml?cdEmpresa=1", new { NfXML = string.Format(VendaTests.Nfe, "11444777000161") }, token);
            Assert.True((bool)Api.Escalar("SELECT fg_entrada FROM nota_fiscal_eletronica WHERE cd_nota_fiscal_eletronica = @p0", (int)nota["CdNotaFiscalEletronica"]));

            // Local helper that builds a receipt-order body varying only the inventory code;
            // MateriasPrimas is sent explicitly as null.
            object Ordem(int inventario) => new
            {
                ContaContabil = new { CdContaContabil = 2 }, PrazoFaturamento = new { CdCondicaoFaturamento = 2 }, Cliente = new { CdCliente = 1 },
                Inventario = new { CdInventario = inventario }, CdUsuario = 1, Produtos = new[] { new { CdProduto = 1, Quantidade = 50, ValorUnitario = 18.5 } },
                MateriasPrimas = (object)null
            };
            // With inventory 3 the order is created and its code comes back as CdRegistro, which
            // is used to read the fiscal operation of its product row.
            int cd = (int)api.Post("api/Recebimento/inserirOrdemEntrada?cdEmpresa=1", Ordem(3), token)["CdRegistro"];
            Assert.Equal(2, (int)Api.Escalar("SELECT cd_operacao_fiscal FROM pedido_compra_produto WHERE cd_pedido_compra = @p0", cd));
            // Inventory 1 is refused, and only the part of the message quoted here is checked.
            Assert.Contains("Propriedade de terceiros em minha posse", (string)api.Post("api/Recebimento/inserirOrdemEntrada?cdEmpresa=1", Ordem(1), token)["Message"]);
        }

        [Fact]
        public void Produtos_busca_inclusao_e_alteracao()
        {
            // Paging and customer go in the query while the name filter goes in the body;
            // searching by a name fragment must return exactly one product, ARROZ5.
            Assert.Equal("ARROZ5", (string)api.Post("api/Produto/buscarProdutosPaginado?cdEmpresa=1&pageNumber=1&pageCount=10&cdCliente=1&buscaApp=", new { Nome = "arroz" }, token)["Produtos"].Single()["NrCodigo"]);
            // Inserting returns only a status, so the new product code is looked up by its
            // NrCodigo on the next line.
            Assert.True((bool)api.Post("api/Produto/inserir?cdEmpresa=1", new { NrCodigo = "FEIJAO1", Nome = "Feijão 1kg", PrecoVenda = 8.9m, CdUsuario = 1 }, token)["Status"]);
            int cd = (int)api.Get("api/Produto/buscarProduto?cdEmpresa=1&nrCdProduto=FEIJAO1", token)["Produto"]["CdProduto"];

            Assert.True((bool)api.Enviar(HttpMethod.Put, "api/Produto/alterar?cdEmpresa=1", new { CdProduto = cd, NrCodigo = "FEIJAO1", Nome = "Feijão carioca 1kg", PrecoVenda = 9.5m, CdUsuario = 1 }, token).Corpo["Status"]);
            Assert.Equal(9.5m, (decimal)api.Get("api/Produto/buscarProduto?cdEmpresa=1&nrCdProduto=FEIJAO1", token)["Produto"]["PrecoVenda"]);
            // An unknown code gives Status false in the body rather than an HTTP error.
            Assert.False((bool)api.Get("api/Produto/buscarProduto?cdEmpresa=1&nrCdProduto=NAOEXISTE", token)["Status"]);
            // Without CdProduto the update fails; EndsWith checks only the tail of the message.
            Assert.EndsWith("O código do produto não pode ser nulo", (string)api.Enviar(HttpMethod.Put, "api/Produto/alterar?cdEmpresa=1", new { NrCodigo = "X", CdUsuario = 1 }, token).Corpo["Message"]);
        }

        [Fact]
        public void Fornecedores_inclusao_alteracao_e_busca()
        {
            // Supplier body with one address, one contact person and one phone nested inside it;
            // the same object is edited below for the update and for the second insert.
            var fornecedor = JObject.FromObject(new
            {
                RazaoSocial = "Embalagens Sul Ltda", NomeFantasia = "Embalasul", Cnpj = "06990590000123", InscricaoEstadual = "114814878119", CdUsuario = 1,
                Enderecos = new[] { new { Tipo = new { CdTipoEndereco = 1 }, Endereco = "Rua A", Numero = "1", Bairro = "Centro", Cep = "13015904", UF = "SP", Cidade = "Campinas",
                    Pessoas = new[] { new { Nome = "Paula", Cargo = new { CdCargo = 2 }, Contatos = new[] { new { Tipo = new { CdTipoTelefone = 1 }, Ddd = 19, Telefone = "33334444" } } } } } }
            });
            int cd = (int)api.Post("api/Fornecedor/inserir?cdEmpresa=1", fornecedor, token)["CdFornecedor"];
            // No billing condition is sent, yet the lookup by document returns Sem debito for it.
            Assert.Equal("Sem debito", (string)api.Get("api/Fornecedor/selecionar?cdEmpresa=1&documento=06990590000123", token)["Fornecedor"]["CondicaoFaturamento"]["CondicaoFaturamento"]);

            // Setting CdFornecedor on the same object turns the insert body into an update of the
            // row just created.
            fornecedor["CdFornecedor"] = cd;
            fornecedor["RazaoSocial"] = "Embalagens do Sul Ltda";
            Assert.True((bool)api.Enviar(HttpMethod.Put, "api/Fornecedor/alterar?cdEmpresa=1", fornecedor, token).Corpo["Status"]);
            // Searching by the fragment Sul must find exactly one supplier, now under its new
            // name.
            Assert.Equal("Embalagens do Sul Ltda", (string)api.Post("api/Fornecedor/selecionarFornecedores?cdEmpresa=1&pageCount=10&pageNumber=1", new { RazaoSocial = "Sul" }, token)["Fornecedores"].Single()["RazaoSocial"]);
            // A three-digit document is refused because only 11 or 14 digits are accepted.
            Assert.EndsWith("CPF ou CNPJ informados não contém 11 ou 14 dígitos.", (string)api.Get("api/Fornecedor/selecionar?cdEmpresa=1&documento=123", token)["Message"]);

            // Removing the code and the CNPJ sends a fresh insert with no document, which must
            // still succeed.
            fornecedor.Remove("CdFornecedor");
            fornecedor.Remove("Cnpj");
            fornecedor["RazaoSocial"] = "Fornecedor sem documento";
            // The new code is expected to be exactly one more than the previous supplier's, so no
            // other supplier insert may run in between.
            Assert.Equal(cd + 1, (int)api.Post("api/Fornecedor/inserir?cdEmpresa=1", fornecedor, token)["CdFornecedor"]);
        }
    }
}
