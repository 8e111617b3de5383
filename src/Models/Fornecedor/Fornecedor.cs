/*
 * Binds a record made of identity strings, optional contract data, linked ContaContabilModel,
 * CentroCustoModel, CondicaoFaturamentoModel and PaisModel objects, and a list of EnderecoModel,
 * and declares the validation rules applied to it. The rules come from data annotations plus the
 * project attributes RequiredIfNull and ListRequired; the properties themselves only pass values
 * to and from their fields. RazaoSocial, NomeFantasia, InscricaoEstadual and CdUsuario carry
 * Required, Cnpj and Cpf each name the other in RequiredIfNull, and Enderecos carries
 * ListRequired.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using WebApi.Helpers;
using WebApi.Helpers.CustomAttributes;
using WebApi.Models.Tipos;
using WebApi.Models.CentroCusto;
using WebApi.Models.ContaContabil;
using WebApi.Models.Endereco;

namespace WebApi.Models.Fornecedor
{
    public class Fornecedor
    {
        #region "Atributos"

        private int? cd_fornecedor = null;
        private string ds_razao_social = null;
        private string ds_nome_fantasia = null;
        private string nr_cnpj = null;
        private string nr_cpf = null;
        private string nr_inscricao_estadual = null;
        private bool? fg_aceita_pix = null;

        private int? cd_tipo_fornecedor = null;
        private ContaContabilModel conta_contabil = null;
        private CentroCustoModel centro_custo = null;
        private CondicaoFaturamentoModel condicao_faturamento = null;
        private DateTime? dt_inicio_contrato = null;
        private DateTime? dt_termino = null;
        /// <summary>
        /// ValorMensalContrato is a double? while the amounts in the other models here are
        /// decimal?, so sums on it follow binary floating-point rounding.
        /// </summary>
        private double? vlr_mensal_contrato = null;

        private int? ind_status_fornecedor = null;

        private PaisModel pais;

        private List<EnderecoModel> enderecos = null;
        
        private int? cd_usuario = null;

        #endregion

        #region "Propriedades"

        public int? CdFornecedor { get => cd_fornecedor; set => cd_fornecedor = value; }

        [Required(ErrorMessage = "O campo 'RazaoSocial' deve ser informado")]
        public string RazaoSocial { get => ds_razao_social; set => ds_razao_social = value; }

        [Required(ErrorMessage = "O campo 'NomeFantasia' deve ser informado")]
        public string NomeFantasia { get => ds_nome_fantasia; set => ds_nome_fantasia = value; }

        /// <summary>
        /// StringLength with equal minimum and maximum accepts exactly 14 characters, so any value
        /// of another length, such as one with separator characters added, fails; a null Cnpj
        /// passes StringLength, which skips null values, leaving RequiredIfNull to decide whether
        /// it may be absent.
        /// </summary>
        [RequiredIfNull("Cpf", true)]
        [StringLength(14, MinimumLength = 14, ErrorMessage = "O CNPJ deve conter 14 caracteres")]
        public string Cnpj { get => nr_cnpj; set => nr_cnpj = value; }

        /// <summary>
        /// Cpf follows the same shape with exactly 11 characters when present, and a null again
        /// passes StringLength, so whether one of the pair must be sent rests on RequiredIfNull.
        /// </summary>
        [RequiredIfNull("Cnpj", true)]
        [StringLength(11, MinimumLength = 11, ErrorMessage = "O CPF deve conter 11 caracteres")]
        public string Cpf { get => nr_cpf; set => nr_cpf = value; }

        [Required(ErrorMessage = "O campo 'InscricaoEstadual' deve ser informado")]
        public string InscricaoEstadual { get => nr_inscricao_estadual; set => nr_inscricao_estadual = value; }

        public int? CdTipoFornecedor { get => cd_tipo_fornecedor; set => cd_tipo_fornecedor = value; }
        public ContaContabilModel ContaContabil { get => conta_contabil; set => conta_contabil = value; }
        public CentroCustoModel CentroCusto { get => centro_custo; set => centro_custo = value; }
        public CondicaoFaturamentoModel CondicaoFaturamento { get => condicao_faturamento; set => condicao_faturamento = value; }
        public DateTime? InicioContrato { get => dt_inicio_contrato; set => dt_inicio_contrato = value; }
        public DateTime? TerminoContrato { get => dt_termino; set => dt_termino = value; }
        public double? ValorMensalContrato { get => vlr_mensal_contrato; set => vlr_mensal_contrato = value; }
        /// <summary>
        /// StatusFornecedor, CdTipoFornecedor, the contract dates and the linked objects carry no
        /// validation, so any of them may arrive null.
        /// </summary>
        public int? StatusFornecedor { get => ind_status_fornecedor; set => ind_status_fornecedor = value; }

        /// <summary>
        /// Required rejects a null CdUsuario but accepts any int, zero and negative numbers
        /// included.
        /// </summary>
        [Required(ErrorMessage = "O campo 'CdUsuario' deve ser informado (usuário que está realizando a operação)")]
        public int? CdUsuario { get => cd_usuario; set => cd_usuario = value; }

        public bool? AceitaPix { get => fg_aceita_pix; set => fg_aceita_pix = value; }

        /// <summary>
        /// Enderecos starts null, so code that reads it when no addresses were sent and validation
        /// has not run must handle a null list.
        /// </summary>
        [ListRequired(true)]
        public List<EnderecoModel> Enderecos { get => enderecos; set => enderecos = value; }
        public PaisModel Pais { get => pais; set => pais = value; }

        #endregion
    }
}
