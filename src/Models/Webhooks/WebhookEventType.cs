namespace WebApi.Models.Webhooks
{
    /// <summary>Eventos que o eGestão envia à API do cliente.</summary>
    public enum WebhookEventType
    {
        /// <summary>
        /// Values start at 1, so the default value 0 matches no member.
        /// </summary>
        estoque_liquido = 1,
        status_pedido_venda = 2
    }
}
