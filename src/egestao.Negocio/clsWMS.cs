/*
 * Reads and moves warehouse stock held per location, product and lot, and lists lot stock for
 * another segment. Each location is identified by the dotted code rua.prédio.andar, which is built
 * in SQL. clsWMSEndereco searches locations, shows a location's positive balances and decides
 * whether a move between two codes is allowed. clsWmsLancamento lists balances and movement
 * history, and every move it makes goes through Mover, whether it starts from the properties via
 * Transferencia or from an order's reservations. Queries skip a filter when its parameter arrives
 * as NULL, or as an empty string for text.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;

namespace egestao.Negocio
{
    /// <summary>Endereços do WMS (rua.prédio.andar): fixos, transitórios e móveis.</summary>
    public class clsWMSEndereco : clsBase
    {
        /// <summary>
        /// Column list that assumes wms_endereco is aliased e; it is internal because
        /// ConsultaMovimentacoes in clsWmsLancamento splices it in as well.
        /// </summary>
        internal const string COLUNAS_ENDERECO = "e.cd_wms_endereco, e.ds_endereco, e.ds_rua, e.ds_predio, e.ds_andar, e.fg_transitorio, e.fg_movel, e.fg_fixo";

        /// <summary>Endereços pelo nome ou por rua, prédio e andar; tipo 1 fixo, 2 transitório, 3 móvel; null e int.MinValue não filtram.</summary>
        public DataSet Pesquisar(string dsEndereco, string rua, string predio, string andar, int cdTipoEndereco, int cdWmsEndereco, int pagina, int registrosPorPagina)
        {
            // Each text filter is skipped when null or empty. @p4 picks which flag must be true (1
            // fixo, 2 transitório, 3 móvel), so 2 keeps only rows with fg_transitorio.
            // ds_endereco_codigo is the dotted code: rua A, prédio 03, andar 2 gives A.03.2.
            // Paginacao takes the page size first and the page number second.
            return Consultar("SELECT " + COLUNAS_ENDERECO + @", e.ds_rua || '.' || e.ds_predio || '.' || e.ds_andar AS ds_endereco_codigo FROM wms_endereco e
                WHERE (coalesce(@p0, '') = '' OR e.ds_endereco = @p0) AND (coalesce(@p1, '') = '' OR e.ds_rua = @p1) AND (coalesce(@p2, '') = '' OR e.ds_predio = @p2)
                  AND (coalesce(@p3, '') = '' OR e.ds_andar = @p3) AND (@p4::int IS NULL OR (@p4 = 1 AND e.fg_fixo) OR (@p4 = 2 AND e.fg_transitorio) OR (@p4 = 3 AND e.fg_movel))
                  AND (@p5::int IS NULL OR e.cd_wms_endereco = @p5)
                ORDER BY e.ds_rua, e.ds_predio, e.ds_andar" + Paginacao(registrosPorPagina, pagina), dsEndereco, rua, predio, andar, cdTipoEndereco, cdWmsEndereco);
        }

        /// <summary>Saldo atual de cada produto e lote no endereço.</summary>
        public DataTable ConsultaSaldoEndereco(int cdProduto, int cdMateriaPrima, int tipoItem, int cdWmsEndereco)
        {
            // Arguments go in as address then product, so @p0 is cdWmsEndereco although it is the
            // last parameter; rows with zero or negative quantity are left out.
            return Consultar("SELECT " + COLUNAS_ENDERECO + @", e.ds_rua || '.' || e.ds_predio || '.' || e.ds_andar AS ds_endereco_codigo,
                    s.cd_wms_endereco_produto, s.nr_lote, s.nr_quantidade AS nr_quantidade_atual, p.cd_produto, p.nr_codigo_produto, p.ds_codigo_barra, p.ds_produto
                FROM wms_endereco_produto s JOIN wms_endereco e ON e.cd_wms_endereco = s.cd_wms_endereco JOIN produto p ON p.cd_produto = s.cd_produto
                WHERE (@p0::int IS NULL OR s.cd_wms_endereco = @p0) AND s.nr_quantidade > 0 AND (@p1::int IS NULL OR s.cd_produto = @p1)
                ORDER BY p.ds_produto, s.nr_lote", cdWmsEndereco, cdProduto).Tables[0];
        }

        /// <summary>
        /// Regras de movimentação: os dois endereços existem e são diferentes, e de um endereço fixo só se vai a um endereço
        /// transitório ou móvel (de fixo para fixo, não).
        /// </summary>
        public bool ValidaEnderecosLancamento(string nrEnderecoOrigem, string nrEnderecoDestino)
        {
            // An empty origin, or the same code on both sides, is refused before the database is
            // queried.
            if (string.IsNullOrEmpty(nrEnderecoOrigem) || nrEnderecoOrigem == nrEnderecoDestino)
                return false;
            // Codes are compared with the concatenated rua.prédio.andar, so callers must pass the
            // dotted form; a null destination matches nothing inside IN.
            DataTable dt = Consultar(@"SELECT ds_rua || '.' || ds_predio || '.' || ds_andar AS codigo, fg_fixo, fg_transitorio, fg_movel FROM wms_endereco
                WHERE ds_rua || '.' || ds_predio || '.' || ds_andar IN (@p0, @p1)", nrEnderecoOrigem, nrEnderecoDestino).Tables[0];
            // Anything but exactly two rows means that a code was not found or matched more than
            // one location, and the move is refused.
            if (dt.Rows.Count != 2)
                return false;
            // Apostrophes are doubled because the code is embedded in a DataTable filter
            // expression, where a single quote would end the literal.
            DataRow origem = dt.Select("codigo = '" + nrEnderecoOrigem.Replace("'", "''") + "'")[0];
            DataRow destino = dt.Select("codigo = '" + nrEnderecoDestino.Replace("'", "''") + "'")[0];
            // Only fixo to fixo is refused; fixo to móvel, transitório to fixo and every other
            // pair pass. Field<bool> throws if a flag column holds NULL.
            return !(origem.Field<bool>("fg_fixo") && destino.Field<bool>("fg_fixo"));
        }
    }

    /// <summary>Lançamentos (movimentações) do WMS entre endereços.</summary>
    public class clsWmsLancamento : clsBase
    {
        public string EnderecoAtual { get; set; }
        public string EnderecoDestino { get; set; }
        public decimal Quantidade { get; set; }
        /// <summary>
        /// Starts at int.MinValue, the value these queries treat as unset, so it has to be assigned
        /// before Transferencia is called.
        /// </summary>
        public int CodigoProduto { get; set; } = int.MinValue;
        public string NrCodigoProduto { get; set; }
        public string Lote { get; set; }

        /// <summary>
        /// orderBy is concatenated into the SQL, so it is accepted only as one bare column name,
        /// optionally followed by asc or desc; anything else falls back to padrao. For example, '
        /// nr_lote DESC ' becomes 'nr_lote DESC', while 'p.ds_produto' or two comma-separated
        /// columns give padrao.
        /// </summary>
        private static string Ordenacao(string orderBy, string padrao) =>
            orderBy != null && Regex.IsMatch(orderBy, @"^\s*[a-z_]+(\s+(asc|desc))?\s*$", RegexOptions.IgnoreCase) ? orderBy.Trim() : padrao;

        /// <summary>Saldos por endereço, produto e lote (tipoSaldo 2: só os com saldo); null, "" e int.MinValue não filtram.</summary>
        public DataSet ConsultaPaginada(string nrEndereco, string nrCodigoProduto, int tipoSaldo, int cdTipoEndereco, int pagina, int registrosPorPagina, string orderBy)
        {
            // The inner select computes ds_endereco_atual so that the outer WHERE can filter on it
            // and bare names from Ordenacao resolve against the aliases. @p1 is compared with
            // nr_codigo_produto, not cd_produto. tipoSaldo 2 keeps only positive balances; any
            // other value also shows zero or negative ones.
            return Consultar(@"SELECT * FROM (
                    SELECT e.cd_wms_endereco AS cd_endereco, e.ds_rua || '.' || e.ds_predio || '.' || e.ds_andar AS ds_endereco_atual, e.ds_endereco, e.ds_rua,
                        e.ds_predio, e.ds_andar, e.fg_movel, e.fg_transitorio, e.fg_fixo, s.cd_wms_endereco_produto, s.nr_lote, s.nr_quantidade,
                        p.cd_produto, p.nr_codigo_produto, p.ds_produto, p.ds_codigo_barra AS nr_codigo_barra
                    FROM wms_endereco_produto s JOIN wms_endereco e ON e.cd_wms_endereco = s.cd_wms_endereco JOIN produto p ON p.cd_produto = s.cd_produto
                    WHERE (@p2 <> 2 OR s.nr_quantidade > 0) AND (coalesce(@p1, '') = '' OR p.nr_codigo_produto = @p1)
                      AND (@p3::int IS NULL OR (@p3 = 1 AND e.fg_fixo) OR (@p3 = 2 AND e.fg_transitorio) OR (@p3 = 3 AND e.fg_movel))) x
                WHERE coalesce(@p0, '') = '' OR x.ds_endereco_atual = @p0
                ORDER BY " + Ordenacao(orderBy, "ds_produto") + Paginacao(registrosPorPagina, pagina), nrEndereco, nrCodigoProduto, tipoSaldo, cdTipoEndereco);
        }

        /// <summary>Histórico de movimentações; null, int.MinValue e DateTime.MinValue não filtram.</summary>
        public DataSet ConsultaMovimentacoes(int cdProduto, int cdMateriaPrima, int tipoItem, int cdWmsEndereco, DateTime dtInicio, DateTime dtFim,
            int pagina, int registrosPorPagina, string orderBy)
        {
            // Quantities come out signed, negative for the outgoing half of a move. dtFim is
            // widened by one day, so a dtFim at midnight includes every entry of that day. The
            // trailing cd_wms_lancamento DESC breaks ties so that page boundaries stay fixed.
            return Consultar("SELECT l.cd_wms_lancamento, l.tipo_movimentacao, l.dt_inclusao, l.nr_quantidade, l.nr_lote, l.cd_produto, " + clsWMSEndereco.COLUNAS_ENDERECO + @",
                    e.ds_rua || '.' || e.ds_predio || '.' || e.ds_andar AS ds_endereco_codigo
                FROM wms_lancamento l JOIN wms_endereco e ON e.cd_wms_endereco = l.cd_wms_endereco
                WHERE (@p0::int IS NULL OR l.cd_produto = @p0) AND (@p1::int IS NULL OR l.cd_wms_endereco = @p1)
                  AND (@p2::timestamp IS NULL OR l.dt_inclusao >= @p2) AND (@p3::timestamp IS NULL OR l.dt_inclusao < @p3::timestamp + interval '1 day')
                ORDER BY " + Ordenacao(orderBy, "dt_inclusao desc") + ", l.cd_wms_lancamento DESC" + Paginacao(registrosPorPagina, pagina),
                cdProduto, cdWmsEndereco, dtInicio, dtFim);
        }

        /// <summary>Move a quantidade do produto e lote do endereço atual para o de destino, com os dois lançamentos; validaSaldo recusa saldo insuficiente.</summary>
        public void Transferencia(int cdUsuario, bool validaSaldo)
        {
            // No sales order is attached: int.MinValue goes where TransferiEnderecoCompletoPicking
            // passes the order code.
            Mover(EnderecoAtual, EnderecoDestino, CodigoProduto, Lote, Quantidade, int.MinValue, cdUsuario, validaSaldo);
        }

        /// <summary>
        /// Example: with 10 units of a lot at the origin and quantidade 4, the origin is left with
        /// 6 and the destination gains 4. One lançamento of -4 is written at the origin and one of
        /// +4 at the destination.
        /// </summary>
        private void Mover(string origem, string destino, int cdProduto, string lote, decimal quantidade, int cdPedidoVenda, int cdUsuario, bool validaSaldo)
        {
            // A missing row, NULL or non-decimal result counts as a balance of 0 through the as
            // decimal? cast, so with validaSaldo a lot absent from the origin is refused for any
            // positive quantity.
            object saldo = Escalar(@"SELECT s.nr_quantidade FROM wms_endereco_produto s JOIN wms_endereco e ON e.cd_wms_endereco = s.cd_wms_endereco
                WHERE e.ds_rua || '.' || e.ds_predio || '.' || e.ds_andar = @p0 AND s.cd_produto = @p1 AND s.nr_lote = @p2", origem, cdProduto, lote);
            if (validaSaldo && (saldo as decimal? ?? 0) < quantidade)
                throw new Exception("Saldo insuficiente no endereço " + origem + " para o lote " + lote + ": " + (saldo as decimal? ?? 0));

            // The steps run in this order: subtract at the origin, create the destination row at 0
            // if it is absent, then add. The ON CONFLICT clause needs a unique key on address,
            // product and lot, and because the row is created first, the second UPDATE finds it
            // whenever the destination code exists. Each INSERT ... SELECT resolves its code
            // again.
            Executar(@"WITH o AS (SELECT cd_wms_endereco FROM wms_endereco WHERE ds_rua || '.' || ds_predio || '.' || ds_andar = @p0)
                UPDATE wms_endereco_produto SET nr_quantidade = nr_quantidade - @p4 WHERE cd_wms_endereco = (SELECT cd_wms_endereco FROM o) AND cd_produto = @p2 AND nr_lote = @p3;
                INSERT INTO wms_endereco_produto (cd_wms_endereco, cd_produto, nr_lote, nr_quantidade)
                    SELECT cd_wms_endereco, @p2, @p3, 0 FROM wms_endereco WHERE ds_rua || '.' || ds_predio || '.' || ds_andar = @p1
                    ON CONFLICT (cd_wms_endereco, cd_produto, nr_lote) DO NOTHING;
                UPDATE wms_endereco_produto SET nr_quantidade = nr_quantidade + @p4
                    WHERE cd_wms_endereco = (SELECT cd_wms_endereco FROM wms_endereco WHERE ds_rua || '.' || ds_predio || '.' || ds_andar = @p1) AND cd_produto = @p2 AND nr_lote = @p3;
                INSERT INTO wms_lancamento (cd_wms_endereco, cd_produto, nr_lote, nr_quantidade, tipo_movimentacao, cd_pedido_venda, cd_usuario)
                    SELECT cd_wms_endereco, @p2, @p3, -@p4, 'Saída por transferência', @p5::int, @p6 FROM wms_endereco WHERE ds_rua || '.' || ds_predio || '.' || ds_andar = @p0
                    UNION ALL
                    SELECT cd_wms_endereco, @p2, @p3, @p4, 'Entrada por transferência', @p5::int, @p6 FROM wms_endereco WHERE ds_rua || '.' || ds_predio || '.' || ds_andar = @p1",
                origem, destino, cdProduto, lote, quantidade, cdPedidoVenda, cdUsuario);
        }

        /// <summary>
        /// Status de picking do item (ind_picking_wms: 1 aguardando, 3 em separação, 6 concluído) pela quantidade reservada,
        /// e do pedido (o menor dos itens).
        /// </summary>
        public void AtualizaStatusPicking(int cdPedidoVenda, int cdProdutoKit, int cdUsuario, bool comEndereco)
        {
            // An item's status is 6 when its reserve reaches the ordered quantity, 3 when it is
            // partly reserved and 1 otherwise: 5 of 5 gives 6, 2 of 5 gives 3. Items are matched
            // by kit code when they have one. The order then takes the minimum over all of its
            // items, so it reaches 6 only when every item has.
            Executar(@"UPDATE pedido_venda_produto SET ind_picking_wms = CASE WHEN nr_quantidade_reserva_wms >= nr_quantidade THEN 6
                        WHEN nr_quantidade_reserva_wms > 0 THEN 3 ELSE 1 END
                    WHERE cd_pedido_venda = @p0 AND (@p1::int IS NULL OR coalesce(cd_produto_kit, cd_produto) = @p1);
                UPDATE pedido_venda SET ind_status_picking_wms = (SELECT min(ind_picking_wms) FROM pedido_venda_produto WHERE cd_pedido_venda = @p0)
                    WHERE cd_pedido_venda = @p0", cdPedidoVenda, cdProdutoKit);
        }

        /// <summary>Leva tudo o que foi separado para o pedido do endereço de picking (origem) ao de destino.</summary>
        public void TransferiEnderecoCompletoPicking(string enderecoOrigem, string enderecoDestino, int cdPedidoVenda, int cdUsuario)
        {
            // Reservations of the order at the origin are summed per product and lot, so rows of 3
            // and 2 for the same lot become one move of 5.
            DataTable reservas = Consultar(@"SELECT r.cd_produto, r.nr_lote, sum(r.nr_quantidade) AS nr_quantidade FROM pedido_venda_reserva_wms r
                    JOIN wms_endereco e ON e.cd_wms_endereco = r.cd_wms_endereco
                WHERE r.cd_pedido_venda = @p0 AND e.ds_rua || '.' || e.ds_predio || '.' || e.ds_andar = @p1 GROUP BY r.cd_produto, r.nr_lote",
                cdPedidoVenda, enderecoOrigem).Tables[0];
            // An order with nothing reserved at the origin throws before any stock is moved.
            if (reservas.Rows.Count == 0)
                throw new Exception("Não há picking do pedido " + cdPedidoVenda + " no endereço " + enderecoOrigem);
            // Every move checks the balance, so a lot that is short at the origin throws.
            foreach (DataRow r in reservas.Rows)
                Mover(enderecoOrigem, enderecoDestino, r.Field<int>("cd_produto"), r.Field<string>("nr_lote"), r.Field<decimal>("nr_quantidade"), cdPedidoVenda, cdUsuario, true);
            // Runs after the moves and re-points the order's reservations from the origin to the
            // destination; here @p1 is the destination and @p2 the origin.
            Executar(@"UPDATE pedido_venda_reserva_wms SET cd_wms_endereco = (SELECT cd_wms_endereco FROM wms_endereco WHERE ds_rua || '.' || ds_predio || '.' || ds_andar = @p1)
                WHERE cd_pedido_venda = @p0 AND cd_wms_endereco = (SELECT cd_wms_endereco FROM wms_endereco WHERE ds_rua || '.' || ds_predio || '.' || ds_andar = @p2)",
                cdPedidoVenda, enderecoDestino, enderecoOrigem);
        }
    }
}

namespace egestao.Negocio.Segmento.Terceirista
{
    /// <summary>Estoque por lote (segmento terceirista).</summary>
    public class clsEstoque : clsBase
    {
        /// <summary>Lotes do produto com as quantidades, liberadas e retidas pela qualidade; somenteComSaldo traz só os com saldo.</summary>
        public DataTable Pesquisar(string nrLote, int cdProduto, int cdInventario, int cdMateriaPrima, bool somenteRetidos, int cdCliente, bool somenteVencidos,
            int cdFornecedor, bool somenteComSaldo, int cdPedidoCompra)
        {
            // A false switch disables its condition. somenteRetidos keeps lots with retained
            // quantity above zero, and somenteComSaldo keeps lots with quantity above zero. Oldest
            // entries come first, then by lot.
            return Consultar(@"SELECT e.cd_estoque_lote, e.cd_produto, e.cd_inventario, e.nr_lote, e.nr_quantidade, e.nr_quantidade_liberada_qualidade,
                    e.nr_quantidade_retido_qualidade, e.dt_entrada
                FROM estoque_lote e
                WHERE (coalesce(@p0, '') = '' OR e.nr_lote = @p0) AND (@p1::int IS NULL OR e.cd_produto = @p1) AND (@p2::int IS NULL OR e.cd_inventario = @p2)
                  AND (NOT @p3 OR e.nr_quantidade_retido_qualidade > 0) AND (NOT @p4 OR e.nr_quantidade > 0)
                ORDER BY e.dt_entrada, e.nr_lote", nrLote, cdProduto, cdInventario, somenteRetidos, somenteComSaldo).Tables[0];
        }
    }
}
