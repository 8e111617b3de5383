/*
 * Holds the two fields read from a Mercado Livre order: its status and the id of its shipment. It
 * can also fetch that shipment, with its substatus history, using a bearer token and the base URL
 * in the egestao.mercadolivre.url setting.
 */
using System.Configuration;
using Newtonsoft.Json;
using RestSharp;

namespace egestao.Negocio.MercadoLivreAPI
{
    /// <summary>Pedido do Mercado Livre (GET orders/{id}).</summary>
    public class Order
    {
        public string status { get; set; }
        public OrderShipping shipping { get; set; }

        /// <summary>O envio do pedido (GET shipments/{id}).</summary>
        public Shipment CarregaInformacoesEntrega(string token, string shippingId)
        {
            // The path is appended directly to the configured base URL, so that URL must end with
            // '/'.
            var client = new RestClient(ConfigurationManager.AppSettings["egestao.mercadolivre.url"] + "shipments/" + shippingId);
            var request = new RestRequest(Method.GET);
            request.AddHeader("Authorization", "Bearer " + token);
            return JsonConvert.DeserializeObject<Shipment>(client.Execute(request).Content);
        }
    }

    public class OrderShipping
    {
        public long id { get; set; }
    }
}
