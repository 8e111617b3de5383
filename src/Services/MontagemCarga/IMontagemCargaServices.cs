/*
 * Contract for the MontagemCarga service. Every operation takes the company code, a CNPJ and a
 * token ahead of its own arguments, and every result comes back as a plain object. The two listing
 * operations order their paging arguments differently: pageNumber then pageSize in one, pageCount
 * then pageNumber in the other.
 */
using WebApi.Models;

namespace WebApi.Services.MontagemCarga
{
    public interface IMontagemCargaServices
    {
        object IncluirMontagemCarga(int cdEmpresa, string CNPJ, string token, MontagemCargaModel mc);
        object AlteraMontagemCarga(int cdEmpresa, string CNPJ, string token, MontagemCargaModel mc);
        object ConsultaPedidosMontagemCarga(int cdEmpresa, string CNPJ, string token, bool PedidoFaturado, int pageNumber, int pageSize, string strSortExpression);
        object ConsultaMontagemCarga(int cdEmpresa, string CNPJ, string token, int codigoMontagemCarga);
        object BuscarMontagensCarga(int cdEmpresa, string CNPJ, string token, int pageCount, int pageNumber, MontagemCargaPesquisa mc);
    }
}
