/*
 * A result envelope holding only the first four members of ClasseRetorno (a short status code, a
 * message and two string values), each a plain get/set over a private field.
 */
using System.Web;

namespace WebApi.Models
{
    public class ClasseRetornoPipefy
    {
        /// <summary>
        /// A short, so codes must fit in -32768..32767; it reads 0 on a new instance.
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
    }
}
