using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.Recebimento
{
    /// <summary>
    /// Classe de envio da nota fiscal para atualização no sistema
    /// Informado o XML da nota fiscal
    /// </summary>
    public class EnvioXmlModel
    {
        /// <summary>
        /// Informa o XML da nota fiscal
        /// </summary>
        private string nf_xml;

        /// <summary>
        /// Informa o XML da nota fiscal
        /// </summary>
        [Required(ErrorMessage = "O campo 'NfXML' deve ser informado contento o XML da nota fiscal")]
        public string NfXML
        {
            // By default Required rejects null, empty and whitespace-only strings. The XML content
            // itself is not parsed here.
            get { return nf_xml; }
            set { nf_xml = value; }
        }
    }
}
