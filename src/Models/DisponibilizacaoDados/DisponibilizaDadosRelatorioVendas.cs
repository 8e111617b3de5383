/*
 * Holds one row of a sales report that joins order, customer, payment, product, discount, invoice
 * and product classification data. Every private field is a string or a nullable value, and each
 * public property reads and writes its field with no conversion or validation. There is no
 * constructor, so every member starts as null until a caller or serializer fills it. This differs
 * from the filter classes, which use empty strings and MinValue sentinels.
 */
using System;

namespace WebApi.Models.DisponibilizacaoDados
{
    public class DisponibilizaDadosRelatorioVendas
    {
        /// <summary>
        /// Company, customer and account-manager fields are free text; nothing here checks their
        /// format or length, so DocumentoCliente keeps whatever punctuation the source supplies.
        /// </summary>
        private string empresa;
        private string empresacoligada;
        /// <summary>
        /// A null here means no order code was given; this class uses no int.MinValue sentinel for
        /// missing numbers.
        /// </summary>
        private int? codigopedidovenda;
        private string documentocliente;
        private string razaosocial;
        private string nomefantasia;
        private string nomeexecutivoconta;
        private string condicaofaturamento;
        private string formapagamento;
        /// <summary>
        /// The order and delivery dates keep whatever time part and DateTimeKind the source
        /// supplies; nothing converts them to UTC or local time.
        /// </summary>
        private DateTime? datapedido;
        private DateTime? dataentregasolicitada;
        private string enviodeselo;
        private string ordemcompradocliente;
        private string statusdopedidodevenda;
        private string codigoproduto;
        private string descricaoproduto;
        /// <summary>
        /// Requested and fulfilled quantities are whole numbers, stored apart; comparing them, for
        /// example 10 requested against 7 fulfilled, is left to the code that reads the row.
        /// </summary>
        private int? quantidadesolicitada;
        /// <summary>
        /// Money and percentages use decimal, so amounts keep exact base-10 cents. The class does
        /// not compute ValorDescontoTotal or ValorTotalLiquido from the unit price and percentages;
        /// it only stores the values it is given.
        /// </summary>
        private decimal? valorunitario;
        private decimal? percentualdescontonopedido;
        private decimal? percentualdescontocliente;
        private decimal? percentualdescontoadicional;
        private decimal? valordescontototal;
        private decimal? valortotalliquido;
        private int? quantidadeatendida;
        /// <summary>
        /// Bonificado is a string, not a bool, so it takes whatever text the source writes.
        /// </summary>
        private string bonificado;
        private string numeronfe;
        private DateTime? datafaturamento;
        private string pedidovendasite;
        private string tipoproduto;
        private string marca;
        private string categoriaproduto;
        private string subcategoriaproduto;

        /// <summary>
        /// The PascalCase property names are what callers and serializers see; the lower-case
        /// fields behind them stay private.
        /// </summary>
        public string Empresa { get => empresa; set => empresa = value; }
        public string EmpresaColigada { get => empresacoligada; set => empresacoligada = value; }
        public int? CodigoPedidoVenda { get => codigopedidovenda; set => codigopedidovenda = value; }
        public string DocumentoCliente { get => documentocliente; set => documentocliente = value; }
        public string RazaoSocial { get => razaosocial; set => razaosocial = value; }
        public string NomeFantasia { get => nomefantasia; set => nomefantasia = value; }
        public string NomeExecutivoConta { get => nomeexecutivoconta; set => nomeexecutivoconta = value; }
        public string CondicaoFaturamento { get => condicaofaturamento; set => condicaofaturamento = value; }
        public string FormaPagamento { get => formapagamento; set => formapagamento = value; }
        public DateTime? DataPedido { get => datapedido; set => datapedido = value; }
        public DateTime? DataEntregaSolicitada { get => dataentregasolicitada; set => dataentregasolicitada = value; }
        public string EnvioDeSelo { get => enviodeselo; set => enviodeselo = value; }
        public string OrdemCompraDoCliente { get => ordemcompradocliente; set => ordemcompradocliente = value; }
        public string StatusDoPedidoDeVenda { get => statusdopedidodevenda; set => statusdopedidodevenda = value; }
        public string CodigoProduto { get => codigoproduto; set => codigoproduto = value; }
        public string DescricaoProduto { get => descricaoproduto; set => descricaoproduto = value; }
        public int? QuantidadeSolicitada { get => quantidadesolicitada; set => quantidadesolicitada = value; }
        public decimal? ValorUnitario { get => valorunitario; set => valorunitario = value; }
        public decimal? PercentualDescontoNoPedido { get => percentualdescontonopedido; set => percentualdescontonopedido = value; }
        public decimal? PercentualDescontoCliente { get => percentualdescontocliente; set => percentualdescontocliente = value; }
        public decimal? PercentualDescontoAdicional { get => percentualdescontoadicional; set => percentualdescontoadicional = value; }
        public decimal? ValorDescontoTotal { get => valordescontototal; set => valordescontototal = value; }
        public decimal? ValorTotalLiquido { get => valortotalliquido; set => valortotalliquido = value; }
        public int? QuantidadeAtendida { get => quantidadeatendida; set => quantidadeatendida = value; }
        public string Bonificado { get => bonificado; set => bonificado = value; }
        public string NumeroNFe { get => numeronfe; set => numeronfe = value; }
        public DateTime? DataFaturamento { get => datafaturamento; set => datafaturamento = value; }
        public string PedidoVendaSite { get => pedidovendasite; set => pedidovendasite = value; }
        public string TipoProduto { get => tipoproduto; set => tipoproduto = value; }
        public string Marca { get => marca; set => marca = value; }
        public string CategoriaProduto { get => categoriaproduto; set => categoriaproduto = value; }
        public string SubCategoriaProduto { get => subcategoriaproduto; set => subcategoriaproduto = value; }

    }
}
