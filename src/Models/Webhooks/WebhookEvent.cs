namespace WebApi.Models.Webhooks
{
    /// <summary>
    /// WebhookEvent serve para criar um objeto padrão para ser retornado para o 'Webserver' do cliente
    /// Assim, temos um objeto bem definido que será repassado para o parceiro, onde o parceiro terá 
    /// o encarregante de pegar o tipo de evento e desserializar no tipo do objeto que está dentro
    /// do atributo 'ConteudoEvento'
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class WebhookEvent<T>
    {
        /// <summary>
        /// The receiver picks the target type from TipoEvento, so it must match the type of
        /// ConteudoEvento.
        /// </summary>
        private WebhookEventType tipo_evento;
        private string nome_evento;
        private T event_content;

        public WebhookEventType TipoEvento
        {
            get { return tipo_evento; }
            set { tipo_evento = value; }
        }

        /// <summary>
        /// NomeEvento is set on its own. Nothing derives it from TipoEvento.
        /// </summary>
        public string NomeEvento
        {
            get { return nome_evento; }
            set { nome_evento = value; }
        }

        public T ConteudoEvento
        {
            get { return event_content; }
            set { event_content = value; }
        }
    }
}
