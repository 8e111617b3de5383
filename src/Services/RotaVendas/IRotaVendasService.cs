/*
 * Paged sales-route query, filtered by a RotaVendasModel.
 */
using WebApi.Models;

namespace WebApi.Services.RotaVendas
{
    public interface IRotaVendasService
    {
        object ConsultarRotaVendas(int cdEmpresa, int pageCount, int pageNumber, RotaVendasModel rotas);
    }
}
