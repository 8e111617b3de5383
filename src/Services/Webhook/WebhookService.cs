/*
 * Sends event notifications to a client's own API and lists the event types a client can subscribe
 * to. Each public webhook method first builds the event payload with another service, either net
 * stock or order status. It proceeds only when that service reports success. SendWebhookRequest
 * then wraps the payload in a WebhookEvent, POSTs it with the client's bearer token and returns
 * the status code and body it received. Errors are caught at each level and reported in Message.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using WebApi.Helpers;
using WebApi.Helpers.Extensions;
using WebApi.Models.Estoque;
using WebApi.Models.PedidoVenda;
using WebApi.Models.ResponseAPI;
using WebApi.Models.Webhooks;
using WebApi.Services.Estoque;
using WebApi.Services.PedidoVenda;
using static WebApi.Helpers.Methods;

namespace WebApi.Services.Webhook
{
    public class WebhookService : IWebhookService
    {
        private const string SERVICO = "Webhook";
        /// <summary>
        /// Lists every WebhookEventType value with its name, sorted by the enum's numeric value.
        /// </summary>
        public object ConsultarEventos()
        {
            var response = new Models.ResponseAPI.Response();
            try
            {
                var eventos = Enum.GetValues(typeof(WebhookEventType)).Cast<WebhookEventType>().Select(ev => new { TipoEvento = ev, NomeEvento = ev.ToString() }).OrderBy(x => x.TipoEvento).ToList();
                response.Status = true;
                response.Message = "Eventos retornados";
                return new { response.Status, response.Message, Eventos = eventos };
            }
            catch (Exception ex)
            {
                var msg = $"Erro ao consultar eventos";
                RegistraExecption(SERVICO, msg, MethodBase.GetCurrentMethod().Name, ex, null, null);
                response.Message = $"{msg} - {ex.Message}";
            }

            return response;
        }

        public Models.ResponseAPI.Response WebhookEstoqueLiquido(int cdEmpresa, WebhookEstoque w)
        {
            var response = new Models.ResponseAPI.Response();
            try
            {
                // At least one of product code or inventory code must be present. A null
                // EstoqueProduto leaves both null and is rejected here.
                if (w.EstoqueProduto?.Produto?.CdProduto is null && w.EstoqueProduto?.Inventario?.CdInventario is null)
                    throw new ArgumentException("O código do produto ou do inventário deve ser informado para prosseguir!");
                var estoqueService = new EstoqueService();
                var relatorioEstoque = estoqueService.RelatorioEstoqueLiquido(cdEmpresa, w.EstoqueProduto);
                // The ResponseWebhook from SendWebhookRequest is returned through the Response
                // return type. When the report fails, its message is appended and nothing is sent.
                if (relatorioEstoque.Status)
                    return SendWebhookRequest<List<EstoqueLiquidoProduto>>(WebhookEventType.estoque_liquido, w, relatorioEstoque.Relatorio);

                response.Message = $"Não foi possível prosseguir com o envio do evento para a API especificada - {relatorioEstoque.Message}";
            }
            catch (Exception ex)
            {
                RegistraExecption(SERVICO, "Um erro ocorreu durante o envio de requisição ao cliente referente a mudança de estoque", MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message = $"Um erro ocorreu durante o envio de requisição ao cliente referente a mudança de estoque - {ex.Message}";
            }

            return response;
        }

        public Models.ResponseAPI.Response WebhookStatusPedidoVenda(int cdEmpresa, int cdPedidoVenda, WebhookBase w)
        {
            var response = new Models.ResponseAPI.Response();
            try
            {
                var pedidoVendaService = new PedidoVendaService();
                // Nothing is sent unless the order-status lookup succeeds; its message is passed
                // on otherwise.
                var relatorioPedidoVenda = pedidoVendaService.ConsultarStatusPedido(cdEmpresa, cdPedidoVenda);
                if (relatorioPedidoVenda.Status)
                    return SendWebhookRequest<StatusPedidoVendaModel>(WebhookEventType.status_pedido_venda, w, relatorioPedidoVenda.StatusPedido);

                response.Message = $"Não foi possível prosseguir com o envio do evento para a API especificada - {relatorioPedidoVenda.Message}";
            }
            catch (Exception ex)
            {
                RegistraExecption(SERVICO, "Um erro ocorreu durante o envio de requisição ao cliente referente a mudança do status do pedido de venda", MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message = $"Um erro ocorreu durante o envio de requisição ao cliente referente a mudança do status do pedido de venda - {ex.Message}";
            }

            return response;
        }

        /// <summary>
        /// Errors here are returned in Message but not logged, unlike in the public methods.
        /// </summary>
        private ResponseWebhook SendWebhookRequest<T>(WebhookEventType type, WebhookBase targetApiInfo, T eventContent)
        {
            var response = new ResponseWebhook();
            try
            {
                var webhookEvent = new WebhookEvent<T>
                {
                    TipoEvento = type,
                    NomeEvento = type.ToString(),
                    ConteudoEvento = eventContent
                };

                // The event is POSTed to UrlApiCliente with TokenApiCliente as a Bearer token.
                var httpResponse = Methods.SendHttpRequest(targetApiInfo.UrlApiCliente, "POST", webhookEvent, targetApiInfo.TokenApiCliente, "Bearer");
                string receivedString = null;
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                    receivedString = streamReader.ReadToEnd();

                // The raw body is always kept. CorpoDeserializado is filled only when the body
                // parses as JSON, otherwise it is null.
                var webhookResponseInfo = new WebhookResponse
                {
                    CodigoResposta = httpResponse.StatusCode,
                    CorpoString = receivedString,
                    CorpoDeserializado = receivedString.TryParseJson(out var obj) ? (dynamic)obj : null
                };

                // A new HttpResponseMessage is built only to reuse IsSuccessStatusCode, so any 2xx
                // code counts as success.
                response.Status = new HttpResponseMessage(httpResponse.StatusCode).IsSuccessStatusCode;
                response.Message = response.Status ? "Evento enviado com sucesso para API alvo" : "A API alvo não retornou um código de sucesso";
                response.WebhookResponseInfo = webhookResponseInfo;
            }
            catch (Exception ex)
            {
                response.Message = ex.Message;
            }

            return response;
        }
    }
}
