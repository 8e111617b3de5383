/*
 * Holds one flat record of billing report data as a set of private fields, each exposed through a
 * public property whose getter returns the field and whose setter stores the given value
 * unchanged. There is no validation, conversion, trimming or computed value anywhere in the type.
 * One instance carries the header values of a fiscal document (issuer, customer, carrier, dates,
 * numbers) next to the values of a single product line and its tax amounts. Callers create it with
 * the implicit parameterless constructor and fill it property by property, and any property left
 * unset keeps the default of its type.
 */
namespace WebApi.Models.DisponibilizacaoDados {
    using System;

    /// <summary>
    /// With no explicit constructor, `new` leaves every string and nullable field null and the one
    /// non-nullable DateTime at DateTime.MinValue. No member reads any other member, so the order
    /// in which properties are set does not matter and setting one never changes another. Because
    /// the product fields appear only once, a document with several items needs one instance per
    /// item, each repeating the header values. Fields are plain and unsynchronized, so concurrent
    /// writers on one instance get no locking from this type.
    /// </summary>
    public class DisponibilizaDadosRelatorioFaturamento {
        /// <summary>
        /// Both company values are free strings; null, empty and whitespace are all stored as
        /// given, so any check for a missing company has to happen in the code that fills or reads
        /// the object.
        /// </summary>
        private string empresa;
        private string empresacoligada;
        /// <summary>
        /// This is the only date field declared without Nullable, so an unset instance reports
        /// DateTime.MinValue here instead of null; code that needs to detect "never filled" must
        /// compare against that value rather than test for null.
        /// </summary>
        private System.DateTime datainclusaoregistro;
        /// <summary>
        /// Status and movement type are kept as strings rather than an enum, so any text is
        /// accepted and comparisons depend on the exact casing and spelling the source supplied.
        /// </summary>
        private string situacaonfe;
        private string tipomovimentacaonfe;
        /// <summary>
        /// The customer block keeps documents, postal code and phone as strings, which preserves
        /// leading zeros and separator characters that a numeric type would drop; for example a
        /// code starting with 0 keeps that digit.
        /// </summary>
        private string razaosocial;
        private string documentofiscal;
        private string inscricaoestadual;
        private string enderecocliente;
        private string bairrocliente;
        private string cepcliente;
        private string municipiocliente;
        private string telefonecliente;
        private string ufcliente;
        /// <summary>
        /// Both dates are nullable, so null means "not supplied" and is distinct from any real
        /// date; the DateTime Kind is stored as given and never converted between local and UTC.
        /// </summary>
        private System.Nullable<System.DateTime> dataemissao;
        private System.Nullable<System.DateTime> datadesaidaentrada;
        /// <summary>
        /// The carrier block mirrors the customer block: every value, including the plate, tax id
        /// and postal code, is a string stored without format checks.
        /// </summary>
        private string responsavelfrete;
        private string placatransporte;
        private string ufplacatransporte;
        private string razaosocialtransportador;
        private string cnpjtransportador;
        private string inscricaoestadualtransportador;
        private string enderecotransportador;
        private string bairrotransportador;
        private string ceptransportador;
        private string municipiotransportador;
        private string uftransportador;
        private string observacaonfe;
        /// <summary>
        /// The document number is the only document identifier held as an int, while series and
        /// model below are strings; a value above int.MaxValue cannot be held here and would have
        /// to fail in the code that converts it.
        /// </summary>
        private Nullable<int> numeronfe;
        /// <summary>
        /// Volume count and volume numbering are strings while the weights beside them are
        /// decimals, so summing volumes needs parsing and nothing here guarantees the text contains
        /// only digits.
        /// </summary>
        private string quantidadevolumes;
        private string especievolumes;
        private string marca;
        private string numerovolumes;
        /// <summary>
        /// Weights are nullable decimals, so null (weight not reported) stays distinguishable from
        /// 0; decimal keeps fractional values such as 12.345 exact, without binary rounding.
        /// </summary>
        private Nullable<decimal> pesobruto;
        private Nullable<decimal> pesoliquido;
        /// <summary>
        /// Both a CNPJ and a CPF field exist for the issuer; nothing in the class requires that
        /// exactly one is filled, so both, one or neither may be set.
        /// </summary>
        private string cnpjemitente;
        private string cpfemitente;
        private string razaosocialemitente;
        private string nomefantasiaemitente;
        private string enderecoemitente;
        private string numeroenderecoemitente;
        private string complementoenderecoemitente;
        private string bairroemitente;
        private string cidadeemitente;
        private string ufemitente;
        private string cepemitente;
        private string telefoneemitente;
        private string inscricaoestadualemitente;
        private string inscricaoestadulsubstituicaotributariaemitente;
        private string inscricaomunicipalemitente;
        private string inscricaomunicipalemitentesubstituicaotributaria;
        private string cnaeemitente;
        /// <summary>
        /// The access key is held as text, so its full length and any leading zeros survive; no
        /// length or check-digit test is made.
        /// </summary>
        private string chavenfe;
        private string numerodocumentoimportacao;
        /// <summary>
        /// This date-time is independent of datadesaidaentrada above; both can be set to different
        /// values and nothing keeps them in step.
        /// </summary>
        private Nullable<System.DateTime> datahoraentradasaida;
        private string codigoufexportacao;
        private string localembarqueexportacao;
        private string serienfe;
        private string modelonfe;
        private string numerorpsnfservico;
        private string tipovendapresencial;
        private string chavedanfereferenciada;
        private string tiponfe;
        private string cpfconsumidorfinal;
        private string nfecomplementar;
        private string nfepresente;
        /// <summary>
        /// Item-level values start here; everything from product code onward describes the single
        /// product line this instance represents.
        /// </summary>
        private string codigoproduto;
        private string descricaoproduto;
        private string ncm;
        private string excecaofiscal;
        private string unidademedida;
        private string codigodebarras;
        private string codigofci;
        /// <summary>
        /// Quantity, unit price, discount and total are stored independently: with Quantidade 3 and
        /// ValorUnitario 10.00, ValorTotal still holds whatever was assigned, since the class never
        /// computes 30.00 or applies the discount.
        /// </summary>
        private Nullable<decimal> quantidade;
        private Nullable<decimal> valorunitario;
        private Nullable<decimal> valordesconto;
        private Nullable<decimal> valortotal;
        private Nullable<decimal> valorfrete;
        private Nullable<decimal> valorseguro;
        private Nullable<decimal> valordespesasacessorias;
        /// <summary>
        /// CFOP, origin, tax situation and calculation-mode codes are strings, so codes with
        /// leading zeros keep them and any text is accepted.
        /// </summary>
        private string cfop;
        private string origemmercadoria;
        private string codigosituacaotributariaicms;
        private string modalidadebasedecalculoicms;
        /// <summary>
        /// Base, rate, reduction and tax value are separate fields; with a base of 100 and a rate
        /// of 18, ValorICMS is not derived as 18 here. The class also does not fix whether a rate
        /// is stored as 18 or 0.18, so readers must follow the source's convention.
        /// </summary>
        private Nullable<decimal> valorbasedecalculoicms;
        private Nullable<decimal> percentualaliquotaicms;
        private Nullable<decimal> percentualreducaobasecalculoicms;
        private Nullable<decimal> valoricms;
        private Nullable<decimal> percentualdiferimento;
        private Nullable<decimal> percentualaliquotaicmsinterestadual;
        /// <summary>
        /// The ST base, IVA and ST rate follow the same rule as the plain ICMS group: each is
        /// stored as supplied and none is calculated from the others.
        /// </summary>
        private Nullable<decimal> valorbasedecalculoicmsst;
        private Nullable<decimal> iva;
        private Nullable<decimal> percentualaliquotaicmsst;
        /// <summary>
        /// The shared-destination base, rate and both split values are independent nullable
        /// decimals; nothing checks that the destination and sender parts add up to any total.
        /// </summary>
        private Nullable<decimal> basecalculoicmspartilhadodestino;
        private Nullable<decimal> percentualaliquotaicmspartilhadodestino;
        private Nullable<decimal> valoricmspartilhadodestino;
        private Nullable<decimal> valoricmspartilharemetente;
        /// <summary>
        /// The poverty-fund values come in two sets, one for the plain base and one for the ST
        /// base, each with its own base and value; only one rate field exists, and none of them is
        /// computed.
        /// </summary>
        private Nullable<decimal> valorbasecalculofundopobrezaicms;
        private Nullable<decimal> percentualaliquotafundopobreza;
        private Nullable<decimal> valorfundopobreza;
        private Nullable<decimal> valorbasecalculofundopobrezaicmsst;
        private Nullable<decimal> valorfundopobrezaicmsst;
        private string modalidadebasedecalculoicmsst;
        /// <summary>
        /// IPI situation code is text; base, rate and value are nullable decimals stored without
        /// cross-checks.
        /// </summary>
        private string codigosituacaotributariaipi;
        private Nullable<decimal> valorbasecalculoipi;
        private Nullable<decimal> aliquotaipi;
        private Nullable<decimal> valoripi;
        /// <summary>
        /// This ICMS ST value field sits among the IPI fields but belongs with the ST group; its
        /// property appears with the IPI properties too, and field order has no effect on
        /// behaviour.
        /// </summary>
        private Nullable<decimal> valoricmsst;
        /// <summary>
        /// PIS and COFINS each have a text situation code plus base, rate and value; as elsewhere,
        /// the value is not derived from base and rate.
        /// </summary>
        private string codigosituacaotributariapis;
        private Nullable<decimal> valorbasecalculopis;
        private Nullable<decimal> percentualaliquotapis;
        private Nullable<decimal> valorpis;
        private string codigosituacaotributariacofins;
        private Nullable<decimal> valorbasecalculocofins;
        private Nullable<decimal> percentualaliquotacofins;
        private Nullable<decimal> valorcofins;
        /// <summary>
        /// Import tax base, rate and value plus IOF and customs expenses are all nullable, so a
        /// domestic item can leave them null rather than zero.
        /// </summary>
        private Nullable<decimal> valorbasecalculoimpostoimportacao;
        private Nullable<decimal> percentualaliqotaimpostoimportacao;
        private Nullable<decimal> valorimpostoimportacao;
        private Nullable<decimal> valoriofimportacao;
        private Nullable<decimal> valordespesaaduaneiraimpostacao;
        /// <summary>
        /// The credit percentage and credit value are kept side by side and never reconciled with
        /// each other.
        /// </summary>
        private Nullable<decimal> percentualcreditoicmssimplesnacional;
        private Nullable<decimal> valorcreditoicmssimplesnacional;
        /// <summary>
        /// The service-tax block stores each retention (IRRF, INSS, social security, COFINS, CSLL,
        /// PIS) and its bases as separate nullable decimals; no field totals the retentions.
        /// </summary>
        private Nullable<decimal> percentualaliquotaimpostosobreservico;
        private Nullable<decimal> valorimpostosobreservico;
        private Nullable<decimal> valorirffimpostosobreservico;
        private Nullable<decimal> valorinssimpostosobreservico;
        private Nullable<decimal> valornaotributadoicmssobreservico;
        private Nullable<decimal> valorretencaoprevidenciariaimpostosobreservico;
        private Nullable<decimal> valorbaseirrfimpostosobreservico;
        private Nullable<decimal> valorbasedecalculoretencaoprevidenciariaimpostosobreservico;
        private Nullable<decimal> valorretencaocofinsimpostosobreservico;
        private Nullable<decimal> valorretencaocsllimpostosobreservico;
        private Nullable<decimal> valorretencaopisimpostosobreservico;
        /// <summary>
        /// The transparency total and percentage are both stored; neither is computed from the
        /// other or from ValorTotal.
        /// </summary>
        private Nullable<decimal> valortotalimpostosleidatransparencia;
        private Nullable<decimal> percentualimpostosleidatransparencia;
        /// <summary>
        /// The relief reason code is text, and the relief rate, value and base are nullable
        /// decimals set independently.
        /// </summary>
        private string codigomotivodesoneracaoicms;
        private Nullable<decimal> percentualaliquotaicmsdesoneracaosuframa;
        private Nullable<decimal> valoricmssuframa;
        private Nullable<decimal> valorbasedecalculoicmssuframa;
        /// <summary>
        /// Previously withheld ST base, value and the ST reduction rate are stored as supplied,
        /// with null meaning "not reported".
        /// </summary>
        private Nullable<decimal> valorbasecalculicmsstretidoanteriormente;
        private Nullable<decimal> valoricmsstretidoanteriormente;
        private Nullable<decimal> percentualreducaobasecalculoicmsst;
        /// <summary>
        /// Free text for the item; no length limit is applied here.
        /// </summary>
        private string informacoesadicionaisdoitem;
        /// <summary>
        /// Receipt date and receipt CFOP are optional; the date is nullable and independent of the
        /// emission and exit dates above.
        /// </summary>
        private Nullable<System.DateTime> datarecebimento;
        private string cfoprecebimento;
        /// <summary>
        /// This trade name is separate from nomefantasiaemitente, so the record can hold two
        /// different trade names at once.
        /// </summary>
        private string nomefantasia;
        private string nomeexecutivocontas;
        /// <summary>
        /// Dollar amount and unit cost are nullable decimals, so missing values stay null instead
        /// of becoming 0.
        /// </summary>
        private Nullable<decimal> dolarfaturamento;
        private Nullable<decimal> custounitario;
        /// <summary>
        /// Customer type, payment form, billing condition and site order are all strings with no
        /// fixed set of values.
        /// </summary>
        private string tipocliente;
        private string formapagamento;
        private string condicaofaturamento;
        private string pedidovendasite;
        /// <summary>
        /// The sales order code and customer code are nullable ints, while the site order above is
        /// a string; the two order identifiers are not linked by any code here.
        /// </summary>
        private Nullable<int> codigopedidovenda;
        private Nullable<System.DateTime> datapedido;
        private Nullable<int> codigocliente;
        /// <summary>
        /// Every property from here on is an expression-bodied pass-through to the field named in
        /// it. Fields are private, so they can be renamed freely, but renaming a property changes
        /// the public member seen by all outside code.
        /// </summary>
        public string Empresa { get => empresa; set => empresa = value; }
        public string EmpresaColigada { get => empresacoligada; set => empresacoligada = value; }
        /// <summary>
        /// Reading this before it is set returns DateTime.MinValue, not null, because the backing
        /// field is a plain DateTime.
        /// </summary>
        public System.DateTime DataInclusaoRegistro { get => datainclusaoregistro; set => datainclusaoregistro = value; }
        public string SituacaoNFe { get => situacaonfe; set => situacaonfe = value; }
        public string TipoMovimentacaoNFe { get => tipomovimentacaonfe; set => tipomovimentacaonfe = value; }
        public string RazaoSocial { get => razaosocial; set => razaosocial = value; }
        public string DocumentoFiscal { get => documentofiscal; set => documentofiscal = value; }
        public string InscricaoEstadual { get => inscricaoestadual; set => inscricaoestadual = value; }
        public string EnderecoCliente { get => enderecocliente; set => enderecocliente = value; }
        public string BairroCliente { get => bairrocliente; set => bairrocliente = value; }
        public string CEPCliente { get => cepcliente; set => cepcliente = value; }
        public string MunicipioCliente { get => municipiocliente; set => municipiocliente = value; }
        public string TelefoneCliente { get => telefonecliente; set => telefonecliente = value; }
        public string UFCliente { get => ufcliente; set => ufcliente = value; }
        public Nullable<System.DateTime> DataEmissao { get => dataemissao; set => dataemissao = value; }
        /// <summary>
        /// The property name and its backing field datadesaidaentrada differ, so a search by
        /// property name will not find the field.
        /// </summary>
        public Nullable<System.DateTime> DataSaidaEntrada { get => datadesaidaentrada; set => datadesaidaentrada = value; }
        public string ResponsavelFrete { get => responsavelfrete; set => responsavelfrete = value; }
        public string PlacaTransporte { get => placatransporte; set => placatransporte = value; }
        public string UFPlacaTransporte { get => ufplacatransporte; set => ufplacatransporte = value; }
        public string RazaoSocialTransportador { get => razaosocialtransportador; set => razaosocialtransportador = value; }
        public string CNPJTransportador { get => cnpjtransportador; set => cnpjtransportador = value; }
        public string InscricaoEstadualTransportador { get => inscricaoestadualtransportador; set => inscricaoestadualtransportador = value; }
        public string EnderecoTransportador { get => enderecotransportador; set => enderecotransportador = value; }
        public string BairroTransportador { get => bairrotransportador; set => bairrotransportador = value; }
        /// <summary>
        /// Exposed as CEPEnderecoTransportador although the field is ceptransportador.
        /// </summary>
        public string CEPEnderecoTransportador { get => ceptransportador; set => ceptransportador = value; }
        public string MunicipioTransportador { get => municipiotransportador; set => municipiotransportador = value; }
        public string UFTransportador { get => uftransportador; set => uftransportador = value; }
        public string ObservacaoNFe { get => observacaonfe; set => observacaonfe = value; }
        /// <summary>
        /// Returns null until assigned, so callers formatting the number must handle the missing
        /// case.
        /// </summary>
        public Nullable<int> NumeroNFe { get => numeronfe; set => numeronfe = value; }
        public string QuantidadeVolumes { get => quantidadevolumes; set => quantidadevolumes = value; }
        public string EspecieVolumes { get => especievolumes; set => especievolumes = value; }
        /// <summary>
        /// The public name is MarcaVolumes while the field is just marca.
        /// </summary>
        public string MarcaVolumes { get => marca; set => marca = value; }
        public string NumeroVolumes { get => numerovolumes; set => numerovolumes = value; }
        public Nullable<decimal> PesoBruto { get => pesobruto; set => pesobruto = value; }
        public Nullable<decimal> PesoLiquido { get => pesoliquido; set => pesoliquido = value; }
        public string CNPJEmitente { get => cnpjemitente; set => cnpjemitente = value; }
        public string CPFEmitente { get => cpfemitente; set => cpfemitente = value; }
        public string RazaoSocialEmitente { get => razaosocialemitente; set => razaosocialemitente = value; }
        public string NomeFantasiaEmitente { get => nomefantasiaemitente; set => nomefantasiaemitente = value; }
        public string EnderecoEmitente { get => enderecoemitente; set => enderecoemitente = value; }
        public string NumeroEnderecoEmitente { get => numeroenderecoemitente; set => numeroenderecoemitente = value; }
        public string ComplementoEnderecoEmitente { get => complementoenderecoemitente; set => complementoenderecoemitente = value; }
        public string BairroEmitente { get => bairroemitente; set => bairroemitente = value; }
        public string CidadeEmitente { get => cidadeemitente; set => cidadeemitente = value; }
        public string UFEmitente { get => ufemitente; set => ufemitente = value; }
        public string CEPEmitente { get => cepemitente;  set => cepemitente = value; }
        public string TelefoneEmitente { get => telefoneemitente; set => telefoneemitente = value; }
        public string InscricaoEstadualEmitente { get => inscricaoestadualemitente; set => inscricaoestadualemitente = value; }
        /// <summary>
        /// The backing field's name is spelled differently from the property; search for it exactly
        /// as written when tracing uses.
        /// </summary>
        public string InscricaoEstadualSubstituicaoTributariaEmitente { get => inscricaoestadulsubstituicaotributariaemitente; set => inscricaoestadulsubstituicaotributariaemitente = value; }
        public string InscricaoMunicipalEmitente { get => inscricaomunicipalemitente; set => inscricaomunicipalemitente = value; }
        /// <summary>
        /// The backing field puts the words in a different order from the property name.
        /// </summary>
        public string InscricaoMunicipalSubstituicaoTributariaEmitente { get => inscricaomunicipalemitentesubstituicaotributaria; set => inscricaomunicipalemitentesubstituicaotributaria = value; }
        public string CNAEEmitente { get => cnaeemitente; set => cnaeemitente = value; }
        public string ChaveNFe { get => chavenfe; set => chavenfe = value; }
        public string NumeroDocumentoImportacao { get => numerodocumentoimportacao; set => numerodocumentoimportacao = value; }
        /// <summary>
        /// Separate from DataSaidaEntrada; both properties can hold different values at the same
        /// time.
        /// </summary>
        public Nullable<System.DateTime>   DataHoraEntradaSaida { get => datahoraentradasaida; set => datahoraentradasaida = value; }
        public string CodigoUFExportacao { get => codigoufexportacao; set => codigoufexportacao = value; }
        public string LocalEmbarqueExportacao { get => localembarqueexportacao; set => localembarqueexportacao = value; }
        public string SerieNFe { get => serienfe; set => serienfe = value; }
        public string ModeloNFe { get => modelonfe; set => modelonfe = value; }
        public string NumeroRPSNFServico { get => numerorpsnfservico; set => numerorpsnfservico = value; }
        public string TipoVendaPresencial { get => tipovendapresencial; set => tipovendapresencial = value; }
        /// <summary>
        /// Backed by chavedanfereferenciada, a field name that does not follow the property name.
        /// </summary>
        public string ChaveNFeReferenciada { get => chavedanfereferenciada; set => chavedanfereferenciada = value; }
        public string TipoNFe { get => tiponfe; set => tiponfe = value; }
        public string CPFConsumidorFinal { get => cpfconsumidorfinal; set => cpfconsumidorfinal = value; }
        public string NFeComplementar { get => nfecomplementar; set => nfecomplementar = value; }
        public string NFePresente { get => nfepresente; set => nfepresente = value; }
        public string CodigoProduto { get => codigoproduto; set => codigoproduto = value; }
        public string DescricaoProduto { get => descricaoproduto; set => descricaoproduto = value; }
        public string NCM { get => ncm; set => ncm = value; }
        public string ExcecaoFiscal { get => excecaofiscal; set => excecaofiscal = value; }
        public string UnidadeMedida { get => unidademedida; set => unidademedida = value; }
        public string CodigoBarras { get => codigodebarras; set => codigodebarras = value; }
        public string CodigoFCI { get => codigofci; set => codigofci = value; }
        /// <summary>
        /// Setters accept any decimal, including negatives and null, so range checks for quantity
        /// and prices must live in the caller.
        /// </summary>
        public Nullable<decimal> Quantidade { get => quantidade; set => quantidade = value; }
        public Nullable<decimal> ValorUnitario { get => valorunitario; set => valorunitario = value; }
        public Nullable<decimal> ValorDesconto { get => valordesconto; set => valordesconto = value; }
        public Nullable<decimal> ValorTotal { get => valortotal; set => valortotal = value; }
        public Nullable<decimal> ValorFrete { get => valorfrete; set => valorfrete = value; }
        public Nullable<decimal> ValorSeguro { get => valorseguro; set => valorseguro = value; }
        public Nullable<decimal> ValorDespesasAcessorias { get => valordespesasacessorias; set => valordespesasacessorias = value; }
        public string CFOP { get => cfop; set => cfop = value; }
        public string OrigemMercadoria { get => origemmercadoria; set => origemmercadoria = value; }
        public string CodigoSituacaoTributariaICMS { get => codigosituacaotributariaicms; set => codigosituacaotributariaicms = value; }
        public string ModalidadeBaseCalculoICMS { get => modalidadebasedecalculoicms; set => modalidadebasedecalculoicms = value; }
        public Nullable<decimal> ValorBaseCalculoICMS { get => valorbasedecalculoicms; set => valorbasedecalculoicms = value; }
        public Nullable<decimal> PercentualAliquotaICMS { get => percentualaliquotaicms; set => percentualaliquotaicms = value; }
        public Nullable<decimal> PercentualReducaoBaseCalculoICMS { get => percentualreducaobasecalculoicms; set => percentualreducaobasecalculoicms = value; }
        public Nullable<decimal> ValorICMS { get => valoricms; set => valoricms = value; }
        public Nullable<decimal> PercentualDiferimento { get => percentualdiferimento; set => percentualdiferimento = value; }
        public Nullable<decimal> PercentualAliquotaICMSInterestadual { get => percentualaliquotaicmsinterestadual; set => percentualaliquotaicmsinterestadual = value; }
        public Nullable<decimal> ValorBaseCalculoICMSST { get => valorbasedecalculoicmsst; set => valorbasedecalculoicmsst = value; }
        public Nullable<decimal> IVA { get => iva; set => iva = value; }
        public Nullable<decimal> PercentualAliquotaICMSST { get => percentualaliquotaicmsst; set => percentualaliquotaicmsst = value; }
        public Nullable<decimal> BaseCalculoICMSPartilhadoDestino { get => basecalculoicmspartilhadodestino; set => basecalculoicmspartilhadodestino = value; }
        public Nullable<decimal> PercentualAliquotaICMSPartilhadoDestino { get => percentualaliquotaicmspartilhadodestino; set => percentualaliquotaicmspartilhadodestino = value; }
        public Nullable<decimal> ValorICMSPartilhadoDestino { get => valoricmspartilhadodestino; set => valoricmspartilhadodestino = value; }
        /// <summary>
        /// Property casing differs from the field, but the pair reads and writes the same value.
        /// </summary>
        public Nullable<decimal> ValorICMSPartilharemetente { get => valoricmspartilharemetente; set => valoricmspartilharemetente = value; }
        public Nullable<decimal> ValorBaseCalculoFundoPobrezaICMS { get => valorbasecalculofundopobrezaicms; set => valorbasecalculofundopobrezaicms = value; }
        public Nullable<decimal> PercentualAliquotaFundoPobreza { get => percentualaliquotafundopobreza; set => percentualaliquotafundopobreza = value; }
        public Nullable<decimal> ValorFundoPobreza { get => valorfundopobreza; set => valorfundopobreza = value; }
        public Nullable<decimal> ValorBaseCalculoFundoPobrezaICMSST { get => valorbasecalculofundopobrezaicmsst; set => valorbasecalculofundopobrezaicmsst = value; }
        public Nullable<decimal> ValorFundoPobrezaICMSST { get => valorfundopobrezaicmsst; set => valorfundopobrezaicmsst = value; }
        public string ModalidadeBaseCalculoICMSST { get => modalidadebasedecalculoicmsst; set => modalidadebasedecalculoicmsst = value; }
        public string CodigoSituacaoTributariaIPI { get => codigosituacaotributariaipi; set => codigosituacaotributariaipi = value; }
        public Nullable<decimal> ValorBaseCalculoIPI { get => valorbasecalculoipi; set => valorbasecalculoipi = value; }
        public Nullable<decimal> AliquotaIPI { get => aliquotaipi; set => aliquotaipi = value; }
        public Nullable<decimal> ValorIPI { get => valoripi; set => valoripi = value; }
        public Nullable<decimal> ValorICMSST { get => valoricmsst; set => valoricmsst = value; }
        public string CodigoSituacaoTributariaPIS { get => codigosituacaotributariapis; set => codigosituacaotributariapis = value; }
        public Nullable<decimal> ValorBaseCalculoPIS { get => valorbasecalculopis; set => valorbasecalculopis = value; }
        public Nullable<decimal> PercentualAliquotaPIS { get => percentualaliquotapis; set => percentualaliquotapis = value; }
        public Nullable<decimal> ValorPIS { get => valorpis; set => valorpis = value; }
        public string CodigoSituacaoTributariaCOFINS { get => codigosituacaotributariacofins; set => codigosituacaotributariacofins = value; }
        public Nullable<decimal> ValorBaseCalculoCOFINS { get => valorbasecalculocofins; set => valorbasecalculocofins = value; }
        public Nullable<decimal> PercentualAliquotaCOFINS { get => percentualaliquotacofins; set => percentualaliquotacofins = value; }
        public Nullable<decimal> ValorCOFINS { get => valorcofins; set => valorcofins = value; }
        public Nullable<decimal> ValorBaseCalculoImpostoImportacao { get => valorbasecalculoimpostoimportacao; set => valorbasecalculoimpostoimportacao = value; }
        /// <summary>
        /// The backing field is spelled percentualaliqotaimpostoimportacao; use that spelling when
        /// searching.
        /// </summary>
        public Nullable<decimal> PercentualAliquotaImpostoImportacao { get => percentualaliqotaimpostoimportacao; set => percentualaliqotaimpostoimportacao = value; }
        public Nullable<decimal> ValorImpostoImportacao { get => valorimpostoimportacao; set => valorimpostoimportacao = value; }
        public Nullable<decimal> ValorIOFImportacao { get => valoriofimportacao; set => valoriofimportacao = value; }
        /// <summary>
        /// The public name ends in Impostacao, matching the field, so it must be used exactly as
        /// written.
        /// </summary>
        public Nullable<decimal> ValorDespesaAduaneiraImpostacao { get => valordespesaaduaneiraimpostacao; set => valordespesaaduaneiraimpostacao = value; }
        public Nullable<decimal> PercentualCreditoICMSSimplesNacional { get => percentualcreditoicmssimplesnacional; set => percentualcreditoicmssimplesnacional = value; }
        public Nullable<decimal> ValorCreditoICMSSimplesNacional { get => valorcreditoicmssimplesnacional; set => valorcreditoicmssimplesnacional = value; }
        public Nullable<decimal> PercentualAliquotaImpostoSobreServico { get => percentualaliquotaimpostosobreservico; set => percentualaliquotaimpostosobreservico = value; }
        public Nullable<decimal> ValorImpostoSobreServico { get => valorimpostosobreservico; set => valorimpostosobreservico = value; }
        /// <summary>
        /// Property names use IRFF while the base field at 135 uses irrf, so a text search by one
        /// spelling misses the other.
        /// </summary>
        public Nullable<decimal> ValorIRFFImpostoSobreServico { get => valorirffimpostosobreservico; set => valorirffimpostosobreservico = value; }
        public Nullable<decimal> ValorINSSImpostoSobreServico { get => valorinssimpostosobreservico; set => valorinssimpostosobreservico = value; }
        public Nullable<decimal> ValorNaoTributadoICMSSobreServico { get => valornaotributadoicmssobreservico; set => valornaotributadoicmssobreservico = value; }
        public Nullable<decimal> ValorRetencaoPrevidenciariaImpostoSobreServico { get => valorretencaoprevidenciariaimpostosobreservico; set => valorretencaoprevidenciariaimpostosobreservico = value; }
        public Nullable<decimal> ValorBaseIRFFImpostoSobreServico { get => valorbaseirrfimpostosobreservico; set => valorbaseirrfimpostosobreservico = value; }
        public Nullable<decimal> ValorBaseCalculoRetencaoPrevidenciariaImpostoSobreServico { get => valorbasedecalculoretencaoprevidenciariaimpostosobreservico; set => valorbasedecalculoretencaoprevidenciariaimpostosobreservico = value; }
        public Nullable<decimal> ValorRetencaoCOFINSImpostoSobreServico { get => valorretencaocofinsimpostosobreservico; set => valorretencaocofinsimpostosobreservico = value; }
        public Nullable<decimal> ValorRetencaoCSLLImpostoSobreServico { get => valorretencaocsllimpostosobreservico; set => valorretencaocsllimpostosobreservico = value; }
        public Nullable<decimal> ValorRetencaoPISImpostoSobreServico { get => valorretencaopisimpostosobreservico; set => valorretencaopisimpostosobreservico = value; }
        public Nullable<decimal> ValorTotalImpostosLeiDaTransparencia { get => valortotalimpostosleidatransparencia; set => valortotalimpostosleidatransparencia = value; }
        public Nullable<decimal> PercentualImpostosLeiDaTransparencia { get => percentualimpostosleidatransparencia; set => percentualimpostosleidatransparencia = value; }
        public string CodigoMotivoDesoneracaoICMS { get => codigomotivodesoneracaoicms; set => codigomotivodesoneracaoicms = value; }
        public Nullable<decimal> PercentualAliquotaICMSDesoneracaoSUFRAMA { get => percentualaliquotaicmsdesoneracaosuframa; set => percentualaliquotaicmsdesoneracaosuframa = value; }
        public Nullable<decimal> ValorICMSSUFRAMA { get => valoricmssuframa; set => valoricmssuframa = value; }
        public Nullable<decimal> ValorBaseCalculoICMSSUFRAMA { get => valorbasedecalculoicmssuframa; set => valorbasedecalculoicmssuframa = value; }
        /// <summary>
        /// Its backing field is spelled valorbasecalculicmsstretidoanteriormente.
        /// </summary>
        public Nullable<decimal> ValorBaseCalculoICMSSTRetidoAnteriormente { get => valorbasecalculicmsstretidoanteriormente; set => valorbasecalculicmsstretidoanteriormente = value; }
        public Nullable<decimal> ValorICMSSTRetidoAnteriormente { get => valoricmsstretidoanteriormente; set => valoricmsstretidoanteriormente = value; }
        public Nullable<decimal> PercentualReducaoBaseCalculoICMSST { get => percentualreducaobasecalculoicmsst; set => percentualreducaobasecalculoicmsst = value; }
        public string InformacoesAdicionaisDoItem { get => informacoesadicionaisdoitem; set => informacoesadicionaisdoitem = value; }
        public Nullable<System.DateTime> DataRecebimento { get => datarecebimento; set => datarecebimento = value; }
        public string CFOPRecebimento { get => cfoprecebimento; set => cfoprecebimento = value; }
        public string NomeFantasia { get => nomefantasia; set => nomefantasia = value; }
        public string NomeExecutivoContas { get => nomeexecutivocontas; set => nomeexecutivocontas = value; }
        /// <summary>
        /// Nullable, so an unset dollar value reads as null rather than 0.
        /// </summary>
        public Nullable<decimal> DolarFaturamento { get => dolarfaturamento; set => dolarfaturamento = value; }
        public Nullable<decimal> CustoUnitario { get => custounitario; set => custounitario = value; }
        public string TipoCliente { get => tipocliente; set => tipocliente = value; }
        public string FormaPagamento { get => formapagamento; set => formapagamento = value; }
        public string CondicaoFaturamento { get => condicaofaturamento; set => condicaofaturamento = value; }
        public string PedidoVendaSite { get => pedidovendasite; set => pedidovendasite = value; }
        /// <summary>
        /// The order code is an int, while PedidoVendaSite above is a string; the two are stored
        /// independently.
        /// </summary>
        public Nullable<int> CodigoPedidoVenda { get => codigopedidovenda; set => codigopedidovenda = value; }
        public Nullable<System.DateTime> DataPedido { get => datapedido; set => datapedido = value; }
        /// <summary>
        /// Last member; like the other nullable ints it returns null until a value is assigned.
        /// </summary>
        public Nullable<int> CodigoCliente { get => codigocliente; set => codigocliente = value; }
    }
}
