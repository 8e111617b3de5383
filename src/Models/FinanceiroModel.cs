/*
 * Holds a financial summary for one code: free-text information blocks, a credit-approval flag,
 * days overdue, and counts and totals of open, overdue and not-yet-due titles, plus a return code
 * and message. The long constructor sets everything except the return code and message, which only
 * the properties can set. The empty constructor leaves all of it at default values.
 */
using System;

namespace WebApi.Models
{
    public class FinanceiroModel
    {
        private int codigoAluno;
        private string informacoes;
        private string informacoesAVencer;
        private string informacoes12Meses;
        private string documento;
        private bool creditoAprovado;
        /// <summary>
        /// Int32, Decimal and Int16 are the framework names for int, decimal and short, so the
        /// fields and the properties below have identical types.
        /// </summary>
        private Int32 totalDiasAtraso;
        private Decimal valorTitulosAberto;
        private Int32 quantidadeTitulosAberto;
        private Decimal valorSaldo;
        private Decimal valorCreditoCliente;
        private Int32 totalTituloVencido;
        private Decimal valorTotalTituloVencido;
        private Decimal valorTotalTituloAVencer;
        private Int32 quantidadeTotalTituloAVencer;
        /// <summary>
        /// This is a short, so any return code must fit between -32768 and 32767.
        /// </summary>
        private Int16 codigoRetorno;
        private string mensagemRetorno;


        /// <summary>
        /// The aluno parameter fills codigoAluno. Here totalTituloVencido comes before
        /// valorTotalTituloVencido, while the properties list them the other way round, so
        /// positional callers must follow this parameter order.
        /// </summary>
        public FinanceiroModel(int aluno, string informacoes, string informacoesAVencer, string informacoes12Meses, string documento, Boolean creditoAprovado, Int32 totalDiasAtraso, Decimal valorTitulosAberto, Int32 quantidadeTitulosAberto, Decimal valorSaldo, Decimal valorCreditoCliente, Int32 totalTituloVencido, Decimal valorTotalTituloVencido, Decimal valorTotalTituloAVencer, Int32 quantidadeTotalTituloAVencer)
        {
            this.codigoAluno = aluno;
            this.informacoes = informacoes;
            this.informacoesAVencer = informacoesAVencer;
            this.informacoes12Meses = informacoes12Meses;
            this.documento = documento;
            this.creditoAprovado = creditoAprovado;
            this.totalDiasAtraso = totalDiasAtraso;
            this.valorTitulosAberto = valorTitulosAberto;
            this.quantidadeTitulosAberto = quantidadeTitulosAberto;
            this.valorSaldo = valorSaldo;
            this.valorCreditoCliente = valorCreditoCliente;
            this.totalTituloVencido = totalTituloVencido;
            this.valorTotalTituloVencido = valorTotalTituloVencido;
            this.valorTotalTituloAVencer = valorTotalTituloAVencer;
            this.quantidadeTotalTituloAVencer = quantidadeTotalTituloAVencer;

        }

        /// <summary>
        /// Numbers start at zero, CreditoAprovado at false and every string at null.
        /// </summary>
        public FinanceiroModel()
        {
        }

        public int CodigoAluno { get => codigoAluno; set => codigoAluno = value; }
        public string Informacoes { get => informacoes; set => informacoes = value; }
        public string InformacoesAVencer { get => informacoesAVencer; set => informacoesAVencer = value; }
        public string Informacoes12Meses { get => informacoes12Meses; set => informacoes12Meses = value; }
        public string Documento { get => documento; set => documento = value; }
        /// <summary>
        /// This is a plain flag; nothing here derives it from the overdue days or totals, so
        /// whoever builds the object must keep it consistent with them.
        /// </summary>
        public bool CreditoAprovado { get => creditoAprovado; set => creditoAprovado = value; }
        public int TotalDiasAtraso { get => totalDiasAtraso; set => totalDiasAtraso = value; }
        public decimal ValorTitulosAberto { get => valorTitulosAberto; set => valorTitulosAberto = value; }
        public int QuantidadeTitulosAberto { get => quantidadeTitulosAberto; set => quantidadeTitulosAberto = value; }
        public decimal ValorSaldo { get => valorSaldo; set => valorSaldo = value; }
        public decimal ValorCreditoCliente { get => valorCreditoCliente; set => valorCreditoCliente = value; }
        public decimal ValorTotalTituloVencido { get => valorTotalTituloVencido; set => valorTotalTituloVencido = value; }
        public int TotalTituloVencido { get => totalTituloVencido; set => totalTituloVencido = value; }
        public decimal ValorTotalTituloAVencer { get => valorTotalTituloAVencer; set => valorTotalTituloAVencer = value; }
        public int QuantidadeTotalTituloAVencer { get => quantidadeTotalTituloAVencer; set => quantidadeTotalTituloAVencer = value; }
        /// <summary>
        /// Neither constructor sets this or MensagemRetorno, so a status is reported only by
        /// assigning them after construction.
        /// </summary>
        public short CodigoRetorno { get => codigoRetorno; set => codigoRetorno = value; }
        public string MensagemRetorno { get => mensagemRetorno; set => mensagemRetorno = value; }
    }
}
