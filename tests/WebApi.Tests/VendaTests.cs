/*
 * Drives the logged-in Api/Venda routes for sales orders, checking replies and the database after
 * inserts, changes, deletions, invoice uploads and label uploads. Get and Post prefix the
 * controller route and attach the login token, while deletes go through api.Enviar, whose Corpo
 * holds the parsed reply. Pedido fills every header field of an order for customer 1 with its
 * address, person and contact, so tests vary only the product lines. Nfe is an invoice template
 * whose emitter CNPJ each caller fills in, and the other test classes reuse it.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WebApi.Tests
{
    public class VendaTests : IClassFixture<Api>
    {
        readonly Api api;
        readonly string token;

        public VendaTests(Api api)
        {
            this.api = api;
            token = api.Login();
        }

        JToken Get(string acao) => api.Get("Api/Venda/" + acao, token);
        JToken Post(string acao, object corpo) => api.Post("Api/Venda/" + acao, corpo, token);

        /// <summary>
        /// params object[] lets each test pass anonymous product objects; called with no argument,
        /// it gives an empty Produtos array, which insertion must refuse.
        /// </summary>
        static JObject Pedido(params object[] produtos) => JObject.FromObject(new
        {
            ExecutivoConta = new { CdExecutivoConta = 1 },
            Cliente = new { CdCliente = 1, Enderecos = new[] { new { CdEndereco = 1, Pessoas = new[] { new { CdPessoa = 1, Contatos = new[] { new { CdContato = 1 } } } } } } },
            CondicaoFaturamento = new { CdCondicaoFaturamento = 2 }, FormaPagamento = new { CdTipoDocumento = 1 },
            IndStatus = 1, DataEntrega = "2026-12-24", Usuario = 1, OrdemCompra = "OC-2002", Produtos = produtos
        });

        [Fact]
        public void InserirPedidoVenda_grava_itens_com_desconto_e_valida_o_corpo()
        {
            // Expected total: 10 × 25.00 = 250, less the 10 percent discount, gives 225; adding 12
            // × 3.50 = 42 gives 267. So Desconto acts as a percentage of its line.
            var r = Post("inserirPedidoVenda?cdEmpresa=1", Pedido(
                new { CdProduto = 1, NrCodigo = "ARROZ5", Quantidade = 10, ValorUnitario = 25.00m, Desconto = 10 },
                new { CdProduto = 2, NrCodigo = "DET500", Quantidade = 12, ValorUnitario = 3.50m }));
            int cd = (int)r["cdPedidoVenda"];
            Assert.Equal(267m, (decimal)Api.Escalar("SELECT valor_total FROM pedido_venda WHERE cd_pedido_venda = @p0", cd));

            // An empty product list is refused with a message about the number of objects.
            Assert.Equal("A propriedade Produtos possui uma quantidade inválida de objetos", (string)Post("inserirPedidoVenda?cdEmpresa=1", Pedido())["Message"]);
        }

        [Fact]
        public void AlterarPedidoVenda_troca_status_e_itens()
        {
            int cd = (int)Post("inserirPedidoVenda?cdEmpresa=1", Pedido(new { CdProduto = 1, NrCodigo = "ARROZ5", Quantidade = 1, ValorUnitario = 25m }))["cdPedidoVenda"];
            // The change sends a different product as the only line, and the read-back checks with
            // Single that it replaced the old line instead of being added.
            var alterado = Pedido(new { CdProduto = 2, NrCodigo = "DET500", Quantidade = 4, ValorUnitario = 3.50m });
            alterado["CdPedidoVenda"] = cd;
            // The status is changed in the same request as the items.
            alterado["IndStatus"] = 2;
            Assert.True((bool)Post("alterarPedidoVenda?cdEmpresa=1", alterado)["Status"]);

            var lido = Get("consultarPedidoVenda?cdEmpresa=1&cdPedidoVenda=" + cd)["result"];
            Assert.Equal(2, (int)lido["IndStatus"]);
            Assert.Equal("DET500", (string)lido["Produtos"].Single()["NrCodigo"]);
            // 4 × 3.50 = 14, so the total is recomputed from the new line alone.
            Assert.Equal(14m, (decimal)lido["ValorTotal"]);
        }

        [Fact]
        public void ConsultarPedidoVenda_traz_cliente_contato_itens_e_caixas()
        {
            // Seeded order 1 is read with its customer, single address and person, and one product
            // line carrying lot, packaging and two image names in order.
            var pv = Get("consultarPedidoVenda?cdEmpresa=1&cdPedidoVenda=1")["result"];
            Assert.Equal("OC-1001", (string)pv["OrdemCompra"]);
            Assert.Equal("Maria Compradora", (string)pv["Cliente"]["Enderecos"].Single()["Pessoas"].Single()["Nome"]);
            var item = pv["Produtos"].Single();
            Assert.Equal(6m, (decimal)item["Quantidade"]);
            Assert.Equal("L2026-01", (string)item["Lote"]);
            Assert.Equal("Fardo com 6", (string)item["Caixas"].Single()["DescricaoEmbalagem"]);
            Assert.Equal(new[] { "arroz5_frente.jpg", "arroz5_verso.jpg" }, item["Imagens"].Select(i => (string)i));
        }

        [Fact]
        public void ConsultarPedidosVenda_filtra_e_expedicao_traz_so_os_liberados()
        {
            var filtrado = Post("consultarPedidosVenda?cdEmpresa=1&pageCount=10&pageNumber=1", new { CdPedidoVenda = 1 })["result"].Single();
            Assert.Equal("OC-1001", (string)filtrado["OrdemCompra"]);
            Assert.Equal("Boleto", (string)filtrado["FormaPagamento"]["TipoDocumento"]);
            // Before the release below, the expedition list is empty; cdPedidoVenda is passed with
            // an empty value.
            Assert.Empty(Post("consultarPedidosExpedicao?cdEmpresa=1&pageCount=10&pageNumber=1&cdPedidoVenda=", null)["result"]);

            // Order 1 is released only for the check below and reset to unreleased with status 1
            // right after, since other tests read it.
            Api.Sql("UPDATE pedido_venda SET fg_liberado = true, ind_status_pedido_venda = 16 WHERE cd_pedido_venda = 1");
            var expedicao = Post("consultarPedidosExpedicao?cdEmpresa=1&pageCount=10&pageNumber=1&cdPedidoVenda=", null)["result"].Single();
            Assert.Equal("Cliente Exemplo Comércio Ltda", (string)expedicao["Cliente"]["RazaoSocial"]);
            Api.Sql("UPDATE pedido_venda SET fg_liberado = false, ind_status_pedido_venda = 1 WHERE cd_pedido_venda = 1");
        }

        [Fact]
        public void ExcluirPedido_so_aguardando_analise()
        {
            int cd = (int)Post("inserirPedidoVenda?cdEmpresa=1", Pedido(new { CdProduto = 1, NrCodigo = "ARROZ5", Quantidade = 1, ValorUnitario = 25m }))["cdPedidoVenda"];
            // The status is forced to 5 directly in the database, and deletion is then refused
            // with Status false.
            Api.Sql("UPDATE pedido_venda SET ind_status_pedido_venda = 5 WHERE cd_pedido_venda = @p0", cd);
            var recusado = api.Enviar(HttpMethod.Delete, "Api/Venda/ExcluirPedido?cdEmpresa=1&cdUsuario=1&cdPedidoVenda=" + cd, null, token).Corpo;
            Assert.False((bool)recusado["Status"]);

            // Back at status 1 the delete succeeds and the row is gone; count(*) comes back as a
            // long.
            Api.Sql("UPDATE pedido_venda SET ind_status_pedido_venda = 1 WHERE cd_pedido_venda = @p0", cd);
            Assert.True((bool)api.Enviar(HttpMethod.Delete, "Api/Venda/ExcluirPedido?cdEmpresa=1&cdUsuario=1&cdPedidoVenda=" + cd, null, token).Corpo["Status"]);
            Assert.Equal(0L, (long)Api.Escalar("SELECT count(*) FROM pedido_venda WHERE cd_pedido_venda = @p0", cd));
        }

        [Fact]
        public void ConsultarTabelaPrecos_do_tipo_de_cliente_com_imagens()
        {
            // Customer type 2 selects the price table, and the name filter in the body must leave
            // exactly one product, priced 24.50 with two images.
            var precos = Post("consultarTabelaPrecos?cdEmpresa=1&cdTipoCliente=2", new { Nome = "arroz" })["result"];
            var arroz = precos.Single();
            Assert.Equal(24.50m, (decimal)arroz["PrecoTabela"]);
            Assert.Equal("Alimentos", (string)arroz["Produto"]["Categoria"]["CategoriaProduto"]);
            Assert.Equal(2, arroz["Produto"]["Imagens"].Count());
        }

        [Fact]
        public void Indicador_e_status_do_pedido()
        {
            var indicador = Get("consultarIndicadorExecutivoConta?cdEmpresa=1&cdExecutivoConta=1")["result"].Single();
            // The indicator is compared with the sum of valor_total over all orders of executive 1
            // in the database at that moment.
            Assert.Equal((decimal)Api.Escalar("SELECT sum(valor_total) FROM pedido_venda WHERE cd_executivo_conta = 1"), (decimal)indicador["ValorPedidosNovosMesAtual"]);
            Assert.Equal("AguardandoAnalise", (string)Get("StatusPedidoVenda?cdEmpresa=1&cdPedidoVenda=1")["StatusPedido"]["DescricaoStatus"]);
            // An unknown order code yields a Message instead of a status object.
            Assert.Equal("Pedido de venda não encontrado", (string)Get("StatusPedidoVenda?cdEmpresa=1&cdPedidoVenda=999")["Message"]);
        }

        /// <summary>
        /// string.Format puts the emitter CNPJ into {0}; the Id attribute holds the access key
        /// prefixed with NFe, and the upload is expected to store it without that prefix.
        /// </summary>
        public const string Nfe = "<NFe xmlns=\"http://www.portalfiscal.inf.br/nfe\"><infNFe versao=\"4.00\" Id=\"NFe35261211222333000181550010000012341000012345\">" +
            "<ide><nNF>1234</nNF></ide><emit><CNPJ>{0}</CNPJ></emit><dest><CNPJ>45723174000110</CNPJ></dest></infNFe></NFe>";

        [Fact]
        public void EnviarXML_guarda_a_nota_e_fatura_o_pedido_e_recusa_outro_emitente()
        {
            int cd = (int)Post("inserirPedidoVenda?cdEmpresa=1", Pedido(new { CdProduto = 1, NrCodigo = "ARROZ5", Quantidade = 1, ValorUnitario = 25m }))["cdPedidoVenda"];

            // An emitter CNPJ other than the company's makes the upload fail.
            var outro = Post("EnviarXML?cdEmpresa=1&cdPedidoVenda=" + cd, new { NfXML = string.Format(Nfe, "99888777000166") });
            Assert.EndsWith("O CNPJ do emitente deve ser igual para a nota fiscal do pedido de venda", (string)outro["Message"]);

            // A pre-picking quantity is set before the valid upload so the test can show the
            // upload leaves it unchanged.
            Api.Sql("UPDATE pedido_venda_produto SET nr_quantidade_pre_picking = 0.5 WHERE cd_pedido_venda = @p0", cd);
            var r = Post("EnviarXML?cdEmpresa=1&cdPedidoVenda=" + cd, new { NfXML = string.Format(Nfe, "11222333000181") });
            Assert.Equal(0.5m, (decimal)Api.Escalar("SELECT nr_quantidade_pre_picking FROM pedido_venda_produto WHERE cd_pedido_venda = @p0", cd));
            // cdNota in the reply identifies the stored note, whose access key is then compared.
            Assert.Equal("35261211222333000181550010000012341000012345", (string)Api.Escalar("SELECT ds_chave_acesso FROM nota_fiscal_eletronica WHERE cd_nota_fiscal_eletronica = @p0", (int)r["cdNota"]));
            // After the upload, the order status reads Faturado.
            Assert.Equal("Faturado", (string)Get("StatusPedidoVenda?cdEmpresa=1&cdPedidoVenda=" + cd)["StatusPedido"]["DescricaoStatus"]);
        }

        [Fact]
        public void EnviarEtiqueta_troca_a_etiqueta_do_pedido()
        {
            // The list of accepted label extensions must include zpl.
            Assert.Contains("zpl", Get("ExtensoesEtiqueta")["Extensoes"].Select(e => (string)e["Extensao"]));
            string pasta = "/var/tmp/egestao/teste/sistema/EMPRESAS/EXEMPLO/ETIQUETAS";
            // The first upload, with a one-byte Base64 content, creates a label file for order 1.
            Post("EnviarEtiqueta?cdEmpresa=1", new { CdPedidoVenda = 1, ExtensaoArquivo = 3, EtiquetaBase64 = Convert.ToBase64String(new byte[] { 1 }) });
            // Each upload is spaced more than one second after the previous one.
            System.Threading.Thread.Sleep(1100);
            Assert.True((bool)Post("EnviarEtiqueta?cdEmpresa=1", new { CdPedidoVenda = 1, ExtensaoArquivo = 3, EtiquetaBase64 = "ZXRpcXVldGE=" })["Status"]);
            // After the second upload exactly one .txt file for order 1 remains, holding the new
            // content, so an upload replaces the previous label.
            Assert.Equal("etiqueta", File.ReadAllText(Directory.GetFiles(pasta, "1_*.txt").Single()));
            System.Threading.Thread.Sleep(1100);
            // Text that is not valid Base64 is refused with Status false.
            Assert.False((bool)Post("EnviarEtiqueta?cdEmpresa=1", new { CdPedidoVenda = 1, ExtensaoArquivo = 3, EtiquetaBase64 = "não é base64" })["Status"]);
            // The earlier label is kept, and the pattern now matches any extension, so no other
            // file for order 1 was left behind.
            Assert.Equal("etiqueta", File.ReadAllText(Directory.GetFiles(pasta, "1_*").Single()));
        }
    }
}
