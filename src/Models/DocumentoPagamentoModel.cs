/*
 * Represents one payment document in full: supplier identity, issue, expense, due and competence
 * dates, document type, account and cost-center codes, amount, barcode, revenue code and reference
 * number. Values enter either all at once through the twenty-argument constructor or one by one
 * through the properties. Each property reads and writes its own backing field with no checks or
 * conversions.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace WebApi.Models
{
    public class DocumentoPagamentoModel
    {
        private int v_IDPagamento;
        private long v_CPFCNPJFornecedor;
        private string v_NomeFornecedor;
        private DateTime v_DataEmissao;
        private DateTime v_DataDespesa;
        private eTipoDocumento v_tipoDocumento;
        private string v_NumeroDocumento;
        private string v_CaminhoArquivoDocumento;
        private string v_ContaContabil;
        private string v_CentroCusto;
        private string v_Funcao;
        private string v_Natureza;
        private string v_EmpresaFavorecida;
        private decimal v_ValorPagamento;
        private DateTime v_DataVencimento;
        private string v_Observacoes;
        private string v_CodigoBarras;
        private string v_CodigoReceita;
        private DateTime v_DataCompetenciaDarf;
        private string v_NumeroReferencia;

        /// <summary>
        /// Members take implicit values 0 through 8 in declaration order, so Boleto is 0 and
        /// OutroGateway is 8; inserting or reordering members changes which member a stored or
        /// serialized number maps to. PagamentoModel.TipoDocumento lists the same names but is a
        /// separate type, so moving a value between them needs an explicit cast, which keeps the
        /// number, not the name.
        /// </summary>
        public enum eTipoDocumento
        {
            Boleto,
            CartaoCredito,
            CartaoDebito,
            Dinheiro,
            Transferencia,
            Cheque,
            PagSeguro,
            PayPal,
            OutroGateway
        }
        /// <summary>
        /// Arguments are copied to fields strictly by position. Many neighbouring parameters are
        /// strings or DateTimes, so swapping two of them still compiles and silently stores values
        /// in the wrong fields.
        /// </summary>
        public DocumentoPagamentoModel(int idpagamento, long cpfcnpjfornecedor, string nomefornecedor, DateTime dataemissao, DateTime datadespesa, eTipoDocumento tipodocumento, string numerodocumento, string caminhoarquivodocumento, string contacontabil, string centrocusto, string funcao, string natureza, string empresafavorecida, decimal valorpagamento, DateTime datavencimento, string observacoes, string codigobarras, string codigoreceita, DateTime datacompetenciadarf, string numeroreferencia)
        {
            v_IDPagamento = idpagamento;
            // Stored as a long, so a CPF or CNPJ with leading zeros loses them; pad to the
            // expected width when formatting it for display or comparison.
            v_CPFCNPJFornecedor = cpfcnpjfornecedor;  
            v_NomeFornecedor = nomefornecedor;
            v_DataEmissao = dataemissao;
            v_DataDespesa = datadespesa;
            v_tipoDocumento = tipodocumento;
            v_NumeroDocumento = numerodocumento;
            v_CaminhoArquivoDocumento = caminhoarquivodocumento; 
            v_ContaContabil = contacontabil;
            v_CentroCusto = centrocusto;
            v_Funcao = funcao;
            v_Natureza = natureza;
            v_EmpresaFavorecida = empresafavorecida;
            v_ValorPagamento = valorpagamento;
            v_DataVencimento = datavencimento;
            v_Observacoes = observacoes;
            v_CodigoBarras = codigobarras;
            v_CodigoReceita = codigoreceita;
            v_DataCompetenciaDarf = datacompetenciadarf;
            v_NumeroReferencia = numeroreferencia;

        } 
        /// <summary>
        /// Leaves every DateTime at DateTime.MinValue, the amount at zero, the strings null and the
        /// document type at Boleto, its zero value.
        /// </summary>
        public DocumentoPagamentoModel()
        {
        }

        public int IDPagamento { get => v_IDPagamento; set => v_IDPagamento = value; }
        public long CPFCNPJFornecedor { get => v_CPFCNPJFornecedor; set => v_CPFCNPJFornecedor = value; }
        public string NomeFornecedor { get => v_NomeFornecedor; set => v_NomeFornecedor = value; }
        public DateTime DataEmissao { get => v_DataEmissao; set => v_DataEmissao = value; }
        public DateTime DataDespesa { get => v_DataDespesa; set => v_DataDespesa = value; }
        public eTipoDocumento tipoDocumento { get => v_tipoDocumento; set => v_tipoDocumento = value; }
        public string NumeroDocumento { get => v_NumeroDocumento; set => v_NumeroDocumento = value; }
        public string CaminhoArquivoDocumento { get => v_CaminhoArquivoDocumento; set => v_CaminhoArquivoDocumento = value; }
        public string ContaContabil { get => v_ContaContabil; set => v_ContaContabil = value; }
        public string CentroCusto { get => v_CentroCusto; set => v_CentroCusto = value; }
        public string Funcao { get => v_Funcao; set => v_Funcao = value; }
        public string Natureza { get => v_Natureza; set => v_Natureza = value; }
        public string EmpresaFavorecida { get => v_EmpresaFavorecida; set => v_EmpresaFavorecida = value; }
        /// <summary>
        /// Decimal keeps the amount exact in base ten, so cents do not drift as they would with
        /// double.
        /// </summary>
        public decimal ValorPagamento { get => v_ValorPagamento; set => v_ValorPagamento = value; }
        public DateTime DataVencimento { get => v_DataVencimento; set => v_DataVencimento = value; }
        public string Observacoes { get => v_Observacoes; set => v_Observacoes = value; }
        public string CodigoBarras { get => v_CodigoBarras; set => v_CodigoBarras = value; }
        public string CodigoReceita { get => v_CodigoReceita; set => v_CodigoReceita = value; }
        public DateTime DataCompetenciaDarf { get => v_DataCompetenciaDarf; set => v_DataCompetenciaDarf = value; }
        public string NumeroReferencia { get => v_NumeroReferencia; set => v_NumeroReferencia = value; }
    }
}
