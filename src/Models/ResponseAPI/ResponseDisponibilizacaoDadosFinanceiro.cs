/*
 * Reply that carries financial report rows under RelatorioFinanceiro. Order 3 places the list
 * after the inherited Status and Message when Newtonsoft writes the JSON.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using WebApi.Models.DisponibilizacaoDados;

namespace WebApi.Models.ResponseAPI
{
    public class ResponseDisponibilizacaoDadosFinanceiro : Response
    {
        private List<DisponibilizaDadosRelatorioFinanceiro> lista_dados_financeiro;

        [JsonProperty(Order = 3)]
        public List<DisponibilizaDadosRelatorioFinanceiro> RelatorioFinanceiro
        {
            get { return lista_dados_financeiro; }
            set { lista_dados_financeiro = value; }
        }
    }
}
