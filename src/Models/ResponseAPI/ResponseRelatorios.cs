/*
 * Groups report replies as nested classes. The defaulting-client reply writes its list at Order 3
 * and the LogisticaChaveMapsRoteirizador string at Order 4, both after Status and Message.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using WebApi.Models.Relatorios;

namespace WebApi.Models.ResponseAPI
{
    /// <summary>
    /// Works only as a container. Callers reach the reply type as
    /// ResponseRelatorios.ReponseRelatorioClienteInadinplente.
    /// </summary>
    public class ResponseRelatorios
    {
        public class ReponseRelatorioClienteInadinplente : Response
        {
            private List<RelatorioClientesInadimplentes> lista_clientes_inadinplentes;

            [JsonProperty(Order = 3)]
            public List<RelatorioClientesInadimplentes> RelatorioClientesInadinplentes
            {
                get { return lista_clientes_inadinplentes; }
                set { lista_clientes_inadinplentes = value; }
            }

            [JsonProperty(Order = 4)]
            public string LogisticaChaveMapsRoteirizador { get; set; }
        }
    }
}
