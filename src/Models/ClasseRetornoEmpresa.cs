/*
 * A result envelope with the same status code, message and two string values as ClasseRetorno,
 * plus three company fields: an integer code, a token and a CNPJ string. Every property is a bare
 * get/set over a private field with no validation or normalisation, so unset strings stay null and
 * unset numbers stay 0.
 */
using System.Web;

namespace WebApi.Models
{
    public class ClasseRetornoEmpresa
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
        /// Defaults to 0 until set, so the class cannot tell an unset code from a real code of 0.
        /// </summary>
        private int codigoempresa;
        public int CodigoEmpresa
        {
            get
            {
                return codigoempresa;
            }
            set
            {
                codigoempresa = value;
            }
        }


        /// <summary>
        /// Stored exactly as given; the class enforces no length or format for the token.
        /// </summary>
        private string tokenempresa;
        public string TokenEmpresa
        {
            get
            {
                return tokenempresa;
            }
            set
            {
                tokenempresa = value;
            }
        }

        /// <summary>
        /// Held as a string, so any punctuation or leading zeros in the CNPJ are kept exactly as
        /// supplied.
        /// </summary>
        private string cnpjempresa;
        public string CNPJEmpresa
        {
            get
            {
                return cnpjempresa;
            }
            set
            {
                cnpjempresa = value;
            }
        }
    }
}
