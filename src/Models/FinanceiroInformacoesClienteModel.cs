/*
 * Summarises a client's financial position (open amount, credit, balance, approval, check and
 * default flags, and a credit-check date) as plain auto-properties; Saldo is stored, not computed
 * from the other amounts.
 */
using System;
using System.Web;

namespace WebApi.Models
{
    public class FinanceiroInformacoesClienteModel
    {
        public FinanceiroInformacoesClienteModel()
        {
        }

        public decimal ValorAberto { get; set; }

        public decimal ValorCredito { get; set; }

        public bool CreditoAprovado { get; set; }

        public bool CreditoVerificado { get; set; }

        public DateTime DataVerificaoCredito { get; set; }

        public decimal Saldo { get; set; }

        public bool Inadimplente { get; set; }
    }
}
