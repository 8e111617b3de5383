/*
 * A result envelope for a file integration: status code, message and two values, plus a product
 * code and an image location. Every property is a plain get/set over a private field.
 */
using System.Web;

namespace WebApi.Models
{
    public class integracaoArquivoModel
    {
        /// <summary>
        /// A short status code that reads 0 until set.
        /// </summary>
        private short codigoRetorno;
        public short CodigoRetorno
        {
            get
            {
                return codigoRetorno;
            }
            set
            {
                codigoRetorno = value;
            }
        }

        private string mensagemRetorno;
        public string MensagemRetorno
        {
            get
            {
                return mensagemRetorno;
            }
            set
            {
                mensagemRetorno = value;
            }
        }

        private string valorRetorno;
        public string ValorRetorno
        {
            get
            {
                return valorRetorno;
            }
            set
            {
                valorRetorno = value;
            }
        }


        private string valorRetornoComplementar;
        public string ValorRetornoComplementar
        {
            get
            {
                return valorRetornoComplementar;
            }
            set
            {
                valorRetornoComplementar = value;
            }
        }

        /// <summary>
        /// Kept as a string, so leading zeros survive; it is not parsed or checked here.
        /// </summary>
        private string nr_codigo_produto;
        public string Nr_Codigo_Produto
        {
            get
            {
                return nr_codigo_produto;
            }
            set
            {
                nr_codigo_produto = value;
            }
        }

        /// <summary>
        /// The field name suggests a file path but the property is URLImagem; any string stored,
        /// path or URL, is returned unchanged.
        /// </summary>
        private string caminho_arquivo;
        public string URLImagem
        {
            get
            {
                return caminho_arquivo;
            }
            set
            {
                caminho_arquivo = value;
            }
        }
    }
}
