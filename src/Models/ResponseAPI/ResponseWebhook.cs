using System.Web;
using WebApi.Models.Webhooks;
using Newtonsoft.Json;

namespace WebApi.Models.ResponseAPI
{
    public class ResponseWebhook : Response
    {
        /// <summary>
        /// Informações do retorno da operação
        /// </summary>
        private WebhookResponse webhookResponseInfo;

        /// <summary>
        /// Informações do retorno da operação
        /// </summary>
        [JsonProperty(Order = 3)]
        public WebhookResponse WebhookResponseInfo
        {
            // Newtonsoft writes this after any property with a lower Order value.
            get { return webhookResponseInfo; }
            set { webhookResponseInfo = value; }
        }
    }
}
