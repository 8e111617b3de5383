using System;
using WebApi.Helpers;
using WebApi.Helpers.CustomAttributes;

namespace WebApi.Models.PedidoVenda
{
    /// <summary>
    /// Classe de envio da etiqueta do pedido de venda
    /// </summary>
    public class EnvioEtiquetaPedidoVenda
    {
        /// <summary>
        /// Etiqueta do pedido em formato Base64
        /// </summary>
        private String base64Etiqueta;

        /// <summary>
        /// Link de direcionamento para o arquivo da etiqueta
        /// </summary>
        private String linkDownloadEtiqueta;

        /// <summary>
        /// Extensão do arquivo da etiqueta
        /// </summary>
        private ExtensoesEtiqueta extensaoArquivo;

        /// <summary>
        /// Código do pedido
        /// </summary>
        private Nullable<int> cd_pedido_venda;

        /// <summary>
        /// Etiqueta do pedido em formato Base64
        /// </summary>
        public string EtiquetaBase64
        {
            // EtiquetaBase64 and LinkDownloadEtiqueta are two ways to deliver the same label. The
            // attribute on LinkDownloadEtiqueta names this property by string, so renaming it
            // means updating that argument.
            get { return base64Etiqueta; }
            set { base64Etiqueta = value; }
        }

        /// <summary>
        /// Link de direcionamento para o arquivo da etiqueta
        /// </summary>
        [RequiredIfNull("EtiquetaBase64", true)]
        public string LinkDownloadEtiqueta
        {
            get { return linkDownloadEtiqueta; }
            set { linkDownloadEtiqueta = value; }
        }

        /// <summary>
        /// Extensão do arquivo da etiqueta
        /// </summary>
        [EnumDefined]
        public ExtensoesEtiqueta ExtensaoArquivo
        {
            // If no extension is sent, the field keeps the enum's default value (0), and that is
            // the value EnumDefined checks.
            get { return extensaoArquivo; }
            set { extensaoArquivo = value; }
        }

        /// <summary>
        /// Código do pedido de venda
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required(ErrorMessage = "O campo 'CdPedidoVenda' deve ser informado")]
        public Nullable<int> CdPedidoVenda
        {
            // This is nullable so that Required can reject a missing code. A plain int would
            // default to 0 and always pass.
            get { return cd_pedido_venda; }
            set { cd_pedido_venda = value; }
        }
    }
}
