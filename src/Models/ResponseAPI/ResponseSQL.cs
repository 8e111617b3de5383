/*
 * Two replies for load-assembly queries: one lists MontagemCargaModel rows and the other lists
 * PedidoMontagemCargaModel rows. Each places its list after Status and Message through Order 3.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WebApi.Models.ResponseAPI
{
    public class ResponseConsultaMontagemCarga : Response
    {
        private List<MontagemCargaModel> lista_dados_montagem_carga;

        [JsonProperty(Order = 3)]
        public List<MontagemCargaModel> RelatorioFinanceiro
        {
            get { return lista_dados_montagem_carga; }
            set { lista_dados_montagem_carga = value; }
        }
    }
    public class ResponsePedidoMontagemCarga : Response
    {
        private List<PedidoMontagemCargaModel> lista_dados_pedido_montagem_carga;

        /// <summary>
        /// Both types expose their list under the JSON name RelatorioFinanceiro, so clients read
        /// that key for either reply.
        /// </summary>
        [JsonProperty(Order = 3)]
        public List<PedidoMontagemCargaModel> RelatorioFinanceiro
        {
            get { return lista_dados_pedido_montagem_carga; }
            set { lista_dados_pedido_montagem_carga = value; }
        }
    }
}
