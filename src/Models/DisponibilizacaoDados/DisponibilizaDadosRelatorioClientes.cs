/*
 * Shapes the client report as a tree: each DisponibilizaDadosRelatorioClientes row holds flat
 * client fields plus lists of account executives and addresses, each address holds a list of
 * people, and each person a list of phones. The child classes keep codigo* fields for the client,
 * address, person or phone, but expose none of them as properties; only the descriptive values are
 * readable and writable from outside. No constructor creates any list, so every level starts null
 * rather than empty, and nothing links a child to its parent by code through public members.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace WebApi.Models.DisponibilizacaoDados
{
    /// <summary>
    /// One report row per client, with descriptive values already resolved to text rather than
    /// codes, except CodigoCliente.
    /// </summary>
    public class DisponibilizaDadosRelatorioClientes
    {
        private int? codigocliente;
        private string razaosocial;
        private string nomefantasia;
        /// <summary>
        /// A single string that holds the client's tax document, without saying here which kind of
        /// document it is.
        /// </summary>
        private string documentofiscal;
        private string inscricaoestadual;
        private string regiaocliente;
        private string tipocliente;
        private string grupocliente;
        private string condicaofaturamento;
        /// <summary>
        /// DateTime? so a client with no registration date can be reported as null.
        /// </summary>
        private DateTime? datacadastro;
        private string apuracaofiscal;
        private string formapagamento;
        private string bancopadrao;
        private string pais;
        /// <summary>
        /// Both lists stay null until assigned; a consumer must check for null before iterating.
        /// </summary>
        private List<ExecutivosContaRelatorio> executivos;
        private List<EnderecosRelatorio> enderecos;

        public int? CodigoCliente { get => codigocliente; set => codigocliente = value; }
        public string RazaoSocial { get => razaosocial; set => razaosocial = value; }
        public string NomeFantasia { get => nomefantasia; set => nomefantasia = value; }
        public string DocumentoFiscal { get => documentofiscal; set => documentofiscal = value; }
        public string InscricaoEstadual { get => inscricaoestadual; set => inscricaoestadual = value; }
        public string RegiaoCliente { get => regiaocliente; set => regiaocliente = value; }
        public string TipoCliente { get => tipocliente; set => tipocliente = value; }
        public string GrupoCliente { get => grupocliente; set => grupocliente = value; }
        public string CondicaoFaturamento { get => condicaofaturamento; set => condicaofaturamento = value; }
        public DateTime? DataCadastro { get => datacadastro; set => datacadastro = value; }
        public string ApuracaoFiscal { get => apuracaofiscal; set => apuracaofiscal = value; }
        public string FormaPagamento { get => formapagamento; set => formapagamento = value; }
        public string BancoPadrao { get => bancopadrao; set => bancopadrao = value; }
        public string Pais { get => pais; set => pais = value; }
        public List<ExecutivosContaRelatorio> Executivos { get => executivos; set => executivos = value; }
        public List<EnderecosRelatorio> Enderecos { get => enderecos; set => enderecos = value; }
    }

    /// <summary>
    /// Account executive entry; of its four fields only the name and e-mail have properties.
    /// </summary>
    public class ExecutivosContaRelatorio
    { 
        private string ds_nome_executivo;
        /// <summary>
        /// No property reads or writes these two codes, so only code inside this class can reach
        /// them.
        /// </summary>
        private int? codigoexecutivo;
        private int? codigocliente;
        private string emailexecutivo;
        public string NomeExecutivo { get => ds_nome_executivo; set => ds_nome_executivo = value; }
        public string EmailExecutivo { get => emailexecutivo; set => emailexecutivo = value; }
    }

    /// <summary>
    /// Address entry; the codes for client and address have no properties, and the Pessoas list
    /// starts null.
    /// </summary>
    public class EnderecosRelatorio
    {
        private int? codigocliente;
        private int? codigoendereco;
        private string tipoendereco;
        private string descricaoendereco;
        private string numeroendereco;
        private string complementoendereco;
        private string bairroendereco;
        private string cependereco;
        private string cidadeendereco;
        /// <summary>
        /// Kept as plain text; nothing here checks its length or content.
        /// </summary>
        private string ufendereco;
        /// <summary>
        /// People attached to this address; the nesting, not a code, ties each person to the
        /// address.
        /// </summary>
        private List<PessoasRelatorio> pessoas;
        public string TipoEndereco { get => tipoendereco; set => tipoendereco = value; }
        public string DescricaoEndereco { get => descricaoendereco; set => descricaoendereco = value; }
        public string NumeroEndereco { get => numeroendereco; set => numeroendereco = value; }
        public string ComplementoEndereco { get => complementoendereco; set => complementoendereco = value; }
        public string BairroEndereco { get => bairroendereco; set => bairroendereco = value; }
        public string CepEndereco { get => cependereco; set => cependereco = value; }
        public string CidadeEndereco { get => cidadeendereco; set => cidadeendereco = value; }
        public string UfEndereco { get => ufendereco; set => ufendereco = value; }
        public List<PessoasRelatorio> Pessoas { get => pessoas; set => pessoas = value; }
    }

    /// <summary>
    /// Contact person under an address, with name, e-mail and role exposed and the three codes
    /// private.
    /// </summary>
    public class PessoasRelatorio
    {
        private int? codigocliente;
        private int? codigoendereco;
        private int? codigopessoa;
        private string nomepessoa;
        private string emailpessoa;
        private string cargopessoa;
        /// <summary>
        /// Null until assigned, like the other report lists.
        /// </summary>
        private List<TelefonesRelatorio> telefones;
        public string NomePessoa { get => nomepessoa; set => nomepessoa = value; }
        public string EmailPessoa { get => emailpessoa; set => emailpessoa = value; }
        public string CargoPessoa { get => cargopessoa; set => cargopessoa = value; }
        public List<TelefonesRelatorio> Telefones { get => telefones; set => telefones = value; }
    }

    /// <summary>
    /// Phone entry; the four codes stay private and the country code, area code and number are kept
    /// as separate strings.
    /// </summary>
    public class TelefonesRelatorio
    {
        private int? codigocliente;
        private int? codigoendereco;
        private int? codigopessoa;
        private int? codigotelefone;
        private string tipotelefone;
        /// <summary>
        /// Held as strings, so leading zeros survive and no numeric range is enforced.
        /// </summary>
        private string ddi_telefone;
        private string ddd_telefone;
        private string numerotelefone;
        public string TipoTelefone { get => tipotelefone; set => tipotelefone = value; }
        public string DdiTelefone { get => ddi_telefone; set => ddi_telefone = value; }
        public string DddTelefone { get => ddd_telefone; set => ddd_telefone = value; }
        public string NumeroTelefone { get => numerotelefone; set => numerotelefone = value; }
    }
}
