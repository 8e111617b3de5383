/*
 * Warehouse contract covering address search and availability, movements, address balance,
 * transfers, and picking with or without an address, plus EncerraPicking.
 */
using WebApi.Models.ResponseAPI;
using WebApi.Models.WMS;

namespace WebApi.Services.WMS
{
    public interface IWMSService
    {
        /// <summary>
        /// BuscarEndereco takes pageNumber before pageCount, while every other paged member here
        /// takes pageCount first.
        /// </summary>
        ResponseEnderecoWMS BuscarEndereco(int cdEmpresa, int pageNumber, int pageCount, EnderecoWMS en);
        object BuscarEnderecosDisponiveis(int cdEmpresa, int pageCount, int pageNumber, EnderecoProdutoWMS model);
        object ConsultaMovimentacoes(int cdEmpresa, int pageCount, int pageNumber, LancamentoWMS model);
        object ConsultaSaldoEndereco(int cdEmpresa, int pageCount, int pageNumber, EnderecoProdutoWMS model);
        object TransferenciaEndereco(int cdEmpresa, TransferenciaWMS t);
        object ExecutaPicking(int cdEmpresa, TransferenciaWMS t, int codigoPedidoVenda, int CodigoUsuarioLogado, int codigoProdutoKit);
        /// <summary>
        /// The address-less picking flow has three members: updating picking data, executing the
        /// picking, and checking a lot for a kit product.
        /// </summary>
        object AtualizaDadosPickingSemEndereco(int cdEmpresa, DadosPicking t, int codigoPedidoVenda, int CodigoUsuarioLogado);
        object ExecutaPickingSemEndereco(int cdEmpresa, DadosPicking t, int codigoPedidoVenda, int CodigoUsuarioLogado, int codigoProdutoKit);
        ResponsePicking VerificaLotePickingSemEndereco(int cdEmpresa, string Lote, int codigoProdutoKit);
        object EncerraPicking(int cdEmpresa, TransferenciaWMS t, int codigoPedidoVenda);
    }
}
