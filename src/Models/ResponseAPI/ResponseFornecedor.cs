/*
 * Reply that wraps a single Fornecedor object, not a list. Order 3 places it after Status and
 * Message.
 */
using Newtonsoft.Json;
using WebApi.Models.Fornecedor;

namespace WebApi.Models.ResponseAPI
{
    public class ResponseFornecedor : Response
    {
        private Fornecedor.Fornecedor fornecedor;

        [JsonProperty(Order = 3)]
        public Fornecedor.Fornecedor Fornecedor
        {
            get { return fornecedor; }
            set { fornecedor = value; }
        }
    }
}
