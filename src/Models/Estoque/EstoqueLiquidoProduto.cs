/*
 * Carries one ProdutoBase together with a set of nullable quantity fields, an optional date and an
 * InventarioModel, and has no logic of its own. Each property only reads and writes its private
 * field, so every value stays null until a caller assigns it, and null is the only way the type
 * marks a value as not supplied. Nothing here derives one quantity from another: EstoqueLiquido is
 * stored as given, not computed from the other counts.
 */
using WebApi.Models.Produtos;
using WebApi.Models.Tipos;
using System;
using System.Net.NetworkInformation;

namespace WebApi.Models.Estoque
{
    public class EstoqueLiquidoProduto
    {
        #region "Atributos"

        private ProdutoBase produto = null;
        private DateTime? dt_ultima_entrada_estoque = null;
        private int? nr_quantidade_atual=null;
        private int? nr_quantidade_liberada_qualidade = null;
        private int? nr_quantidade_retido_qualidade = null;
        private int? estoque_carteira = null;
        private int? estoque_liquida = null;
        private int? nr_estoque_minimo = null;
        private int? quantidade_pedido_compra = null;
        private InventarioModel inventario = null;

        #endregion

        #region "Propriedades"

        public ProdutoBase Produto { get => produto; set => produto = value; }
        public DateTime? DataUltimaEntradaEstoque { get => dt_ultima_entrada_estoque; set => dt_ultima_entrada_estoque = value; }
        public int? QuantidadeAtual { get => nr_quantidade_atual; set => nr_quantidade_atual = value; }
        public int? QuantidadeLiberadaQualidade { get => nr_quantidade_liberada_qualidade; set => nr_quantidade_liberada_qualidade = value; }
        public int? QuantidadeRetidaQualidade { get => nr_quantidade_retido_qualidade; set => nr_quantidade_retido_qualidade = value; }
        public int? EstoqueCarteira { get => estoque_carteira; set => estoque_carteira = value; }
        /// <summary>
        /// The property EstoqueLiquido is backed by the field estoque_liquida, whose name differs
        /// from it, so search for the field name when tracing where the value is written.
        /// </summary>
        public int? EstoqueLiquido { get => estoque_liquida; set => estoque_liquida = value; }
        public int? EstoqueMinimo { get => nr_estoque_minimo; set => nr_estoque_minimo = value; }
        public int? QuantidadePedidoCompra { get => quantidade_pedido_compra; set => quantidade_pedido_compra = value; }

        public InventarioModel Inventario { get => inventario; set => inventario = value; }

        #endregion
    }
}
