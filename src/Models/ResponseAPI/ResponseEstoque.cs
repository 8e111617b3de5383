/*
 * Reply that carries a list of net stock per product under the property Relatorio. Order 3 places
 * it after Status and Message.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using WebApi.Models.Estoque;

namespace WebApi.Models.ResponseAPI
{
    public class ResponseEstoque:Response
    {
        private List<EstoqueLiquidoProduto> lista_estoque;

        [JsonProperty(Order = 3)]
        public List<EstoqueLiquidoProduto> Relatorio
        {
            get { return lista_estoque; }
            set { lista_estoque = value; }
        }
    }
}
