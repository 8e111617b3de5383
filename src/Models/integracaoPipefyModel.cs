/*
 * Holds a document's integration fields as strings: number, dates, amount, ledger account, cost
 * centre, barcode, tax data, notes, discount, reference and attachment. The only constructor
 * requires all seventeen values, so there is no parameterless one. Only NumeroDocumento is
 * exposed; the other sixteen fields are set by the constructor alone and cannot be read from
 * outside.
 */
namespace WebApi.Models
{
    public class integracaoPipefyModel
    {
        #region Variáveis Privadas
        private string numeroDocumento;
        private string competencia;
        private string vencimento;
        /// <summary>
        /// The amount and discount are strings, so no numeric parsing or decimal format is applied
        /// here.
        /// </summary>
        private string valor;
        private string contaContabil;
        private string funcao;
        private string natureza;
        private string tipoDocumento;
        private string centroCusto;
        private string codigoBarras;
        private string codigoReceita;
        private string competenciaDarf;
        private string numeroReferencia;
        private string observacoes;
        private string desconto;
        private string docpipefy;
        private string anexo;



        /// <summary>
        /// desconto and docpipefy are lower-case parameters, so the this. prefix is what separates
        /// each field from the parameter of the same name.
        /// </summary>
        public integracaoPipefyModel(string NumeroDocumento, string Competencia, string Vencimento, string Valor,
                       string ContaContabil, string Funcao, string Natureza, string TipoDocumento,
                       string CentroCusto, string CodigoBarras, string CodigoReceita, string CompetenciaDarf,
                       string NumeroReferencia, string Observacoes, string desconto, string docpipefy, string Anexo)
        {
            this.numeroDocumento = NumeroDocumento;
            this.competencia = Competencia;
            this.vencimento = Vencimento;
            this.valor = Valor;
            this.contaContabil = ContaContabil;
            this.funcao = Funcao;
            this.natureza = Natureza;
            this.tipoDocumento = TipoDocumento;
            this.centroCusto = CentroCusto;
            this.codigoBarras = CodigoBarras;
            this.codigoReceita = CodigoReceita;
            this.competenciaDarf = CompetenciaDarf;
            this.numeroReferencia = NumeroReferencia;
            this.observacoes = Observacoes;
            this.desconto = desconto;
            this.docpipefy = docpipefy;
            this.anexo = Anexo;
        }

        #endregion

        #region Publicos 

        public string NumeroDocumento
        {
            get { return numeroDocumento; }
            set { numeroDocumento = value; }
        }

        #endregion
    }
}
