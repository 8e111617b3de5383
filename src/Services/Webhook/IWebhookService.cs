/*
 * Lists webhook events and fires the stock and order-status webhooks for a company, each returning
 * Response.
 */
using WebApi.Models.ResponseAPI;
using WebApi.Models.Webhooks;

namespace WebApi.Services.Webhook
{
    public interface IWebhookService
    {
        object ConsultarEventos();
        Response WebhookEstoqueLiquido(int cdEmpresa, WebhookEstoque w);
        Response WebhookStatusPedidoVenda(int cdEmpresa, int cdPedidoVenda, WebhookBase w);
    }
}
