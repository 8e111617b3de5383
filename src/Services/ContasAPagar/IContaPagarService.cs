/*
 * Contract for accounts payable: paged and by-document instalment queries, payable lookup, insert,
 * update and instalment deletion. Most members return dynamic; ApagarParcela alone returns the
 * typed Response and takes the acting user code.
 */
using WebApi.Models.ContasPagar;
using WebApi.Models.ResponseAPI;

namespace WebApi.Services.ContasAPagar
{
    public interface IContaPagarService
    {
        dynamic BuscarParcelasPaginado(int cdEmpresa, int pageNumber, int pageCount, ParcelaFiltro filtros);
        dynamic BuscarParcelas(int cdEmpresa, string nrDocumento, bool contaPaga);
        dynamic BuscarContaAPagar(int cdEmpresa, int? cdContaPagar, bool contaPaga);
        dynamic InserirContaAPagar(int cdEmpresa, ContaPagar conta);
        dynamic AlterarContaAPagar(int cdEmpresa, ContaPagar conta);
        Response ApagarParcela(int cdEmpresa, int cdContaPagar, int cdParcela, int cdUsuario);
    }
}
