/*
 * Captures the outcome of a webhook call: the HTTP status, the body as raw text, and the same body
 * deserialized into an object.
 */
using System.Net;

namespace WebApi.Models.Webhooks
{
    /// <summary>
    /// Essa classe já deverá retornar desserializado corretamente
    /// </summary>
    public class WebhookResponse
    {
        private HttpStatusCode httpStatusCode;
        private object deserializedResponseBody;
        private string jsonResponseBody;

        public HttpStatusCode CodigoResposta
        {
            get { return httpStatusCode; }
            set { httpStatusCode = value; }
        }

        /// <summary>
        /// Typed as object, so readers must cast it to the type they expect before using its
        /// members.
        /// </summary>
        public object CorpoDeserializado
        {
            get { return deserializedResponseBody; }
            set { deserializedResponseBody = value; }
        }

        public string CorpoString
        {
            get { return jsonResponseBody; }
            set { jsonResponseBody = value; }
        }
    }
}
