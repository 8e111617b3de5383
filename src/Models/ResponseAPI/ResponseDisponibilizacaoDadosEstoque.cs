/*
 * Reply for stock report rows under RelatorioEstoque. Order 3 places the list after Status and
 * Message from Response when Newtonsoft serializes it.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using WebApi.Models.DisponibilizacaoDados;

namespace WebApi.Models.ResponseAPI
{
    public class ResponseDisponibilizacaoDadosEstoque : Response
    {
        private List<DisponibilizaDadosRelatorioEstoque> lista_dados_estoque;

        [JsonProperty(Order = 3)]
        public List<DisponibilizaDadosRelatorioEstoque> RelatorioEstoque
        {
            get { return lista_dados_estoque; }
            set { lista_dados_estoque = value; }
        }
    }
}
