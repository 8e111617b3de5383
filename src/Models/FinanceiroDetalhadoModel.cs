/*
 * Carries one financial entry: provider and taker identifiers, cost centre, amounts, dates,
 * status, bank and ledger-account details, attachments and a request result. The long constructor
 * copies each of its 28 arguments into the matching field and creates an empty attachment list;
 * the parameterless one leaves every field at its default. Dates are kept as strings in whatever
 * format the caller passed. The decimal amounts are stored independently, with no computed
 * relation among them.
 */
using System.Collections.Generic;
using System.Web;

namespace WebApi.Models
{
    public class FinanceiroDetalhadoModel
    {
        /// <summary>
        /// Backing fields, one per public property; the public names match the constructor
        /// parameter names, while the fields carry a v_ prefix.
        /// </summary>
        private string v_identificador_prestador;
        private string v_razao_social_prestador;
        private string v_identificador_tomador;
        private string v_razao_social_tomador;
        private string v_cd_centro_custo;
        private string v_ds_centro_custo;
        private string v_tipo_movimentacao;
        /// <summary>
        /// Due date kept as text; nothing parses it here, so an invalid date string is accepted.
        /// </summary>
        private string v_data_vencimento;
        /// <summary>
        /// These amounts are independent. With previsto 100, desconto 10 and multa_juros 5,
        /// valor_efetivado holds whatever the caller set, not a computed 95.
        /// </summary>
        private decimal v_valor_previsto;
        private decimal v_desconto;
        private decimal v_multa_juros;
        private decimal v_valor_efetivado;
        private string v_data_efetivacao;
        private string v_status_lancamento;
        private string v_codigo_tipo_documento;
        private string v_codigo_pipefy;
        private string v_documento_cliente;
        private string v_observacoes;
        private string v_codigo_banco;
        private string v_agencia;
        private string v_conta_corrente;
        private string v_codigo_interno_conta_contabil;
        private string v_codigo_conta_contabil;
        private string v_conta_contabil;
        /// <summary>
        /// An int here, where the other return envelopes in this namespace use short, so codes
        /// above 32767 fit in this model only.
        /// </summary>
        private int v_codigoRetorno;
        private string v_MensagemRetorno;
        /// <summary>
        /// Two long identifiers, one for the entry and one marked unique; the class does not check
        /// that they differ or are positive.
        /// </summary>
        private long v_cd_identificador;
        private long v_cd_identificador_unico;

        /// <summary>
        /// Created empty by the full constructor but null after the parameterless one, so code
        /// adding attachments to a default-constructed instance must assign Anexos first.
        /// </summary>
        private List<AnexoModel> v_lista_anexo;

        /// <summary>
        /// Takes every value except the attachment list. The arguments are positional and many are
        /// strings, so swapping two adjacent string arguments still compiles and stores the values
        /// in the wrong properties.
        /// </summary>
        public FinanceiroDetalhadoModel(long codigo_identificador_lancamento_unico
                                       , long codigo_identificador_lancamento
                                       , string identificador_prestador
                                       , string razao_social_prestador
                                       , string identificador_tomador
                                       , string razao_social_tomador
                                       , string cd_centro_custo
                                       , string ds_centro_custo
                                       , string tipo_movimentacao
                                       , string data_vencimento
                                       , decimal valor_previsto
                                       , decimal desconto
                                       , decimal multa_juros
                                       , decimal valor_efetivado
                                       , string data_efetivacao
                                       , string status_lancamento
                                       , string codigo_tipo_documento
                                       , string codigo_pipefy
                                       , string documento_cliente
                                       , string observacoes
                                       , string codigo_banco
                                       , string agencia
                                       , string conta_corrente
                                       , string codigo_interno_conta_contabil
                                       , string codigo_conta_contabil
                                       , string conta_contabil
                                       , int codigo_retorno
                                       , string mensagem_retorno
                                       )
        {
            // Each assignment is a plain copy, with no trimming, null check or format check.
            v_cd_identificador_unico = codigo_identificador_lancamento_unico;
            v_cd_identificador = codigo_identificador_lancamento;
            v_identificador_prestador = identificador_prestador;
            v_razao_social_prestador = razao_social_prestador;
            v_identificador_tomador = identificador_tomador;
            v_razao_social_tomador = razao_social_tomador;
            v_cd_centro_custo = cd_centro_custo;
            v_ds_centro_custo = ds_centro_custo;
            v_tipo_movimentacao = tipo_movimentacao;
            v_data_vencimento = data_vencimento;
            v_valor_previsto = valor_previsto;
            v_desconto = desconto;
            v_multa_juros = multa_juros;
            v_valor_efetivado = valor_efetivado;
            v_data_efetivacao = data_efetivacao;
            v_status_lancamento = status_lancamento;
            v_codigo_tipo_documento = codigo_tipo_documento;
            v_codigo_pipefy = codigo_pipefy;
            v_documento_cliente = documento_cliente;
            v_observacoes = observacoes;
            v_codigo_banco = codigo_banco;
            v_agencia = agencia;
            v_conta_corrente = conta_corrente;
            v_codigo_interno_conta_contabil = codigo_interno_conta_contabil;
            v_codigo_conta_contabil = codigo_conta_contabil;
            v_conta_contabil = conta_contabil;
            v_codigoRetorno = codigo_retorno;
            v_MensagemRetorno = mensagem_retorno;
            // A new empty list per instance, so entries built with this constructor never share an
            // attachment list.
            v_lista_anexo = new List<AnexoModel>();
        }
        /// <summary>
        /// Usable by serializers or by callers that set properties one at a time; strings and
        /// Anexos start null and numbers start at 0.
        /// </summary>
        public FinanceiroDetalhadoModel()
        { }

        /// <summary>
        /// Código Identificador único do Lançamento
        /// </summary>
        public long Codigo_Identificador_lancamento_unico
        {
            get { return v_cd_identificador_unico; }
            set { v_cd_identificador_unico = value; }
        }

        /// <summary>
        /// Código Identificador do Lançamento
        /// </summary>
        public long Codigo_Identificador_lancamento
        {
            get { return v_cd_identificador; }
            set { v_cd_identificador = value; }
        }

        /// <summary>
        /// CPF/ CNPJ do fornecedor/Cliente
        /// </summary>
        public string identificador_prestador
        {
            // Shares its summary text with identificador_tomador but holds the provider side, in
            // its own field v_identificador_prestador.
            get { return v_identificador_prestador; }
            set { v_identificador_prestador = value; }
        }

        /// <summary>
        /// Razão social do fornecedor / Cliente
        /// </summary>
        public string razao_social_prestador
        {
            get { return v_razao_social_prestador; }
            set { v_razao_social_prestador = value; }
        }

        /// <summary>
        /// CPF/ CNPJ do fornecedor/Cliente
        /// </summary>
        public string identificador_tomador
        {
            // The taker side, in its own field; setting one identifier never changes the other.
            get { return v_identificador_tomador; }
            set { v_identificador_tomador = value; }
        }

        /// <summary>
        /// Razão social do fornecedor / Cliente
        /// </summary>
        public string razao_social_tomador
        {
            get { return v_razao_social_tomador; }
            set { v_razao_social_tomador = value; }
        }

        /// <summary>
        /// Código do centro de custo
        /// </summary>
        public string cd_centro_custo
        {
            get { return v_cd_centro_custo; }
            set { v_cd_centro_custo = value; }
        }

        /// <summary>
        /// Descrição do centro de custo
        /// </summary>
        public string ds_centro_custo
        {
            get { return v_ds_centro_custo; }
            set { v_ds_centro_custo = value; }
        }

        /// <summary>
        /// Tipo de movimentação do lançamento
        /// </summary>
        public string tipo_movimentacao
        {
            get { return v_tipo_movimentacao; }
            set { v_tipo_movimentacao = value; }
        }

        /// <summary>
        /// Data de vencimento do lançamento
        /// </summary>
        public string data_vencimento
        {
            get { return v_data_vencimento; }
            set { v_data_vencimento = value; }
        }

        /// <summary>
        /// Valor previsto do lançamento
        /// </summary>
        public decimal valor_previsto
        {
            // Stored as given, with no sign or range check, so a negative amount is accepted.
            get { return v_valor_previsto; }
            set { v_valor_previsto = value; }
        }

        /// <summary>
        /// Valor do desconto
        /// </summary>
        public decimal desconto
        {
            get { return v_desconto; }
            set { v_desconto = value; }
        }

        /// <summary>
        /// Valor da multa/juros
        /// </summary>
        public decimal multa_juros
        {
            get { return v_multa_juros; }
            set { v_multa_juros = value; }
        }

        /// <summary>
        /// Valor efetivado
        /// </summary>
        public decimal valor_efetivado
        {
            get { return v_valor_efetivado; }
            set { v_valor_efetivado = value; }
        }

        /// <summary>
        /// Data efetivação do lançamento
        /// </summary>
        public string data_efetivacao
        {
            // Independent of status_lancamento; nothing ties any status value to this date being
            // set.
            get { return v_data_efetivacao; }
            set { v_data_efetivacao = value; }
        }

        /// <summary>
        /// Status do lançamento
        /// </summary>
        public string status_lancamento
        {
            get { return v_status_lancamento; }
            set { v_status_lancamento = value; }
        }

        /// <summary>
        /// Código do tipo de documento
        /// </summary>
        public string codigo_tipo_documento
        {
            get { return v_codigo_tipo_documento; }
            set { v_codigo_tipo_documento = value; }
        }

        /// <summary>
        /// Código no Pipefy
        /// </summary>
        public string codigo_pipefy
        {
            // Stored as a string; an empty or null value is kept as is.
            get { return v_codigo_pipefy; }
            set { v_codigo_pipefy = value; }
        }

        /// <summary>
        /// Número do documento
        /// </summary>
        public string documento_cliente
        {
            // Kept as text, so leading zeros in the document number are preserved.
            get { return v_documento_cliente; }
            set { v_documento_cliente = value; }
        }

        /// <summary>
        /// Observações do lançamento
        /// </summary>
        public string observacoes
        {
            get { return v_observacoes; }
            set { v_observacoes = value; }
        }

        /// <summary>
        /// Código do banco
        /// </summary>
        public string codigo_banco
        {
            get { return v_codigo_banco; }
            set { v_codigo_banco = value; }
        }

        /// <summary>
        /// Agencia
        /// </summary>
        public string agencia
        {
            get { return v_agencia; }
            set { v_agencia = value; }
        }

        /// <summary>
        /// Conta corrente
        /// </summary>
        public string conta_corrente
        {
            get { return v_conta_corrente; }
            set { v_conta_corrente = value; }
        }

        /// <summary>
        /// Conta Contabil
        /// </summary>
        public string codigo_interno_conta_contabil
        {
            // Three properties share the summary "Conta Contabil": this one holds the internal
            // code, the next the account code, and the third reads v_conta_contabil, each in its
            // own field.
            get { return v_codigo_interno_conta_contabil; }
            set { v_codigo_interno_conta_contabil = value; }
        }

        /// <summary>
        /// Conta Contabil
        /// </summary>
        public string codigo_conta_contabil
        {
            get { return v_codigo_conta_contabil; }
            set { v_codigo_conta_contabil = value; }
        }

        /// <summary>
        /// Conta Contabil
        /// </summary>
        public string conta_contabil
        {
            get { return v_conta_contabil; }
            set { v_conta_contabil = value; }
        }

        /// <summary>
        /// Lista Anexos cadastrados no lançamento
        /// </summary>
        public List<AnexoModel> Anexos
        {
            // Returns the stored list itself, so adding to it changes this entry's attachments;
            // the setter replaces the list and accepts null.
            get { return v_lista_anexo; }
            set { v_lista_anexo = value; }
        }

        /// <summary>
        /// Código do retorno da requisição
        /// </summary>
        public int CodigoRetorno
        {
            // Filled from codigo_retorno by the full constructor; 0 by default.
            get { return v_codigoRetorno; }
            set { v_codigoRetorno = value; }
        }

        /// <summary>
        /// Mensagem de retorno da requisição
        /// </summary>
        public string MensagemRetorno
        {
            get { return v_MensagemRetorno; }
            set { v_MensagemRetorno = value; }
        }
    }
}
