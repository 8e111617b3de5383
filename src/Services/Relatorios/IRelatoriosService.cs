/*
 * Contract for the clientes-inadimplentes report, taking company code, CNPJ, token and the report
 * model.
 */
using WebApi.Models.Relatorios;

namespace WebApi.Services.Relatorios
{
    public interface IRelatoriosService
    {
        object RelatorioClientesInadimplentes(int cdEmpresa, string CNPJ, string token, RelatorioClientesInadimplentes relatorioClientesInadimplentes);
    }
}
