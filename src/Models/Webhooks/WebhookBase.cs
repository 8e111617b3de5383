/*
 * Base for webhook requests. The client API URL is Required; the token is optional and may be
 * null.
 */
using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.Webhooks
{
    public class WebhookBase
    {
        private string url_api_cliente;
        private string token_api_cliente;

        [Required(ErrorMessage = "A url da API do cliente deve ser informada")]
        public string UrlApiCliente
        {
            get { return url_api_cliente; }
            set { url_api_cliente = value; }
        }

        /// <summary>
        /// No format check is done here; the token is stored as given.
        /// </summary>
        public string TokenApiCliente
        {
            get { return token_api_cliente; }
            set { token_api_cliente = value; }
        }
    }
}
