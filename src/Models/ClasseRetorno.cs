/*
 * A plain result envelope: a short status code, a message and up to three string values, each kept
 * in a private field behind a get/set property with no checks, so any value, null included, is
 * stored and returned as given.
 */
using System.Web;

namespace WebApi.Models
{
    public class ClasseRetorno
    {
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
        /// Backs ValorRetornoComplementar2, a second extra value stored alongside
        /// ValorRetornoComplementar and independent of it.
        /// </summary>
        private string v_valor_complementar_2;
        public string ValorRetornoComplementar2
        {
            get
            {
                return v_valor_complementar_2;
            }
            set
            {
                v_valor_complementar_2 = value;
            }
        }
    }
}
