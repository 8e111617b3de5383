/*
 * Reply that holds one sales-order status object, StatusPedido. Order 3 places it after Status and
 * Message.
 */
using Newtonsoft.Json;
using WebApi.Models.PedidoVenda;

namespace WebApi.Models.ResponseAPI
{
    public class ResponseStatusPedidoVenda : Response
    {
        private StatusPedidoVendaModel status_pedido;

        [JsonProperty(Order = 3)]
        public StatusPedidoVendaModel StatusPedido
        {
            get { return status_pedido; }
            set { status_pedido = value; }
        }
    }
}
