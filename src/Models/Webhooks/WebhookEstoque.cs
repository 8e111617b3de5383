/*
 * Stock webhook request. It adds a Required EstoqueProduto to the inherited URL and token, so a
 * null stock object fails validation.
 */
using System.ComponentModel.DataAnnotations;
using WebApi.Models.Estoque;

namespace WebApi.Models.Webhooks
{
    public class WebhookEstoque : WebhookBase
    {
        private EstoqueLiquidoProduto estoque_produto;

        [Required(ErrorMessage = "O objeto 'EstoqueProduto' deve ser inicializado")]
        public EstoqueLiquidoProduto EstoqueProduto
        {
            get { return estoque_produto; }
            set { estoque_produto = value; }
        }
    }
}
