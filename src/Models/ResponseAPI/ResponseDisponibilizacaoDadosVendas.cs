/*
 * Reply for sales report rows under RelatorioVendas. Newtonsoft writes the list after the
 * inherited Status and Message because of Order 3.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using WebApi.Models.DisponibilizacaoDados;

namespace WebApi.Models.ResponseAPI
{
    public class ResponseDisponibilizacaoDadosVendas : Response
    {
        private List<DisponibilizaDadosRelatorioVendas> lista_dados_vendas;

        [JsonProperty(Order = 3)]
        public List<DisponibilizaDadosRelatorioVendas> RelatorioVendas
        {
            get { return lista_dados_vendas; }
            set { lista_dados_vendas = value; }
        }
    }
}
