/*
 * Reply that carries client report rows under RelatorioClientes. Order 3 places the list after the
 * inherited Status and Message, which have no Order, in Newtonsoft output.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using WebApi.Models.DisponibilizacaoDados;

namespace WebApi.Models.ResponseAPI
{
    public class ResponseDisponibilizacaoDadosClientes : Response
    {
        private List<DisponibilizaDadosRelatorioClientes> lista_dados_clientes;

        [JsonProperty(Order = 3)]
        public List<DisponibilizaDadosRelatorioClientes> RelatorioClientes
        {
            get { return lista_dados_clientes; }
            set { lista_dados_clientes = value; }
        }
    }
}
