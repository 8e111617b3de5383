/*
 * Receipt operations, an XML upload and an entry-order insert, each scoped by company code.
 */
using WebApi.Models.OrdemDeEntrada;
using WebApi.Models.Recebimento;

namespace WebApi.Services.Recebimento
{
    public interface IRecebimentoService
    {
        object EnviarXml(int cdEmpresa, EnvioXmlModel model);
        object InserirOrdemEntrada(int cdEmpresa, OrdemEntrada o);
    }
}
