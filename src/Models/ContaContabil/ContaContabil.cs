/*
 * Describes one ledger account and the kinds an account can have, as two flat get/set models.
 * ContaContabilModel refers to its kind through CdTipoContaContabil, the same nullable int that
 * TipoContaContabilModel exposes. It also carries its parent account's code, number, description
 * and full label as copied values, not as a nested ContaContabilModel.
 */
using System.Web;
using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.ContaContabil
{
    public class ContaContabilModel
    {
        /// <summary>
        /// Codes are int? so an account not yet given a code, or one with no parent, can hold null
        /// instead of 0.
        /// </summary>
        private int? cd_conta_contabil;
        private string nr_conta_contabil;
        private string ds_conta_contabil;
        private int? cd_tipo_conta_contabil;
        /// <summary>
        /// Kept as its own string next to the number and description; nothing in this class builds
        /// it from them, so the three can disagree if set separately.
        /// </summary>
        private string conta_contabil_completo;
        private int? nr_conta_reduzida;
        /// <summary>
        /// The four *_pai fields mirror the account's own code, number, description and full label
        /// for the parent, one level up only; a deeper ancestor is not reachable from this model.
        /// </summary>
        private int? cd_conta_contabil_pai;
        private string nr_conta_contabil_pai;
        private string ds_conta_contabil_pai;
        private string conta_contabil_completo_pai;

        public int? CdContaContabil { get => cd_conta_contabil; set => cd_conta_contabil = value; }
        public string NrContaContabil { get => nr_conta_contabil; set => nr_conta_contabil = value; }
        public string ContaContabil { get => ds_conta_contabil; set => ds_conta_contabil = value; }
        public int? CdTipoContaContabil { get => cd_tipo_conta_contabil; set => cd_tipo_conta_contabil = value; }
        public string ContaContabilCompleta { get => conta_contabil_completo; set => conta_contabil_completo = value; }
        public int? NrContaContabilReduzida { get => nr_conta_reduzida; set => nr_conta_reduzida = value; }
        public int? CdContaContabilPai { get => cd_conta_contabil_pai; set => cd_conta_contabil_pai = value; }
        public string NrContaContabilPai { get => nr_conta_contabil_pai; set => nr_conta_contabil_pai = value; }
        public string ContaContabilPai { get => ds_conta_contabil_pai; set => ds_conta_contabil_pai = value; }
        public string ContaContabilCompletaPai { get => conta_contabil_completo_pai; set => conta_contabil_completo_pai = value; }
    }

    /// <summary>
    /// Lookup pair of code and description; its CdTipoContaContabil matches the property of the
    /// same name on ContaContabilModel.
    /// </summary>
    public class TipoContaContabilModel
    {
        private int? cd_tipo_conta_contabil;
        private string ds_tipo_conta_contabil;

        public int? CdTipoContaContabil { get => cd_tipo_conta_contabil; set => cd_tipo_conta_contabil = value; }
        public string TipoContaContabil { get => ds_tipo_conta_contabil; set => ds_tipo_conta_contabil = value; }
    }
}
