using System.Collections.Generic;
using Newtonsoft.Json;

namespace egestao.Negocio.MercadoLivreAPI
{
    /// <summary>Envio do Mercado Livre, com o histórico de status e substatus.</summary>
    public class Shipment
    {
        [JsonProperty("substatus_history")]
        public List<ShipmentSubstatus> SubstatusHistory { get; set; }
    }

    public class ShipmentSubstatus
    {
        [JsonProperty("status")]
        public string StatusHist { get; set; }

        [JsonProperty("substatus")]
        public string SubstatusHist { get; set; }
    }
}
