/*
 * Covers the city list for a state given as the UF enum, the state list, and CEP lookup.
 */
using WebApi.Models.Endereco;

namespace WebApi.Services.Endereco
{
    public interface IEnderecoService
    {
        object ConsultarCidades(int cdEmpresa, UF uf);
        object ConsultarUfs();
        object ConsultarCEP(string cep);
    }
}
