/*
 * Reply that carries billing report rows under RelatorioFaturamento. Order 3 makes Newtonsoft
 * write the list after the inherited Status and Message, which have no Order.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using WebApi.Models.DisponibilizacaoDados;

namespace WebApi.Models.ResponseAPI
{
    public class ResponseDisponibilizacaoDadosFaturamento : Response
    {
        private List<DisponibilizaDadosRelatorioFaturamento> lista_dados_faturamento;

        [JsonProperty(Order = 3)]
        public List<DisponibilizaDadosRelatorioFaturamento> RelatorioFaturamento
        {
            get { return lista_dados_faturamento; }
            set { lista_dados_faturamento = value; }
        }
    }
}
