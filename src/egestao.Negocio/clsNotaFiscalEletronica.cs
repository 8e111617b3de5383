/*
 * Keeps one electronic invoice row of table nota_fiscal_eletronica in memory. Carregar fills the
 * properties from the row with the given code, and Inserir writes the current properties as a new
 * row and returns its generated key, so a caller either loads a note or sets the properties before
 * inserting. ConsultaContribuinte uses none of that state: it builds a SOAP 1.2 registry query,
 * posts it to the URL in the egestao.sefaz.url app setting and returns the retConsCad element of
 * the reply as text. clsFaturamento only stores a raw XML with an entry or exit flag in
 * faturamento_xml.
 */
using System;
using System.Data;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace egestao.Negocio
{
    public class clsNotaFiscalEletronica : clsBase
    {
        /// <summary>
        /// Stored as the integer ind_situacao, so the numbers 1 to 3 must match what the table
        /// holds.
        /// </summary>
        public enum Situacao { Nfe_Pendente = 1, Nfe_Autorizado = 2, Nfe_Cancelado = 3 }

        public enum Tipo { NFe, NFCe, NFSe }

        public bool XmlAssinado { get; set; }
        public int TipoEmissao { get; set; }
        public Situacao CodigoNotaFiscalEletronicaSituacao { get; set; } = Situacao.Nfe_Pendente;
        public Tipo CodigoNotaFiscalEletronicaTipo { get; set; }
        public bool NFEntrada { get; set; }
        public string ChaveAcesso { get; set; }
        public int CodigoEmpresaAdmin { get; set; }
        public string Xml { get; set; }
        /// <summary>Protocolo de autorização da SEFAZ (conteúdo de protNFe: infProt).</summary>
        public string XmlResposta { get; set; }
        /// <summary>
        /// Carregar sets this to the loaded code; Inserir returns the new code without storing it
        /// here.
        /// </summary>
        public int Codigo { get; set; } = int.MinValue;

        public void Carregar(int codigoEmpresa, int codigoNotaFiscal)
        {
            // Only the note code filters the row. codigoEmpresa is used just as a fallback below.
            // When no row matches, Rows[0] throws instead of returning.
            DataRow dr = Consultar("SELECT * FROM nota_fiscal_eletronica WHERE cd_nota_fiscal_eletronica = @p0", codigoNotaFiscal).Tables[0].Rows[0];
            Codigo = codigoNotaFiscal;
            // A null cd_empresa_admin falls back to the company code passed in.
            CodigoEmpresaAdmin = dr.Field<int?>("cd_empresa_admin") ?? codigoEmpresa;
            ChaveAcesso = dr.Field<string>("ds_chave_acesso");
            Xml = dr.Field<string>("ds_xml");
            XmlResposta = dr.Field<string>("ds_xml_resposta");
            // Field<bool> throws on a DBNull cell, so fg_xml_assinado and fg_entrada must never be
            // null in the row.
            XmlAssinado = dr.Field<bool>("fg_xml_assinado");
            NFEntrada = dr.Field<bool>("fg_entrada");
            // A null ind_situacao becomes 1, which is Nfe_Pendente. A number outside 1 to 3 is
            // cast unchecked and gives an unnamed enum value.
            CodigoNotaFiscalEletronicaSituacao = (Situacao)(dr.Field<int?>("ind_situacao") ?? 1);
        }

        /// <summary>
        /// Consulta cadastro de contribuinte na SEFAZ (CadConsultaCadastro4; appSetting egestao.sefaz.url).
        /// Devolve o XML retConsCad. tipo: 1 = por CNPJ, 2 = por CPF, 3 = por IE.
        /// </summary>
        public string ConsultaContribuinte(int cdEmpresa, string ie, string cnpj, string cpf, int tipo, string uf)
        {
            // The same namespace goes on ConsCad in the request and is used to find retConsCad in
            // the reply.
            const string nfe = "http://www.portalfiscal.inf.br/nfe";
            // Tipo 2 queries by CPF and 3 by IE. Every other value, 1 included, falls to CNPJ:
            // tipo 3 with ie "123" gives "<IE>123</IE>".
            string filtro = tipo == 2 ? "<CPF>" + cpf + "</CPF>" : tipo == 3 ? "<IE>" + ie + "</IE>" : "<CNPJ>" + cnpj + "</CNPJ>";
            string envelope = "<soap12:Envelope xmlns:soap12=\"http://www.w3.org/2003/05/soap-envelope\"><soap12:Body>" +
                "<nfeDadosMsg xmlns=\"http://www.portalfiscal.inf.br/nfe/wsdl/CadConsultaCadastro4\">" +
                "<ConsCad versao=\"2.00\" xmlns=\"" + nfe + "\"><infCons><xServ>CONS-CAD</xServ><UF>" + uf + "</UF>" + filtro + "</infCons></ConsCad>" +
                "</nfeDadosMsg></soap12:Body></soap12:Envelope>";

            // If the app setting is missing, the URL is null and WebRequest.Create throws before
            // anything is sent.
            var request = (HttpWebRequest)WebRequest.Create(ConfigurationManager.AppSettings["egestao.sefaz.url"]);
            request.Method = "POST";
            request.ContentType = "application/soap+xml; charset=utf-8";
            byte[] bytes = Encoding.UTF8.GetBytes(envelope);
            // The body has to be written and its stream closed before GetResponse, which sends the
            // request.
            using (var stream = request.GetRequestStream())
                stream.Write(bytes, 0, bytes.Length);

            // With no resolver, the parser fetches nothing the reply refers to.
            var resposta = new XmlDocument { XmlResolver = null };
            // An HTTP error status from the server makes GetResponse throw WebException, so such
            // replies never reach LoadXml.
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                resposta.LoadXml(reader.ReadToEnd());

            // The element is searched for by name and namespace at any depth, so the envelope
            // wrapping does not matter. Only the first match is used.
            XmlNode ret = resposta.GetElementsByTagName("retConsCad", nfe).Item(0);
            if (ret == null)
                throw new Exception("Resposta da SEFAZ sem retConsCad");
            return ret.OuterXml;
        }

        /// <summary>Grava a nota e devolve o seu código.</summary>
        public int Inserir()
        {
            // The RETURNING clause yields the new key as the scalar. The enums go in as their
            // integer values.
            return Convert.ToInt32(Escalar(@"INSERT INTO nota_fiscal_eletronica (cd_empresa_admin, ds_chave_acesso, ds_xml, fg_xml_assinado, ind_tipo_emissao, ind_situacao, ind_tipo, fg_entrada)
                VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7) RETURNING cd_nota_fiscal_eletronica",
                CodigoEmpresaAdmin, ChaveAcesso, Xml, XmlAssinado, TipoEmissao, (int)CodigoNotaFiscalEletronicaSituacao, (int)CodigoNotaFiscalEletronicaTipo, NFEntrada));
        }
    }

    public class clsFaturamento : clsBase
    {
        /// <summary>Guarda o XML de uma nota (entrada = 1, saída = 0).</summary>
        public void GravaXML(string xml, int entrada)
        {
            // Only 1 counts as an entry; 0 and every other number store false.
            Executar("INSERT INTO faturamento_xml (ds_xml, fg_entrada) VALUES (@p0, @p1)", xml, entrada == 1);
        }
    }
}
