/*
 * Maps a CEP lookup JSON response onto properties through Newtonsoft.Json property names. Setting
 * Uf also fills the read-only codigoUf with the matching UF enum number when the text is a member
 * name.
 */
using Newtonsoft.Json;
using System;
using System.Web;

namespace WebApi.Models.Endereco
{
    public class ViaCEPModel
    {
        private string _cep;
        private string _logradouro;
        private string _complemento;
        private string _bairro;
        private string _localidade;
        private string _uf;
        private int? _codigoUf;
        private bool _erro;

        [JsonProperty("cep")]
        public string Cep { get => _cep; set => _cep = value; }
        [JsonProperty("logradouro")]
        public string Logradouro { get => _logradouro; set => _logradouro = value; }
        [JsonProperty("complemento")]
        public string Complemento { get => _complemento; set => _complemento = value; }
        [JsonProperty("bairro")]
        public string Bairro { get => _bairro; set => _bairro = value; }
        [JsonProperty("localidade")]
        public string Localidade { get => _localidade; set => _localidade = value; }
        [JsonProperty("uf")]
        public string Uf 
        {
            get => _uf; 
            set 
            {
                _uf = value;

                // IsDefined with a string matches member names exactly. An unknown value or one in
                // a different case leaves codigoUf unchanged, which is null on a new object.
                // Setting Uf to null makes IsDefined throw.
                if (Enum.IsDefined(typeof(UF), _uf))
                    _codigoUf = (int)Enum.Parse(typeof(UF),_uf.ToString());
            }
        }

        public int? codigoUf { get => _codigoUf; }

        /// <summary>
        /// Erro stays false when the response has no erro key.
        /// </summary>
        [JsonProperty("erro")]
        public bool Erro { get => _erro; set => _erro = value; }
    }
}
