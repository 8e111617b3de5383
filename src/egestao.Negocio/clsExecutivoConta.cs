/*
 * Holds an account executive with commission and linked clients, and builds that executive's
 * monthly sales indicators in one SQL statement; clsTabelaPreco lists price table entries with
 * their product data. Consolidado has to be set before Indicador is called, because it decides
 * whether subordinates are counted.
 */
using System;
using System.Data;

namespace egestao.Negocio
{
    public class clsExecutivoConta : clsBase
    {
        public int Codigo { get; set; } = int.MinValue;
        public string Nome { get; set; }
        public decimal Comissao { get; set; }
        /// <summary>Inclui os executivos subordinados (executivo_conta.cd_executivo_conta_chefe).</summary>
        public bool Consolidado { get; set; }
        /// <summary>Clientes do executivo: cd_cliente, nr_perc_comissao.</summary>
        public DataTable Clientes { get; set; } = new DataTable();

        public void Carregar(int codigo)
        {
            // Two statements in one batch: Tables[0] is the executive and Tables[1] holds the
            // client links that become Clientes.
            DataSet ds = Consultar(@"SELECT * FROM executivo_conta WHERE cd_executivo_conta = @p0;
                SELECT cd_cliente, nr_perc_comissao FROM cliente_executivo_conta WHERE cd_executivo_conta = @p0 ORDER BY cd_cliente", codigo);
            // An unknown code leaves Tables[0] empty and Rows[0] throws, unlike the address and
            // person loaders, which return quietly.
            DataRow dr = ds.Tables[0].Rows[0];
            Codigo = codigo;
            Nome = dr.Field<string>("ds_nome");
            Comissao = dr.Field<decimal?>("nr_perc_comissao") ?? 0;
            Clientes = ds.Tables[1];
        }

        /// <summary>
        /// Novos clientes, pedidos e valor de pedidos do executivo: mês atual, mês anterior, variação entre eles,
        /// média dos três meses anteriores e variação do mês atual sobre essa média.
        /// </summary>
        public DataTable Indicador(int cdExecutivoConta)
        {
            // @p0 is the executive and @p1 is Consolidado, which adds executives whose
            // cd_executivo_conta_chefe is @p0, one level deep. meses gives the current month start
            // (n = 0) and the three before it; c0 is the current month, c1 the previous one and c3
            // the average of n = 1 to 3, without the current month. Counts are cast to numeric to
            // avoid integer division, and nullif turns a zero base into a null percentage.
            // Example: 12 new clients now, 8 last month and 8, 6, 4 over three months give 50.00
            // against last month and 100.00 against the average of 6.
            return Consultar(@"WITH execs AS (
                    SELECT cd_executivo_conta FROM executivo_conta WHERE cd_executivo_conta = @p0 OR (@p1 AND cd_executivo_conta_chefe = @p0)),
                meses AS (SELECT date_trunc('month', now()) - (n || ' month')::interval AS mes, n FROM generate_series(0, 3) n),
                porMes AS (
                    SELECT m.n,
                        (SELECT count(*) FROM cliente c WHERE date_trunc('month', c.dt_inclusao) = m.mes
                            AND EXISTS (SELECT 1 FROM cliente_executivo_conta e WHERE e.cd_cliente = c.cd_cliente AND e.cd_executivo_conta IN (SELECT cd_executivo_conta FROM execs)))::numeric AS clientes,
                        (SELECT count(*) FROM pedido_venda p WHERE date_trunc('month', p.dt_inclusao) = m.mes AND p.cd_executivo_conta IN (SELECT cd_executivo_conta FROM execs))::numeric AS pedidos,
                        (SELECT coalesce(sum(p.valor_total), 0) FROM pedido_venda p WHERE date_trunc('month', p.dt_inclusao) = m.mes AND p.cd_executivo_conta IN (SELECT cd_executivo_conta FROM execs)) AS valor
                    FROM meses m),
                r AS (
                    SELECT max(clientes) FILTER (WHERE n = 0) AS c0, max(clientes) FILTER (WHERE n = 1) AS c1, avg(clientes) FILTER (WHERE n > 0) AS c3,
                        max(pedidos) FILTER (WHERE n = 0) AS p0, max(pedidos) FILTER (WHERE n = 1) AS p1, avg(pedidos) FILTER (WHERE n > 0) AS p3,
                        max(valor) FILTER (WHERE n = 0) AS v0, max(valor) FILTER (WHERE n = 1) AS v1, avg(valor) FILTER (WHERE n > 0) AS v3
                    FROM porMes)
                SELECT c0::int AS cliente_novos_mes_atual, c1::int AS cliente_novos_mes_anterior,
                    round((c0 - c1) * 100 / nullif(c1, 0), 2) AS cliente_nr_perc_mes_atual_anterior, round(c3, 2) AS cliente_nr_media_3_meses,
                    round((c0 - c3) * 100 / nullif(c3, 0), 2) AS cliente_nr_perc_med_3_meses,
                    p0::int AS pv_novos_mes_atual, p1::int AS pv_novos_mes_anterior,
                    round((p0 - p1) * 100 / nullif(p1, 0), 2) AS pv_nr_perc_mes_atual_anterior, round(p3, 2) AS pv_nr_media_3_meses,
                    round((p0 - p3) * 100 / nullif(p3, 0), 2) AS pv_nr_perc_med_3_meses,
                    v0 AS pv_valor_novos_mes_atual, v1 AS pv_valor_novos_mes_anterior,
                    round((v0 - v1) * 100 / nullif(v1, 0), 2) AS pv_valor_nr_perc_mes_atual_anterior, round(v3, 2) AS pv_valor_nr_media_3_meses,
                    round((v0 - v3) * 100 / nullif(v3, 0), 2) AS pv_valor_nr_perc_med_3_meses
                FROM r", cdExecutivoConta, Consolidado).Tables[0];
        }
    }

    public class clsTabelaPreco : clsBase
    {
        /// <summary>Preços dos produtos para o tipo de cliente, com os dados do produto; int.MinValue, null e "" não filtram.</summary>
        public DataTable Carregar(int cdTabelaPreco, int cdProduto, int cdTipoCliente, int cdCliente, string nomeProduto, int cdCategoriaProduto,
            int cdSubcategoria, int cdTipoProduto, int cdMarca)
        {
            // Only active products (p.fg_ativo) are returned, ordered by name, one row per price
            // entry, with lookup columns from LEFT JOINs that come back null when missing.
            // Arguments bind in order: nomeProduto is @p3 and is matched as a case-insensitive
            // substring, cdCategoriaProduto is @p4, cdSubcategoria is @p5 and is compared with
            // p.cd_benchmark, cdTipoProduto is @p6 and cdMarca is @p7.
            return Consultar(@"SELECT t.vlr_preco, t.vlr_preco_anterior, t.ds_observacao, t.dt_alteracao, p.*, u.ds_unidade_medida, c.ds_categoria_produto,
                    c.vlr_markup_inicial, c.nr_ordem, c.cd_categoria_mercado_livre, b.ds_benchmark, tp.ds_tipo_produto, tp.fg_nao_calcula_comissao_desconto,
                    tp.fg_tipo_servico, m.ds_marca
                FROM tabela_preco t JOIN produto p ON p.cd_produto = t.cd_produto LEFT JOIN unidade_medida u ON u.cd_unidade_medida = p.cd_unidade_medida
                    LEFT JOIN categoria_produto c ON c.cd_categoria_produto = p.cd_categoria_produto LEFT JOIN benchmark b ON b.cd_benchmark = p.cd_benchmark
                    LEFT JOIN tipo_produto tp ON tp.cd_tipo_produto = p.cd_tipo_produto LEFT JOIN marca m ON m.cd_marca = p.cd_marca
                WHERE (@p0::int IS NULL OR t.cd_tabela_preco = @p0) AND (@p1::int IS NULL OR t.cd_produto = @p1) AND (@p2::int IS NULL OR t.cd_tipo_cliente = @p2)
                  AND (coalesce(@p3, '') = '' OR p.ds_produto ILIKE '%' || @p3 || '%') AND (@p4::int IS NULL OR p.cd_categoria_produto = @p4)
                  AND (@p5::int IS NULL OR p.cd_benchmark = @p5) AND (@p6::int IS NULL OR p.cd_tipo_produto = @p6) AND (@p7::int IS NULL OR p.cd_marca = @p7)
                  AND p.fg_ativo
                ORDER BY p.ds_produto", cdTabelaPreco, cdProduto, cdTipoCliente, nomeProduto, cdCategoriaProduto, cdSubcategoria, cdTipoProduto, cdMarca).Tables[0];
        }
    }
}
