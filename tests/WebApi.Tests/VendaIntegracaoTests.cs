/*
 * Calls the Api/Venda integration routes with the company key in the query string and follows
 * their effects into customers, addresses, phones, sales orders, receivables and service-log rows
 * through Api.Escalar. Venda builds one store order whose customer CPF and product code can be
 * varied. The login token taken in the constructor is passed only to the e-mail and PDF calls. The
 * routes report success and refusal through CodigoRetorno, ValorRetorno and MensagemRetorno in the
 * reply body.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WebApi.Tests
{
    /// <summary>Endpoints de integração de Api/Venda: token e CNPJ da configuração, não o AuthFilter.</summary>
    public class VendaIntegracaoTests : IClassFixture<Api>
    {
        /// <summary>
        /// The CNPJ here carries its punctuation, while ServicosTests sends the same digits
        /// unformatted, so both forms are exercised.
        /// </summary>
        const string Chave = "CNPJ=11.222.333/0001-81&token=token-integracao-exemplo&codigoEmpresa=1";
        readonly Api api;
        readonly string login;

        public VendaIntegracaoTests(Api api)
        {
            this.api = api;
            login = api.Login();
        }

        /// <summary>
        /// Builds a sale with two people on the customer: the buyer under the given CPF and a
        /// second person under a fixed CPF. The store order code is LOJA- followed by the CPF
        /// exactly as passed, so each CPF gets its own order code. The single product line is 2 ×
        /// 25.90 = 51.80, matching the one payment.
        /// </summary>
        static JObject Venda(string cpf, string produto = "ARROZ5") => JObject.FromObject(new
        {
            CodigoPedidoEcommerce = "LOJA-" + cpf, CodigoFormaPagamento = int.MinValue, DataPrevistaEntrega = "2026-12-22",
            DadosCliente = new
            {
                Nome = "Ana Souza", Cpf = cpf, Email = "ana@cliente.example", Cep = "13015-904", Endereco = "Rua Barão de Jaguara", NumeroEndereco = "55",
                DadosPessoa = new[] { new { Nome = "Ana Souza", Cpf = cpf, Email = "ana@cliente.example", DDD = 19, Telefone = "988887777" },
                    new { Nome = "Rui Souza", Cpf = "52998224725", Email = "rui@cliente.example", DDD = 19, Telefone = "977776666" } }
            },
            DadosProduto = new[] { new { CodigoProduto = produto, DescricaoProduto = "Arroz", Quantidade = 2, PrecoUnitario = 25.90m } },
            DadosPagamento = new[] { new { TipoDeDocumento = 1, ValorTotal = 51.80m, DataVencimento = "2026-12-15" } }
        });

        [Fact]
        public void Venda_de_cliente_novo_cadastra_cliente_pelo_ViaCEP_pedido_e_conta_a_receber()
        {
            // A CPF not yet registered makes the route create the customer; CodigoRetorno 1 marks
            // success and ValorRetorno carries the sales order code as text, hence int.Parse.
            var r = api.Post("Api/Venda/Venda?" + Chave, Venda("390.533.447-05"));
            Assert.Equal(1, (int)r["CodigoRetorno"]);
            int pedido = int.Parse((string)r["ValorRetorno"]);

            // The body sends no district, yet the stored address is expected to have one; the CPF
            // is queried without punctuation, which shows the server strips it.
            Assert.Equal("Centro", (string)Api.Escalar("SELECT e.ds_bairro FROM endereco e JOIN cliente c ON c.cd_cliente = e.cd_cliente WHERE c.nr_cpf = '39053344705'"));
            Assert.Equal(51.80m, (decimal)Api.Escalar("SELECT v.vlr_parcela FROM conta_receber r JOIN conta_receber_parcela v ON v.cd_conta_receber = r.cd_conta_receber WHERE r.cd_pedido_venda = @p0", pedido));
            // The service-log row for this sale is found by the order code as text.
            Assert.Equal(0, (int)Api.Escalar("SELECT ind_tipo FROM log_servico WHERE ds_codigo_item = @p0", pedido.ToString()));
            Assert.Equal(11, (int)Api.Escalar("SELECT cd_tipo_documento FROM conta_receber WHERE cd_pedido_venda = @p0", pedido));
            // Both people in the body must be stored with their phones; string_agg ordered by name
            // makes the joined text deterministic.
            Assert.Equal("Ana Souza 988887777, Rui Souza 977776666", (string)Api.Escalar(@"SELECT string_agg(p.ds_nome || ' ' || t.nr_telefone, ', ' ORDER BY p.ds_nome)
                FROM pessoa p JOIN telefone t ON t.cd_pessoa = p.cd_pessoa JOIN endereco e ON e.cd_endereco = p.cd_endereco JOIN cliente c ON c.cd_cliente = e.cd_cliente WHERE c.nr_cpf = '39053344705'"));
        }

        [Fact]
        public void Venda_de_cliente_existente_usa_o_cadastro()
        {
            // Seeded customer 1 is given the CPF used below, so the sale must attach to customer 1
            // instead of creating a new customer.
            Api.Sql("UPDATE cliente SET nr_cpf = '11144477735' WHERE cd_cliente = 1");
            var existente = api.Post("Api/Venda/Venda?" + Chave, Venda("111.444.777-35"));
            Assert.Equal(1, (int)Api.Escalar("SELECT cd_cliente FROM pedido_venda WHERE cd_pedido_venda = @p0", int.Parse((string)existente["ValorRetorno"])));
        }

        [Fact]
        public void Venda_recusa_token_errado_cpf_invalido_e_produto_desconhecido()
        {
            // A wrong token is reported through MensagemRetorno in the normal reply body, not as
            // an error status.
            Assert.Equal("Conjunto de informações – Código da empresa / Token / CNPJ inválidos",
                (string)api.Post("Api/Venda/Venda?CNPJ=11.222.333/0001-81&token=outro&codigoEmpresa=1", Venda("39053344705"))["MensagemRetorno"]);
            // The CPF check digits do not validate, and the message echoes the CPF stripped of
            // punctuation.
            Assert.Equal("Documento do cliente com CPF invalido: 39053344706", (string)api.Post("Api/Venda/Venda?" + Chave, Venda("390.533.447-06"))["MensagemRetorno"]);

            // The batch route takes an array and answers one reply per sale in the same order;
            // only the last sale names an unknown product.
            var lote = api.Post("Api/Venda/Venda/Lote?" + Chave, new[] { Venda("52998224725"), Venda("86288366757"), Venda("39053344705", "NAOEXISTE") });
            Assert.Equal("Produto informado não encontrado, codigo: NAOEXISTE", (string)lote.Last()["MensagemRetorno"]);
            // The second sale of the batch still produced exactly one receivable installment, so a
            // failing item does not undo the ones before it.
            Assert.Equal(1L, Api.Escalar(@"SELECT count(*) FROM conta_receber_parcela v JOIN conta_receber r ON r.cd_conta_receber = v.cd_conta_receber
                JOIN pedido_venda p ON p.cd_pedido_venda = r.cd_pedido_venda JOIN cliente c ON c.cd_cliente = p.cd_cliente WHERE c.nr_cpf = '86288366757'"));
        }

        [Fact]
        public void EnvioPedidoVenda_manda_o_pdf_por_email_e_sem_contato_devolve_menos_um()
        {
            // Sent e-mails are expected as .eml files in this folder; clearing it first lets the
            // test demand exactly one file.
            string pasta = "/var/tmp/egestao/teste/email";
            if (Directory.Exists(pasta))
                Directory.Delete(pasta, true);
            // The PDF route called without the login token is answered with 401.
            Assert.Equal(HttpStatusCode.Unauthorized, api.Enviar(HttpMethod.Post, "Api/Venda/EnvioPedidoVendaPDF?codigopedido=1&codigoEmpresa=1&email=outro@correio.example").Status);
            Assert.Equal("e-mail enviado com sucesso.", (string)api.Post("Api/Venda/EnvioPedidoVenda?codigopedido=1&codigoEmpresa=1", null, login)["MensagemRetorno"]);
            string eml = File.ReadAllText(Directory.GetFiles(pasta, "*.eml").Single());
            Assert.Contains("name=PedidoVenda_1.pdf", eml);
            Assert.Contains("To: maria@cliente.example", eml);

            // Removing the order's contact person makes the send fail with CodigoRetorno -1; the
            // next statement puts the contact back so the other tests see order 1 unchanged.
            Api.Sql("UPDATE pedido_venda SET cd_pessoa = NULL WHERE cd_pedido_venda = 1");
            Assert.Equal(-1, (int)api.Post("Api/Venda/EnvioPedidoVenda?codigopedido=1&codigoEmpresa=1", null, login)["CodigoRetorno"]);
            Api.Sql("UPDATE pedido_venda SET cd_pessoa = 1 WHERE cd_pedido_venda = 1");
        }

        [Fact]
        public void RetornoPedidoVendaPDF_devolve_a_url_do_pdf_do_servico_de_integracao()
        {
            // The PDF file name is built from the order code and the e-mail, with each @ and .
            // turned into _; the file is also written to disk under the folder the returned URL
            // points into.
            var r = api.Post("Api/Venda/RetornoPedidoVendaPDF?codigopedido=1&codigoEmpresa=1&email=vendas@empresa.example", null, login);
            Assert.Equal("http://127.0.0.1:8080/dados/sistema/empresas/1/pedidos/pedidovenda_1_vendas_empresa_example.pdf", (string)r["ValorRetorno"]);
            // Reading the file as text is enough to check the %PDF header at its start.
            Assert.StartsWith("%PDF", File.ReadAllText("/var/tmp/egestao/sistema/empresas/1/pedidos/pedidovenda_1_vendas_empresa_example.pdf"));
            // Without an email parameter, the name is built from a different address.
            Assert.Equal("http://127.0.0.1:8080/dados/sistema/empresas/1/pedidos/pedidovenda_1_usuario_integracao_empresa_example.pdf",
                (string)api.Post("Api/Venda/RetornoPedidoVendaPDF?codigopedido=1&codigoEmpresa=1", null, login)["ValorRetorno"]);
        }

        [Fact]
        public void EnviaNfeMLB_envia_o_nfeProc_ao_envio_do_Mercado_Livre()
        {
            // Note 50 is inserted with a stored XML emitted under the company's own CNPJ and a
            // stored authorization response; the XML goes in as the @p0 parameter.
            Api.Sql("INSERT INTO nota_fiscal_eletronica (cd_nota_fiscal_eletronica, ds_xml, ds_xml_resposta) VALUES (50, @p0, '<infProt><cStat>100</cStat></infProt>')",
                string.Format(VendaTests.Nfe, "11222333000181"));
            // The seller token, note code and shipment id go in the query together with the
            // integration key; success returns a ValorRetorno mentioning invoiced.
            var ok = api.Get("api/Venda?tokenMLB=APP_USR-exemplo-vendedor&codigoNotaFiscal=50&ShippmentID=41234567890&" + Chave);
            Assert.Equal(1, (int)ok["CodigoRetorno"]);
            Assert.Contains("invoiced", (string)ok["ValorRetorno"]);

            // Another seller token is refused with a generic message.
            var outroVendedor = api.Get("api/Venda?tokenMLB=APP_USR-outro&codigoNotaFiscal=50&ShippmentID=41234567890&" + Chave);
            Assert.Equal("Requisição executada incorretamente", (string)outroVendedor["MensagemRetorno"]);
            // A different shipment id with the right seller token is still accepted.
            Assert.Equal(1, (int)api.Get("api/Venda?tokenMLB=APP_USR-exemplo-vendedor&codigoNotaFiscal=50&ShippmentID=40012345678&" + Chave)["CodigoRetorno"]);
            // A wrong integration token is refused with the company/token/CNPJ message even when
            // the seller data is valid.
            Assert.Equal("Conjunto de informações – Código da empresa / Token / CNPJ inválidos",
                (string)api.Get("api/Venda?tokenMLB=APP_USR-exemplo-vendedor&codigoNotaFiscal=50&ShippmentID=41234567890&CNPJ=11222333000181&token=outro&codigoEmpresa=1")["MensagemRetorno"]);
        }
    }
}
