/*
 * Contract for customer insert, update, lookup by code or document, and paged search, plus a
 * Sintegra query that takes CNPJ and the state as a plain string.
 */
using WebApi.Models.Cliente;

namespace WebApi.Services.Cliente
{
    public interface IClienteService
    {
        object InserirCliente(int cdEmpresa, ClienteM cliente);
        object AlterarCliente(int cdEmpresa, ClienteM cliente);
        object BuscaSintegra(int cdempresa, string CNPJ, string UF);
        object BuscarCliente(int cdEmpresa, int? cdCliente, string documento);
        object BuscarClientes(int cdEmpresa, int pageCount, int pageNumber, ClienteM cliente);
    }
}
