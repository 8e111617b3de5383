using egestao.Negocio;
using System;
using System.Collections.Generic;
using WebApi.Helpers;
using WebApi.Helpers.CustomAttributes;
using WebApi.Models.Cliente;
using WebApi.Models.ExecutivoConta;
using WebApi.Models.Produtos;
using WebApi.Models.Tipos;

namespace WebApi.Models.PedidoVenda
{
    /// <summary>
    /// Sales order model that also carries query filters (DataInclusaoDe/Ate, codigoProduto).
    /// Required covers the executive, client, billing condition, delivery date, status and user.
    /// </summary>
    public class PedidoVendaModel
    {
        /// <summary>
        /// Código do pedido de venda
        /// </summary>
        private int? cd_pedido_venda;

        /// <summary>
        /// Informa o status do pedido
        /// </summary>
        private clsPedidoVenda.eStatusPedidoVenda ind_status_pedido_venda = (clsPedidoVenda.eStatusPedidoVenda)int.MinValue;

        /// <summary>
        /// Informa o valor total do pedido de venda
        /// </summary>
        private decimal? valor_total;

        /// <summary>
        /// Informa o executivo de contas do pedido de venda
        /// </summary>
        private ExecutivoContaModel executivo_conta;

        /// <summary>
        /// Informa o cliente do pedido de venda
        /// </summary>
        private ClienteM cliente;

        /// <summary>
        /// Informa a forma de pagamento
        /// </summary>
        private TipoDocumentoModel forma_pagamento;

        /// <summary>
        /// Informa a condição de faturamento
        /// </summary>
        private CondicaoFaturamentoModel condicao_faturamento;

        /// <summary>
        /// Ordem de compra do pedido de venda
        /// </summary>
        private string nr_ordem_compra;

        /// <summary>
        /// Código da proposta do pedido de venda
        /// </summary>
        private string nr_codigo_proposta;

        /// <summary>
        /// Descrição referente a alguma observação sobre o pedido de venda
        /// </summary>
        private string ds_observacao;

        /// <summary>
        /// Informa o código do banco
        /// </summary>
        private int cd_banco;

        /// <summary>
        /// Lista com os produtos do pedido de venda
        /// </summary>
        private List<ProdutoPedidoVenda> produtos;

        /// <summary>
        /// Data de inclusão do pedido no sistema
        /// </summary>
        private Nullable<DateTime> dt_inclusao;

        /// <summary>
        /// Data estipulada para a entrega do pedido
        /// </summary>
        private Nullable<DateTime> dt_entrega;

        /// <summary>
        /// Data de emissão do faturamento do pedido de venda
        /// </summary>
        private Nullable<DateTime> dt_emissao_faturamento;

        /// <summary>
        /// Informa a data de inclusão inicial do pedido
        /// </summary>
        private Nullable<DateTime> dt_inclusao_de;

        /// <summary>
        /// Informa a data de inclusão final do pedido
        /// </summary>
        private Nullable<DateTime> dt_inclusao_ate;

        /// <summary>
        /// Informa o código do produto
        /// </summary>
        private Nullable<int> cd_produto;

        /// <summary>
        /// Informa a data de emissão do pedido de venda
        /// </summary>
        private Nullable<DateTime> dt_emissao;

        /// <summary>
        /// Informa a data de competência do pedido de venda
        /// </summary>
        private Nullable<DateTime> dt_competencia;

        /// <summary>
        /// Indica se todos os produtos do pedido de venda estão disponíveis em estoque
        /// </summary>
        private bool fg_produto_disponivel_estoque;

        /// <summary>
        /// Informa se o pedido está liberado
        /// </summary>
        private bool fg_liberado;

        /// <summary>
        /// Informa se o pedido está consolidado
        /// </summary>
        private Nullable<bool> fg_consolidado;

        /// <summary>
        /// Informa se o pedido está liberado para o comercial
        /// </summary>
        private bool fg_liberado_comercial;

        /// <summary>
        /// Informa se o pedido está impresso
        /// </summary>
        private bool fg_impresso;

        /// <summary>
        /// Informa se a etiqueta do pedido está impressa
        /// </summary>
        private bool fg_etiqueta_impressa;

        /// <summary>
        /// Informa se o pedido está faturado
        /// </summary>
        private Nullable<bool> fg_faturado;

        /// <summary>
        /// Informa o nome da empresa
        /// </summary>
        private string  ds_empresa;

        /// <summary>
        /// Informa o percentual de desconto do cliente
        /// </summary>
        private Nullable<decimal> nr_perc_desconto_cliente;

        /// <summary>
        /// Empresa a qual o pedido pertence
        /// ST10071
        /// </summary>
        private Nullable<int> cd_empresa_admin;

        /// <summary>
        /// Informa o usuário que está realizando a operação
        /// </summary>
        private Nullable<int> usuario;

        /// <summary>
        /// Status do pedido de venda dentro do WMS
        /// Buscar Status de WMS: api/PedidoVenda/Get/StatusPedidoWMS 
        /// Buscar Status do Pedido de Venda: api/PedidoVenda/Get/StatusPedidoVenda
        /// </summary>
        private int ind_status_picking_wms;

        /// <summary>
        /// Indica se o pedido de venda é feira ou não
        /// </summary>
        private bool feira;

        /// <summary>
        /// Código do pedido de venda
        /// </summary>
        public int? CdPedidoVenda
        {
            // There is no Required here, so the same model can carry an order that has no code
            // yet.
            get{ return cd_pedido_venda; }
            set{ cd_pedido_venda = value; }
        }

        /// <summary>
        /// Informa o valor total do pedido de venda
        /// </summary>
        public decimal? ValorTotal
        {
            // Not validated and not derived from Produtos here; the value is kept exactly as
            // given.
            get{ return valor_total; }
            set{ valor_total = value; }
        }

        /// <summary>
        /// The backing field holds the client's discount percentage, although the property name
        /// does not say it is a percentage.
        /// </summary>
        public Nullable<decimal> DescontoCliente
        {
            get { return nr_perc_desconto_cliente; }
            set { nr_perc_desconto_cliente = value; }
        }

        /// <summary>
        /// Informa o executivo de contas do pedido de venda
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required(ErrorMessage = "É necessário informar o executivo de contas")]
        public ExecutivoContaModel ExecutivoConta
        {
            // Required only fails when the whole object is null. It does not by itself check the
            // fields inside ExecutivoContaModel.
            get { return executivo_conta; }
            set { executivo_conta = value; }
        }

        /// <summary>
        /// Informa o cliente do pedido de venda
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required(ErrorMessage = "É necessário informar o cliente do pedido de venda")]
        public ClienteM Cliente
        {
            get{ return cliente; }
            set{ cliente = value; }
        }

        /// <summary>
        /// Informa a forma de pagamento
        /// </summary>
        public TipoDocumentoModel FormaPagamento
        {
            // Unlike CondicaoFaturamento, this is optional, so null must be accepted wherever it
            // is read.
            get { return forma_pagamento; }
            set { forma_pagamento = value; }
        }

        /// <summary>
        /// Informa a condição de faturamento
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required(ErrorMessage = "A condição de faturamento deve ser informada")]
        public CondicaoFaturamentoModel CondicaoFaturamento
        {
            get { return condicao_faturamento; }
            set { condicao_faturamento = value; }
        }

        /// <summary>
        /// Ordem de compra do pedido de venda
        /// </summary>
        public string OrdemCompra
        {
            get{ return nr_ordem_compra; }
            set{ nr_ordem_compra = value; }
        }

        /// <summary>
        /// Código da proposta do pedido de venda
        /// </summary>
        public string CodigoProposta
        {
            get{ return nr_codigo_proposta; }
            set{ nr_codigo_proposta = value; }
        }

        /// <summary>
        /// Descrição referente a alguma observação sobre o pedido de venda
        /// </summary>
        public string Observacao
        {
            get{ return ds_observacao; }
            set{ ds_observacao = value; }
        }

        /// <summary>
        /// Informa o código do banco
        /// </summary>
        public int CodigoBanco
        {
            // Plain int, so an omitted bank reads as 0 and cannot be told apart from a bank with
            // code 0.
            get{ return cd_banco; }
            set{ cd_banco = value; }
        }

        /// <summary>
        /// Data de emissão do pedido de venda
        /// </summary>
        public Nullable<DateTime> DataEmissao
        {
            get { return dt_emissao; }
            set { dt_emissao = value; }
        }

        /// <summary>
        /// Data de competência do pedido de venda
        /// </summary>
        public Nullable<DateTime> DataCompetencia
        {
            get { return dt_competencia; }
            set { dt_competencia = value; }
        }

        /// <summary>
        /// Informa a data de inclusão inicial do pedido
        /// </summary>
        public Nullable<DateTime> DataInclusaoDe
        {
            // Lower bound of an inclusion-date filter. Nothing here checks that it is not later
            // than DataInclusaoAte.
            get { return dt_inclusao_de; }
            set { dt_inclusao_de = value; }
        }

        /// <summary>
        /// Informa a data de inclusão final do pedido
        /// </summary>
        public Nullable<DateTime> DataInclusaoAte
        {
            get { return dt_inclusao_ate; }
            set { dt_inclusao_ate = value; }
        }

        /// <summary>
        /// Informa o código do produto
        /// </summary>
        public Nullable<int> codigoProduto
        {
            // Unlike the other properties, this name starts in lower case. With default JSON
            // settings the key on the wire follows the name, so renaming it changes the contract.
            get { return cd_produto; }
            set { cd_produto = value; }
        }

        /// <summary>
        /// Informa o status do pedido
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required(ErrorMessage = "O status do pedido deve ser informado")]
        public clsPedidoVenda.eStatusPedidoVenda IndStatus
        {
            // If no status is sent, this reads as int.MinValue cast to eStatusPedidoVenda, set by
            // the field initializer, rather than the enum's zero member.
            get { return ind_status_pedido_venda; }
            set { ind_status_pedido_venda = value; }
        }

        /// <summary>
        /// Data de inclusão do pedido no sistema
        /// </summary>
        public Nullable<DateTime> DataInclusao
        {
            get{ return dt_inclusao; }
            set{ dt_inclusao = value; }
        }

        /// <summary>
        /// Data estipulada para a entrega do pedido
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required(ErrorMessage = "A data de entrega deve ser informada")]
        public Nullable<DateTime> DataEntrega
        {
            // Nullable so that Required can reject an order sent without a delivery date.
            get{ return dt_entrega; }
            set{ dt_entrega = value; }
        }

        /// <summary>
        /// Data de emissão do faturamento do pedido de venda
        /// </summary>
        public Nullable<DateTime> DataEmissaoFaturamento
        {
            get{ return dt_emissao_faturamento; }
            set{ dt_emissao_faturamento = value; }
        }

        /// <summary>
        /// Indica se todos os produtos do pedido de venda estão dísponíveis em estoque
        /// </summary>
        public bool ProdutoDisponivelEstoque
        {
            // Plain bool, so an omitted value reads as false, the same as an explicit "not
            // available".
            get { return fg_produto_disponivel_estoque; }
            set { fg_produto_disponivel_estoque = value; }
        }

        /// <summary>
        /// Informa se o pedido está liberado
        /// </summary>
        public bool Liberado
        {
            get { return fg_liberado; }
            set { fg_liberado = value; }
        }

        /// <summary>
        /// Informa se o pedido está consolidado
        /// </summary>
        public Nullable<bool> Consolidado
        {
            // Nullable, unlike Liberado, so "not informed" (null) stays distinct from false.
            get { return fg_consolidado; }
            set { fg_consolidado = value; }
        }

        /// <summary>
        /// Informa se o pedido está liberado para o comercial
        /// </summary>
        public bool LiberadoComercial
        {
            get { return fg_liberado_comercial; }
            set { fg_liberado_comercial = value; }
        }

        /// <summary>
        /// Informa se o pedido está impresso
        /// </summary>
        public bool Impresso
        {
            get { return fg_impresso; }
            set { fg_impresso = value; }
        }

        /// <summary>
        /// Informa se a etiqueta do pedido está impressa
        /// </summary>
        public bool EtiquetaImpressa
        {
            get { return fg_etiqueta_impressa; }
            set { fg_etiqueta_impressa = value; }
        }

        /// <summary>
        /// Lista com os produtos do pedido de venda
        /// </summary>
        [ListRequired(true)]
        public List<ProdutoPedidoVenda> Produtos
        {
            // The items are ProdutoPedidoVenda, which carry their own Required rules for quantity,
            // unit value and product codes.
            get { return produtos; }
            set { produtos = value; }
        }

        /// <summary>
        /// Informa se o pedido está faturado
        /// </summary>
        public Nullable<bool> Faturado
        {
            // Nullable, so null means "not informed" rather than "not invoiced".
            get { return fg_faturado; }
            set { fg_faturado = value; }
        }

        /// <summary>
        /// Informa o usuário que está realizando a operação
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required(ErrorMessage = "O usuário que está realizando a operação deve ser informado")]
        public Nullable<int> Usuario
        {
            // Nullable so that Required can detect a missing user instead of accepting 0.
            get{ return usuario; }
            set{ usuario = value; }
        }

        /// <summary>
        /// Status do pedido de venda dentro do WMS
        /// Buscar Status de WMS: api/PedidoVenda/Get/StatusPedidoWMS 
        /// Buscar Status do Pedido de Venda: api/PedidoVenda/Get/StatusPedidoVenda
        /// </summary>
        public int StatusPedidoWMS
        {
            // Plain int, so an omitted WMS status reads as 0.
            get{ return ind_status_picking_wms; }
            set{ ind_status_picking_wms = value; }
        }

        /// <summary>
        /// Indica se o pedido de venda é feira ou não
        /// </summary>
        public bool Feira
        {
            // Plain bool, so an omitted value reads as false.
            get { return feira; }
            set { feira = value; }
        }

        /// <summary>
        /// Empresa a qual o pedido pertence
        /// ST10071
        /// </summary>
        public Nullable<int> CdEmpresaAdmin
        {
            get{ return cd_empresa_admin; }
            set{ cd_empresa_admin = value; }
        }

        /// <summary>
        /// Informa o nome da empresa
        /// </summary>
        public string NomeEmpresa
        {
            get{ return ds_empresa; }
            set{ ds_empresa = value; }
        }
    }
}
