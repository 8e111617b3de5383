/*
 * Binds an identifier, a name, an email and a decimal commission value through plain pass-through
 * properties, and only CdExecutivoConta carries a validation rule.
 */
using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.ExecutivoConta
{
    public class ExecutivoContaModel
    {
        #region "Attributes"

        private int? cd_executivo_conta = null;        
        private string ds_nome_executivo_conta = null;
        private string ds_email;
        private decimal? nr_perc_comissao;

        #endregion

        #region "Properties"

        /// <summary>
        /// Required on a nullable int rejects only a missing or null code during DataAnnotations
        /// validation, so zero or a negative number still passes.
        /// </summary>
        [Required(ErrorMessage = "O código do executivo de contas deve ser informado")]
        public int? CdExecutivoConta
        {
            get => cd_executivo_conta;
            set => cd_executivo_conta = value;
        }
        public string Nome
        {
            get => ds_nome_executivo_conta;
            set => ds_nome_executivo_conta = value;
        }
        public string Email
        {
            get => ds_email;
            set => ds_email = value;
        }
        public decimal? Comissao
        {
            get => nr_perc_comissao;
            set => nr_perc_comissao = value;
        }

        #endregion
    }
}
