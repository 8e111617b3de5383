/*
 * Two warehouse replies, each wrapping one object placed after Status and Message through Order 3.
 * ResponsePicking carries picking data and ResponseEnderecoWMS carries a storage address.
 */
using Newtonsoft.Json;
using WebApi.Models.WMS;

namespace WebApi.Models.ResponseAPI
{
    public class ResponsePicking : Response
    {
        private DadosPicking picking;

        [JsonProperty(Order = 3)]
        public DadosPicking Picking
        {
            get { return picking; }
            set { picking = value; }
        }
    }
    public class ResponseEnderecoWMS : Response
    {
        private EnderecoWMS endereco;

        [JsonProperty(Order = 3)]
        public EnderecoWMS Endereco
        {
            get { return endereco; }
            set { endereco = value; }
        }
    }
}
