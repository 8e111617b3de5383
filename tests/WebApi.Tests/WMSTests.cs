/*
 * Integration tests that call the WMS endpoints through the shared Api fixture and check both the
 * JSON replies and the database rows behind them. Every call goes through Post, which adds the
 * route prefix and the login token. Stock effects are read with Saldo, which adds up product 1's
 * quantity at an address. The tests that move stock read balances before and after and compare the
 * difference, so they do not depend on earlier tests in the shared database. The read-only tests
 * expect the seeded data, such as 48 units of lot L2026-07 at A.01.2.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WebApi.Tests
{
    public class WMSTests : IClassFixture<Api>
    {
        readonly Api api;
        readonly string token;

        /// <summary>
        /// xUnit builds a new instance for each test, so Login runs once per test while the Api
        /// fixture is shared across the class.
        /// </summary>
        public WMSTests(Api api)
        {
            this.api = api;
            token = api.Login();
        }

        /// <summary>
        /// acao carries its own query string, for example "consultarEndereco?cdEmpresa=1", which is
        /// appended to "api/wms/".
        /// </summary>
        JToken Post(string acao, object corpo) => api.Post("api/wms/" + acao, corpo, token);

        /// <summary>
        /// Transfer and picking body for product 1, lot L2026-01, user 1; origin and destination
        /// are address numbers in "rua.predio.andar" form.
        /// </summary>
        static object Movimento(int quantidade, string origem, string destino) => new
        {
            CdProduto = 1, NrProduto = "ARROZ5", Lote = "L2026-01", Usuario = 1, Quantidade = quantidade,
            EnderecoOrigem = new { NrEndereco = origem }, EnderecoDestino = new { NrEndereco = destino }
        };

        /// <summary>
        /// The address is matched by joining rua, predio and andar with dots, so "A.01.1" must
        /// match that concatenation exactly; coalesce turns an address with no rows into 0 instead
        /// of null.
        /// </summary>
        static decimal Saldo(string endereco) => (decimal)(Api.Escalar(@"SELECT coalesce(sum(s.nr_quantidade), 0) FROM wms_endereco_produto s
            JOIN wms_endereco e ON e.cd_wms_endereco = s.cd_wms_endereco WHERE e.ds_rua || '.' || e.ds_predio || '.' || e.ds_andar = @p0 AND s.cd_produto = 1", endereco));

        [Fact]
        public void ConsultarEndereco_pelo_nome_ou_pelo_codigo()
        {
            Assert.Equal("P.01.1", (string)Post("consultarEndereco?cdEmpresa=1", new { Endereco = "Picking" })["Endereco"]["NrEndereco"]);
            // Looking up by number instead of by name returns the address record, here flagged as
            // Fixo.
            Assert.True((bool)Post("consultarEndereco?cdEmpresa=1", new { NrEndereco = "A.01.1" })["Endereco"]["Fixo"]);
            // The same name with Movel and Transitorio both false gives a false Status.
            Assert.False((bool)Post("consultarEndereco?cdEmpresa=1", new { Endereco = "Picking", Movel = false, Transitorio = false })["Status"]);
            // An empty body gives the validation message; EndsWith lets the reply put a prefix
            // before it.
            Assert.EndsWith("O nome ou número do endereço deve ser informado", (string)Post("consultarEndereco?cdEmpresa=1", new { })["Message"]);
        }

        [Fact]
        public void ConsultarEnderecosProduto_agrupa_os_saldos_por_endereco()
        {
            var r = Post("consultarEnderecosProduto?cdEmpresa=1&pageCount=10&pageNumber=1", new { Produto = new { NrCodigo = "DET500" } });
            // The grouped result comes under "Teste"; Single also asserts that DET500 sits at
            // exactly one address.
            var endereco = r["Teste"].Single();
            Assert.Equal("A.01.2", (string)endereco["ds_nome_endereco"]);
            Assert.Equal(48m, (decimal)endereco["Produtos"].Single()["qtd_disponivel"]);
        }

        [Fact]
        public void ConsultarSaldoEndereco_e_movimentacoes()
        {
            // Address code 2 holds a single lot, so Single fails if any other lot appears there.
            var saldo = Post("consultarSaldoEndereco?cdEmpresa=1&pageCount=10&pageNumber=1", new { Endereco = new { CdEnderecoWMS = 2 } })["Saldo"].Single();
            Assert.Equal("L2026-07", (string)saldo["Lote"]);
            Assert.Equal(48m, (decimal)saldo["Quantidade"]);

            var movimentos = Post("consultarMovimentacoes?cdEmpresa=1&pageCount=10&pageNumber=1", new { Endereco = new { CdEnderecoWMS = 2 } })["Movimentos"];
            Assert.Equal("Entrada", (string)movimentos.Single()["TipoMovimentacao"]);
        }

        [Fact]
        public void Transferencia_move_o_saldo_e_respeita_as_regras()
        {
            // Both balances are read first so the checks compare differences: moving 10 from
            // A.01.1 to E.01.1 takes origin down by 10 and destination up by 10.
            decimal origem = Saldo("A.01.1"), destino = Saldo("E.01.1");
            Assert.True((bool)Post("transferencia?cdEmpresa=1", Movimento(10, "A.01.1", "E.01.1"))["Status"]);
            Assert.Equal(origem - 10, Saldo("A.01.1"));
            Assert.Equal(destino + 10, Saldo("E.01.1"));

            // A.01.1 to A.01.2 breaks the movement rules even for 1 unit.
            Assert.EndsWith("A transferência não é permitida entre os endereços informados, verifique as regras de movimentações!",
                (string)Post("transferencia?cdEmpresa=1", Movimento(1, "A.01.1", "A.01.2"))["Message"]);
            // 5000 units is more than the origin holds, so the balance check refuses it.
            Assert.Contains("Saldo insuficiente", (string)Post("transferencia?cdEmpresa=1", Movimento(5000, "A.01.1", "E.01.1"))["Message"]);
        }

        [Fact]
        public void Picking_reserva_para_o_pedido_e_Encerramento_leva_ao_destino()
        {
            // Picking 6 units for order 1 from A.01.1 into P.01.1 reserves them on the order line
            // and sets the order status to 6.
            Assert.True((bool)Post("picking?cdEmpresa=1&CodigoPedidoVenda=1&codigoProdutoKit=1", Movimento(6, "A.01.1", "P.01.1"))["Status"]);
            Assert.Equal(6m, (decimal)Api.Escalar("SELECT nr_quantidade_reserva_wms FROM pedido_venda_produto WHERE cd_pedido_venda = 1"));
            Assert.Equal(6, (int)Api.Escalar("SELECT ind_status_pedido_venda FROM pedido_venda WHERE cd_pedido_venda = 1"));

            // Closing the picking moves the same 6 units from P.01.1 to E.01.1, which leaves
            // P.01.1 at 0 for product 1.
            decimal expedicao = Saldo("E.01.1");
            Assert.True((bool)Post("Encerramentopicking?cdEmpresa=1&CodigoPedidoVenda=1", Movimento(6, "P.01.1", "E.01.1"))["Status"]);
            Assert.Equal(0m, Saldo("P.01.1"));
            Assert.Equal(expedicao + 6, Saldo("E.01.1"));
        }

        [Fact]
        public void Picking_sem_endereco_por_lote()
        {
            // All inputs travel in the query string, so the body is null; the lot reports the same
            // 48 units as address 2.
            var lote = Post("VerificaLotePickingSemEndereco?cdEmpresa=1&Lote=L2026-07&codigoProdutoKit=2", null);
            Assert.Equal(48m, (decimal)lote["Picking"]["Quantidade"]);
            Assert.Equal("Este lote não foi encontrado no estoque. Favor verificar.", (string)Post("VerificaLotePickingSemEndereco?cdEmpresa=1&Lote=X&codigoProdutoKit=2", null)["Message"]);

            // Adds an order line for product 2 with kit 2 (12 × 3.2 = 38.4), so the picking
            // without an address has an item to serve.
            Api.Sql("INSERT INTO pedido_venda_produto (cd_pedido_venda, cd_produto, cd_produto_kit, nr_quantidade, vlr_unitario, vlr_produto) VALUES (1, 2, 2, 12, 3.2, 38.4)");
            Assert.True((bool)Post("pickingSemEndereco?cdEmpresa=1&CodigoPedidoVenda=1&codigoProdutoKit=2",
                new { CdProduto = 2, NrProduto = "DET500", Lote = "L2026-07", Quantidade = 12, Usuario = 1 })["Status"]);
            // Records the responsible person, package count, species code and gross weight for the
            // order's picking.
            Assert.True((bool)Post("atualizaDadosPickingSemEndereco?cdEmpresa=1&CodigoPedidoVenda=1",
                new { Usuario = 1, Responsavel = "Carlos", QuantidadeEmbalagens = 3, Especie = new { Codigo = 3 }, PesoBruto = 62.5m })["Status"]);

            // After the two calls the order line's picking indicator is 6.
            Assert.Equal(6, (int)Api.Escalar("SELECT ind_picking_wms FROM pedido_venda_produto WHERE cd_pedido_venda = 1 AND cd_produto = 2"));
            Assert.Equal("Carlos", (string)Api.Escalar("SELECT ds_responsavel_picking FROM pedido_venda WHERE cd_pedido_venda = 1"));
            // A body with no Responsavel is rejected with this message.
            Assert.Equal("Favor informar o responsável para continuar.", (string)Post("atualizaDadosPickingSemEndereco?cdEmpresa=1&CodigoPedidoVenda=1", new { Usuario = 1 })["Message"]);
        }
    }
}
