/*
 * Paged carrier query, with pageCount before pageNumber, filtered by a TransportadoraModel.
 */
using WebApi.Models;

namespace WebApi.Services.Transportadora
{
    public interface ITransportadoraService
    {
        object ConsultarTransportadoras(int cdEmpresa, int pageCount, int pageNumber, TransportadoraModel transportadora);
    }
}
