/*
 * Describes a sales order: order and e-commerce codes, freight, expected delivery, carrier CNPJ,
 * billing and payment codes, accounting codes, dates and a Feira flag. It also holds product,
 * customer and payment data and a return code and message. The four-argument constructor sets the
 * order code and the three data members, and everything else starts at its default value.
 */
using System;
using System.Collections.Generic;

namespace WebApi.Models
{
    public class VendaModel
    {
       private int codigoPedido; 
        private string codigoPedidoEcommerce; 
        private decimal valorfrete;
        private DateTime dataentrega;
        private string cnpjtransportadora;
        private int tipofrete;
        private List<ProdutosModel> dadosProduto ;
        private ClienteModel dadosCliente;
        private List<PagamentoModel> dadosPagamento ;
        private short codigoRetorno;
        private string mensagemRetorno;
        private int codigocondicaofaturamento;
        private int codigoformapagamento;  
        private int codigoexecutivoconta;
        private int codigocentrocusto;
        private int codigocontacontabil; 
        private int codigousuario;
        private int codigobanco;
        private DateTime datacompetencia;
        private DateTime dataemissao;
        private int interno;
        private bool feira;

        /// <summary>
        /// The lists and the customer are stored by reference, not copied, so later changes made
        /// through the caller's objects show up here.
        /// </summary>
        public VendaModel(int codigoPedido, 
            List<ProdutosModel> dadosProduto, 
            ClienteModel dadosCliente, List<PagamentoModel> dadosPagamento ) {
            CodigoPedido = codigoPedido;
            DadosProduto = dadosProduto;
            // Writes the field directly while the other lines use properties; the result is the
            // same because those setters only store the value.
            this.dadosCliente = dadosCliente;
            DadosPagamento = dadosPagamento;
        }
        public VendaModel()
        {
        }

        public int CodigoPedido { get => codigoPedido; set => codigoPedido = value; }
        public string CodigoPedidoEcommerce { get => codigoPedidoEcommerce; set => codigoPedidoEcommerce = value; }
        public decimal ValorFrete { get => valorfrete; set => valorfrete= value; }
        /// <summary>
        /// DataPrevistaEntrega reads and writes the dataentrega field.
        /// </summary>
        public DateTime DataPrevistaEntrega { get => dataentrega; set => dataentrega = value; }
        public string CNPJTransportadora { get => cnpjtransportadora; set => cnpjtransportadora = value; }
        /// <summary>
        /// A plain int with no enum, so any value is accepted.
        /// </summary>
        public int TipoFrete { get => tipofrete; set => tipofrete= value; }
        /// <summary>
        /// Exposes codigocondicaofaturamento under the name CodigoCondicacaoFaturamento, which is
        /// the name serializers and callers must use.
        /// </summary>
        public int CodigoCondicacaoFaturamento { get => codigocondicaofaturamento; set => codigocondicaofaturamento = value; }
        public int CodigoBanco { get => codigobanco; set => codigobanco = value; }
        public DateTime DataEmissao { get => dataemissao; set => dataemissao = value; }
        public DateTime DataCompetencia { get => datacompetencia; set => datacompetencia = value; }
        public int CodigoFormaPagamento { get => codigoformapagamento; set => codigoformapagamento = value; }
        public int CodigoUsuario { get => codigousuario; set => codigousuario = value; }
        /// <summary>
        /// ContaContabil and CentroCusto are integer codes, unlike the string codes on
        /// DocumentoPagamentoModel.
        /// </summary>
        public int ContaContabil { get => codigocontacontabil; set => codigocontacontabil = value; }
        public int CodigoExecutivoConta { get => codigoexecutivoconta; set => codigoexecutivoconta = value; }
        public bool Feira { get => feira; set => feira = value; }
        public int CentroCusto { get => codigocentrocusto; set => codigocentrocusto = value; }

        public List<ProdutosModel> DadosProduto { get => dadosProduto; set => dadosProduto = value; }
        public ClienteModel DadosCliente { get => dadosCliente; set => dadosCliente = value; }

        public List<PagamentoModel> DadosPagamento { get => dadosPagamento; set => dadosPagamento = value; }
        /// <summary>
        /// A short, so return codes range from -32768 to 32767; neither constructor sets it or
        /// MensagemRetorno.
        /// </summary>
        public short CodigoRetorno { get => codigoRetorno; set => codigoRetorno = value; }
        public string MensagemRetorno { get => mensagemRetorno; set => mensagemRetorno = value; }

    }
}
