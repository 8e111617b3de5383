namespace egestao.Negocio.Segmento.Terceirista
{
    /// <summary>Pedido de venda do segmento terceirista: o pedido comum, com itens clsPedidoVendaProduto deste segmento.</summary>
    public class clsPedidoVenda : Negocio.clsPedidoVenda
    {
    }

    public class clsPedidoVendaProduto
    {
        public int CodigoPedidoVenda { get; set; } = int.MinValue;
        public clsProduto Produto { get; set; } = new clsProduto();
        public int CodigoProdutoKit { get; set; } = int.MinValue;
        public decimal Quantidade { get; set; }
        /// <summary>Quantidade separada no pré-picking; -1 = sem pré-picking.</summary>
        public decimal QuantidadePrePicking { get; set; } = -1;
        public decimal ValorUnitario { get; set; }
        /// <summary>Total do item, já com descontos.</summary>
        public decimal ValorProduto { get; set; }
        /// <summary>Acréscimo (ou desconto, negativo) por unidade.</summary>
        public decimal ValorAdicional { get; set; }
        public decimal AliquotaIcms { get; set; } = -1;
        public decimal PercentualDesconto { get; set; } = -1;
        public decimal PercentualDescontoCliente { get; set; } = -1;
        public decimal PercentualDescontoPedido { get; set; } = -1;
        public decimal PercentualComissao { get; set; } = -1;
        public bool Brinde { get; set; }
        public int StatusPickingWMS { get; set; }
        public decimal QuantidadeReservadaPickingWMS { get; set; }
    }
}
