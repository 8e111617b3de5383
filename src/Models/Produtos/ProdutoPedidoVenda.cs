using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.Produtos
{
    /// <summary>
    /// Sales order item. Both CdProduto and NrCodigo are required, so a request must send both
    /// identifiers.
    /// </summary>
    public class ProdutoPedidoVenda : ProdutoBase
    {
        /// <summary>
        /// Quantidade do produto
        /// </summary>
        private decimal? nr_quantidade;

        /// <summary>
        /// Informa o valor unitário do produto
        /// </summary>
        private decimal? vlr_unitario;

        /// <summary>
        /// Informa o desconto do item no pedido de venda
        /// </summary>
        private decimal? vlr_desconto;

        /// <summary>
        /// Informa o percentual de desconto do item no pedido de venda
        /// </summary>
        private decimal? nr_perc_desconto_pedido;

        /// <summary>
        /// Informa o desconto do item no pedido de venda
        /// </summary>
        private decimal? vlr_desconto_valor;

        /// <summary>
        /// Informa o valor total com desconto
        /// </summary>
        private decimal? valor_total_com_desconto;

        /// <summary>
        /// Status do produto no WMS
        /// ind_picking_wms Tipo: int
        /// 1 - Aguardando Controle Processamento WMS
        /// 2 - Em Processamento
        /// 3 - Em separação
        /// 4 - Conferência cancelada
        /// 5 - Produto sem reserva(caixa invalida ou produto faltando)
        /// 6 - Concluido o processamento
        /// </summary>
        private int ind_picking_wms;

        /// <summary>
        /// Quantidade do estoque já atendida
        /// </summary>
        private decimal nr_quantidade_reservada_picking;

        /// <summary>
        /// Lista de itens do Kit
        /// </summary>
        private List<ProdutoPedidoVenda> list_kit_items;

        /// <summary>
        /// Indica se o produto é bonificado
        /// </summary>
        private bool fg_brinde;

        /// <summary>
        /// Código do lote do produto wms que está sendo movimentado para picking
        /// </summary>
        private string nr_lote;

        /// <summary>
        /// Quantidade do produto
        /// </summary>
        [Required(ErrorMessage = "A quantidade de produtos deve ser informada")]
        public decimal? Quantidade
        {
            get { return nr_quantidade; }
            set { nr_quantidade = value; }
        }

        /// <summary>
        /// Informa o valor unitário do produto
        /// </summary>
        [Required(ErrorMessage = "A o valor unitário do produto deve ser informado")]
        public decimal? ValorUnitario
        {
            get { return vlr_unitario; }
            set { vlr_unitario = value; }
        }

        /// <summary>
        /// Informa o código do produto a ser inserido no pedido de venda
        /// </summary>
        [Required(ErrorMessage = "O código do produto deve ser informado")]
        public override int? CdProduto
        {
            get { return base.CdProduto; }
            set { base.CdProduto = value; }
        }

        /// <summary>
        /// Informa o número do código do produto
        /// </summary>
        [Required(ErrorMessage = "O número do produto deve ser informado")]
        public override string NrCodigo
        {
            get { return base.NrCodigo; }
            set { base.NrCodigo = value; }
        }

        /// <summary>
        /// Informa o desconto do item no pedido de venda
        /// </summary>
        public decimal? Desconto
        {
            // Desconto and DescontoValor have the same description. Neither is derived from
            // DescontoPedido here, so callers must keep all three consistent.
            get { return vlr_desconto; }
            set { vlr_desconto = value; }
        }

        /// <summary>
        /// Informa o percentual de desconto do item no pedido de venda
        /// </summary>
        public decimal? DescontoPedido
        {
            // Percentage, per its field description, unlike Desconto and DescontoValor.
            get { return nr_perc_desconto_pedido; }
            set { nr_perc_desconto_pedido = value; }
        }

        /// <summary>
        /// Informa o desconto do item no pedido de venda
        /// </summary>
        public decimal? DescontoValor
        {
            get { return vlr_desconto_valor; }
            set { vlr_desconto_valor = value; }
        }

        /// <summary>
        /// Informa o valor total com desconto
        /// </summary>
        public decimal? ValorTotalComDesconto
        {
            // Stored as given, not computed from ValorUnitario, Quantidade or the discounts.
            get { return valor_total_com_desconto; }
            set { valor_total_com_desconto = value; }
        }

        /// <summary>
        /// Status do produto no WMS
        /// ind_picking_wms Tipo: int
        /// 1 - Aguardando Controle Processamento WMS
        /// 2 - Em Processamento
        /// 3 - Em separação
        /// 4 - Conferência cancelada
        /// 5 - Produto sem reserva(caixa invalida ou produto faltando)
        /// 6 - Concluido o processamento
        /// </summary>
        public int StatusPickingWMS
        {
            // Plain int, so an omitted status reads as 0, which is not among the listed values 1
            // to 6.
            get { return ind_picking_wms; }
            set { ind_picking_wms = value; }
        }

        /// <summary>
        /// Quantidade do estoque já atendida
        /// </summary>
        public decimal QuantidadeAtendidaPicking
        {
            // Non-nullable, so an omitted value reads as 0.
            get { return nr_quantidade_reservada_picking; }
            set { nr_quantidade_reservada_picking = value; }
        }

        /// <summary>
        /// Lista de itens do Kit
        /// </summary>
        public List<ProdutoPedidoVenda> KitItems
        {
            // Holds items of this same type, so a kit item may itself have KitItems. Null when
            // nothing is sent.
            get { return list_kit_items; }
            set { list_kit_items = value; }
        }

        /// <summary>
        /// Indica se o produto é bonificado
        /// </summary>
        public bool ProdutoBonificado
        {
            // Backed by fg_brinde. An omitted value reads as false.
            get { return fg_brinde; }
            set { fg_brinde = value; }
        }

        /// <summary>
        /// Código do lote do produto wms que está sendo movimentado para picking
        /// </summary>
        public string Lote
        {
            // Free text with no format check here.
            get { return nr_lote; }
            set { nr_lote = value; }
        }
    }
}
