/*
 * Queries the cost centres of a company, optionally limited to those under a parent id.
 */
namespace WebApi.Services.CentroDeCusto
{
    public interface ICentroCustoService
    {
        object ConsultarCentroDeCusto(int cdEmpresa, int? idPai);
    }
}
