/*
 * Describes one payment: document type, number of installments, total, payment and due dates, and
 * the authorization code, credenciador, TID and NSU strings. Values come from the full constructor
 * or from the properties, each of which only stores its value.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace WebApi.Models
{
    public class PagamentoModel
    {
        /// <summary>
        /// Values run 0 through 8 by position. The names match
        /// DocumentoPagamentoModel.eTipoDocumento, but it is a separate type; a cast between them
        /// keeps the number, so both lists must stay in the same order.
        /// </summary>
        public enum TipoDocumento
        {
            Boleto ,
            CartaoCredito,
            CartaoDebito, 
            Dinheiro, 
            Transferencia, 
            Cheque,
            PagSeguro,
            PayPal,
            OutroGateway
            
        }

        private int numeroParcelas;
        private decimal valorTotal;
        private DateTime dataPagamento;
        private DateTime dataVencimento;
        private string codigoAutorizacao;
        private string credenciador;
        private string codigoTid;
        private string nsu;
        private TipoDocumento tipoDocumento;

        /// <summary>
        /// Assigns through the properties rather than the fields, which is equivalent because each
        /// setter only stores its value; the order of assignment has no effect.
        /// </summary>
        public PagamentoModel(string formaPagamento, int numeroParcelas, decimal valorTotal, DateTime dataPagamento,
            DateTime dataVencimento, string codigoAutorizacao, string credenciador, string codigoTid, string nsu, TipoDocumento  tipoDocumento)
        {
            this.TipoDeDocumento = tipoDocumento;
            this.NumeroParcelas = numeroParcelas;
            this.ValorTotal = valorTotal;
            this.DataPagamento = dataPagamento;
            this.DataVencimento = dataVencimento;
            this.CodigoAutorizacao = codigoAutorizacao;
            this.Credenciador = credenciador;
            this.CodigoTid = codigoTid;
            this.Nsu = nsu;
        }

        public PagamentoModel()
        {
        }

        public TipoDocumento TipoDeDocumento { get => tipoDocumento; set => tipoDocumento = value; }
        /// <summary>
        /// Stored as given; zero or negative installment counts are not rejected here.
        /// </summary>
        public int NumeroParcelas { get => numeroParcelas; set => numeroParcelas = value; }
        public decimal ValorTotal { get => valorTotal; set => valorTotal = value; }
        public DateTime DataPagamento { get => dataPagamento; set => dataPagamento = value; }
        public DateTime DataVencimento { get => dataVencimento; set => dataVencimento = value; }
        public string CodigoAutorizacao { get => codigoAutorizacao; set => codigoAutorizacao = value; }
        public string Credenciador { get => credenciador; set => credenciador = value; }
        public string CodigoTid { get => codigoTid; set => codigoTid = value; }
        public string Nsu { get => nsu; set => nsu = value; }
    }
}
