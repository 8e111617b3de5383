/*
 * Five report-data queries, covering sales, finance, invoicing, customers and stock, share one
 * shape: company code, CNPJ and token, plus a filter model specific to each area. A new area would
 * follow the same signature.
 */
using WebApi.Models.DisponibilizacaoDados;

namespace WebApi.Services.DisponibilizacaoDados
{
    public interface IDisponibilizaDadosService
    {
        object BuscarDadosVendas(int cdEmpresa, string CNPJ, string token, DisponibilizaDadosVendas dadosRelatorio);
        object BuscarDadosFinanceiro(int cdEmpresa, string CNPJ, string token, DisponibilizaDadosFinanceiro dadosRelatorio);
        object BuscarDadosFaturamento(int cdEmpresa, string CNPJ, string token, DisponibilizaDadosFaturamento dadosRelatorio);
        object BuscarDadosClientes(int cdEmpresa, string CNPJ, string token, DisponibilizaDadosClientes dadosRelatorio);
        object BuscarDadosEstoque(int cdEmpresa, string CNPJ, string token, DisponibilizaDadosEstoque dadosRelatorio);
    }
}
