/*
 * Sales order contract: insert, update, deletion by the acting user, paged and single lookups,
 * price table by customer type, status query, XML and label uploads, and the accepted label
 * extensions.
 */
using WebApi.Models.PedidoVenda;
using WebApi.Models.Produtos;
using WebApi.Models.Recebimento;
using WebApi.Models.ResponseAPI;

namespace WebApi.Services.PedidoVenda
{
    public interface IPedidoVendaService
    {
        object InserirPedidoVenda(int cdEmpresa, PedidoVendaModel pv);
        object AlterarPedidoVenda(int cdEmpresa, PedidoVendaModel pv);
        object BuscarIndicadorExecutivoConta(int cdEmpresa, int cdExecutivoConta);
        object BuscarPedidosVenda(int cdEmpresa, int pageCount, int pageNumber, PedidoVendaModel pv);
        object BuscarPedidoVenda(int cdEmpresa, int cdPedidoVenda);
        object BuscarTabelaPreco(int cdEmpresa, int cdTipoCliente, ProdutoModel p);
        /// <summary>
        /// Returns the typed ResponseStatusPedidoVenda, unlike the object results of the members
        /// around it.
        /// </summary>
        ResponseStatusPedidoVenda ConsultarStatusPedido(int cdEmpresa, int cdPedidoVenda);
        /// <summary>
        /// This EnviarXml targets one order through cdPedidoVenda, while the receipt service's
        /// EnviarXml takes only the company code.
        /// </summary>
        object EnviarXml(int cdEmpresa, int cdPedidoVenda, EnvioXmlModel model);
        object EnviarEtiqueta(int cdEmpresa, EnvioEtiquetaPedidoVenda model);
        object ConsultarExtensoesEtiqueta();
        object ApagarPedidoVenda(int cdEmpresa, int cdPedidoVenda, int cdUsuario);
    }
}
