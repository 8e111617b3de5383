using System.Web;

namespace WebApi.Models.PedidoVenda
{
    /// <summary>
    /// Pairs a status code with its description. CdStatus uses the same enum as
    /// PedidoVendaModel.IndStatus, so values match across both models.
    /// </summary>
    public class StatusPedidoVendaModel
    {
        /// <summary>
        /// Código do status
        /// </summary>
        private egestao.Negocio.clsPedidoVenda.eStatusPedidoVenda cd_status_pedido_venda;

        /// <summary>
        /// Exibe a descrição do status
        /// </summary>
        private string ds_status_pedido_venda;

        /// <summary>
        /// Código do status
        /// </summary>
        public egestao.Negocio.clsPedidoVenda.eStatusPedidoVenda CdStatus
        {
            get { return cd_status_pedido_venda; }
            set { cd_status_pedido_venda = value; }
        }

        /// <summary>
        /// Exibe a descrição do status
        /// </summary>
        public string DescricaoStatus
        {
            get { return ds_status_pedido_venda; }
            set { ds_status_pedido_venda = value; }
        }
    }
}
