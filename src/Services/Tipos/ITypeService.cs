/*
 * Returns one clsDominioBase domain type wrapped as ResponseTipo<T>; T needs a public
 * parameterless constructor.
 */
using egestao.Negocio;
using WebApi.Models.ResponseAPI;

namespace WebApi.Services.Tipos
{
    public interface ITypeService
    {
        ResponseTipo<T> ConsultarTipo<T>(clsDominioBase.Tipodominio tipo, int cdEmpresa) where T : new();
    }
}
