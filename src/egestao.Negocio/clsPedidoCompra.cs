/*
 * Saves a purchase order as one header row in pedido_compra plus one row per item from the Produto
 * and MateriaPrima tables. Inserir first writes the header, takes the key from RETURNING into
 * CodigoPedidoCompra and then uses it as the parent key of every item insert, so the header
 * properties and both tables must be filled before the call. Item cells go through Valor, which
 * turns absent columns, DBNull and the placeholder texts "", "-1" and int.MinValue into null
 * before converting the rest. Header properties are sent as they are, placeholders included.
 */
using System;
using System.Data;
using System.Globalization;

namespace egestao.Negocio
{
    /// <summary>Pedido de compra; do tipo 1 é a ordem de entrada de mercadoria de terceiros.</summary>
    public class clsPedidoCompra : clsBase
    {
        /// <summary>
        /// Filled by Inserir with the key returned for the header row.
        /// </summary>
        public int CodigoPedidoCompra { get; set; } = int.MinValue;
        public int Tipo { get; set; }
        public int CodigoCliente { get; set; } = int.MinValue;
        public int CodigoEndereco { get; set; } = int.MinValue;
        public int CodigoPessoa { get; set; } = int.MinValue;
        public int CodigoTelefone { get; set; } = int.MinValue;
        public int CodigoContaContabil { get; set; } = int.MinValue;
        public DateTime Data { get; set; }
        public int CodigoInventarioDestino { get; set; } = int.MinValue;
        public int CondicaoFaturamento { get; set; } = int.MinValue;
        public decimal ValorDolar { get; set; }
        public int TipoDolar { get; set; }
        public int UsuarioResponsavel { get; set; } = int.MinValue;
        /// <summary>Itens de produto (cd_produto, nr_quantidade, vlr_produto_dolar, nr_lote, cd_operacao_fiscal...).</summary>
        public DataTable Produto { get; set; } = new DataTable();
        /// <summary>Itens de matéria-prima (cd_materia_prima, nr_quantidade, vlr_materia_prima_dolar, nr_lote, cd_operacao_fiscal...).</summary>
        public DataTable MateriaPrima { get; set; } = new DataTable();

        /// <summary>
        /// Reads one cell of an item row as the value for an insert parameter. A missing column or
        /// DBNull gives null. Otherwise the cell is turned into text and then back through
        /// converter. For example, a cell holding the int -1 becomes "-1" and then null, while 12
        /// becomes "12" and then the int 12 via the inteiro converter.
        /// </summary>
        private static object Valor(DataRow dr, string coluna, Func<string, object> converter)
        {
            if (!dr.Table.Columns.Contains(coluna) || dr[coluna] == DBNull.Value)
                return null;
            // The text uses CurrentCulture, and so do the converters in Inserir, so decimals
            // survive the round trip: under pt-BR, 2.5 becomes "2,5" and back to 2.5.
            string texto = Convert.ToString(dr[coluna], CultureInfo.CurrentCulture);
            // The match is on exact text, so a decimal -1.00 ("-1,00" or "-1.00") is not treated
            // as empty and is inserted as -1. A lot number "-1" does become null.
            return texto == string.Empty || texto == "-1" || texto == int.MinValue.ToString() ? null : converter(texto);
        }

        /// <summary>Insere o pedido com os seus itens; devolve o código.</summary>
        public int Inserir(int cdUsuario)
        {
            // cdUsuario is the user recording the order and is separate from UsuarioResponsavel.
            // Properties still at int.MinValue are sent unchanged.
            CodigoPedidoCompra = Convert.ToInt32(Escalar(@"INSERT INTO pedido_compra (ind_tipo, cd_cliente, cd_endereco, cd_pessoa, cd_telefone, cd_conta_contabil, dt_pedido,
                    cd_inventario_destino, cd_condicao_faturamento, vlr_dolar, ind_tipo_dolar, cd_usuario_responsavel, cd_usuario)
                VALUES (@p0, @p1, @p2, @p3, @p4, @p5, coalesce(@p6, now()), @p7, @p8, @p9, @p10, @p11, @p12) RETURNING cd_pedido_compra",
                Tipo, CodigoCliente, CodigoEndereco, CodigoPessoa, CodigoTelefone, CodigoContaContabil, Data, CodigoInventarioDestino, CondicaoFaturamento,
                ValorDolar, TipoDolar, UsuarioResponsavel, cdUsuario));

            // Text that cannot be parsed makes Convert throw inside the loop. By then the header
            // and any earlier items have already been written by separate Executar calls.
            Func<string, object> inteiro = t => Convert.ToInt32(t, CultureInfo.CurrentCulture);
            Func<string, object> numero = t => Convert.ToDecimal(t, CultureInfo.CurrentCulture);
            Func<string, object> texto = t => t;
            // The price column vlr_produto_dolar is stored as vlr_unitario. Rows go in the table's
            // own order.
            foreach (DataRow dr in Produto.Rows)
                Executar(@"INSERT INTO pedido_compra_produto (cd_pedido_compra, cd_produto, nr_quantidade, vlr_unitario, nr_lote, cd_operacao_fiscal)
                    VALUES (@p0, @p1, @p2, @p3, @p4, @p5)", CodigoPedidoCompra, Valor(dr, "cd_produto", inteiro), Valor(dr, "nr_quantidade", numero),
                    Valor(dr, "vlr_produto_dolar", numero), Valor(dr, "nr_lote", texto), Valor(dr, "cd_operacao_fiscal", inteiro));
            // The same shape as the product loop, but with cd_materia_prima and
            // vlr_materia_prima_dolar.
            foreach (DataRow dr in MateriaPrima.Rows)
                Executar(@"INSERT INTO pedido_compra_materia_prima (cd_pedido_compra, cd_materia_prima, nr_quantidade, vlr_unitario, nr_lote, cd_operacao_fiscal)
                    VALUES (@p0, @p1, @p2, @p3, @p4, @p5)", CodigoPedidoCompra, Valor(dr, "cd_materia_prima", inteiro), Valor(dr, "nr_quantidade", numero),
                    Valor(dr, "vlr_materia_prima_dolar", numero), Valor(dr, "nr_lote", texto), Valor(dr, "cd_operacao_fiscal", inteiro));
            return CodigoPedidoCompra;
        }
    }
}
