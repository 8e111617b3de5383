/*
 * Models an accounts-payable entry as a header, ContaPagar, that owns a list of installments,
 * ParcelaContaPagar, each pointing back to it through CdContaPagar. The header nests full models
 * for supplier, ledger account, document type and cost centre rather than bare codes. Validation
 * rests on DataAnnotations: Required on nullable types means a value missing from the input stays
 * null and is reported with the given message, while ListRequired is applied to the installment
 * list. Nothing here checks that the installments sum to ValorTotal or that CdContaPagar on each
 * installment matches its header.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using WebApi.Helpers.CustomAttributes;
using WebApi.Models.Banco;
using WebApi.Models.CentroCusto;
using WebApi.Models.ContaContabil;
using WebApi.Models.Fornecedor;
using WebApi.Models.Tipos;

namespace WebApi.Models.ContasPagar
{
    public class ContaPagar
    {
        private int? cd_conta_pagar;
        private string nr_documento;
        /// <summary>
        /// Written qualified because the simple name Fornecedor, looked up from this namespace,
        /// finds the namespace WebApi.Models.Fornecedor before the type inside it.
        /// </summary>
        private Fornecedor.Fornecedor fornecedor;
        private ContaContabilModel conta_contabil;
        private TipoDocumentoModel tipo_documento;
        private CentroCustoModel centro_custo;
        private DateTime? dt_emissao;
        private DateTime? dt_despesa;
        /// <summary>
        /// No constructor creates this list, so it is null until assigned.
        /// </summary>
        private List<ParcelaContaPagar> parcelas;
        private decimal? vlr_total;
        private string ds_observacao;
        private int? cd_usuario;

        public int? CdContaPagar { get => cd_conta_pagar; set => cd_conta_pagar = value; }
        /// <summary>
        /// Required on a string rejects null and, by default, empty or whitespace-only text too.
        /// </summary>
        [Required(ErrorMessage = "O campo 'NrDocumento' deve ser informado")]
        public string NrDocumento { get => nr_documento; set => nr_documento = value; }
        public Fornecedor.Fornecedor Fornecedor { get => fornecedor; set => fornecedor = value; }
        public ContaContabilModel ContaContabil { get => conta_contabil; set => conta_contabil = value; }
        public TipoDocumentoModel TipoDocumento { get => tipo_documento; set => tipo_documento = value; }
        public CentroCustoModel CentroCusto { get => centro_custo; set => centro_custo = value; }
        /// <summary>
        /// Declared DateTime? so an omitted date stays null and Required can catch it; a
        /// non-nullable DateTime would default to DateTime.MinValue and pass.
        /// </summary>
        [Required(ErrorMessage = "O campo 'DataEmissao' deve ser informado")]
        public DateTime? DataEmissao { get => dt_emissao; set => dt_emissao = value; }
        [Required(ErrorMessage = "O campo 'DataDespesa' deve ser informado")]
        public DateTime? DataDespesa { get => dt_despesa; set => dt_despesa = value; }
        /// <summary>
        /// Required only rejects null: a ValorTotal of 0 or a negative amount passes.
        /// </summary>
        [Required(ErrorMessage = "O campo 'ValorTotal' deve ser informado")]
        public decimal? ValorTotal { get => vlr_total; set => vlr_total = value; }
        [ListRequired(true)]
        public List<ParcelaContaPagar> Parcelas { get => parcelas; set => parcelas = value; }
        public string Observacao { get => ds_observacao; set => ds_observacao = value; }
        [Required(ErrorMessage = "O campo 'CdUsuario' deve ser informado (usuário que está realizando a operação)")]
        public int? CdUsuario { get => cd_usuario; set => cd_usuario = value; }
    }

    /// <summary>
    /// One installment of a ContaPagar; CdContaPagar holds the owning header's code and CdParcela
    /// the installment's own.
    /// </summary>
    public class ParcelaContaPagar
    {
        private int? cd_conta_pagar_parcela;
        private int? cd_conta_pagar;
        private TipoDocumentoModel tipo_documento;
        private string nr_numero;
        /// <summary>
        /// Carries no Required attribute, so an installment may leave the bank unset.
        /// </summary>
        private BancoModel banco;
        private decimal? vlr_parcela;
        private DateTime? dt_vencimento;

        public int? CdParcela { get => cd_conta_pagar_parcela; set => cd_conta_pagar_parcela = value; }
        public int? CdContaPagar { get => cd_conta_pagar; set => cd_conta_pagar = value; }
        /// <summary>
        /// Free text with no attribute, so null or empty installment numbers are accepted and
        /// duplicates are not detected.
        /// </summary>
        public string NumeroParcela { get => nr_numero; set => nr_numero = value; }
        [Required(ErrorMessage = "O campo 'TipoDocumento' deve ser informado")]
        public TipoDocumentoModel TipoDocumento { get => tipo_documento; set => tipo_documento = value; }

        public BancoModel Banco { get => banco; set => banco = value; }
        /// <summary>
        /// For example, ValorParcela = 0 passes because 0 is not null; only a missing value fails
        /// with this message.
        /// </summary>
        [Required(ErrorMessage = "O campo 'ValorParcela' deve ser informado")]
        public decimal? ValorParcela { get => vlr_parcela; set => vlr_parcela = value; }
        [Required(ErrorMessage = "O campo 'Vencimento' deve ser informado")]
        public DateTime? Vencimento { get => dt_vencimento; set => dt_vencimento = value; }
    }
}
