/*
 * Supplier contract whose four members FornecedorController calls.
 */
using WebApi.Models.ResponseAPI;

namespace WebApi.Services.Fornecedor
{
    public interface IFornecedorService
    {
        object AlterarFornecedor(int cdEmpresa, Models.Fornecedor.Fornecedor fornecedor);
        object InserirFornecedor(int cdEmpresa, Models.Fornecedor.Fornecedor fornecedor);
        /// <summary>
        /// This is the only member returning a typed ResponseFornecedor. checkExist defaults to
        /// false, and the controller's call leaves it at that default.
        /// </summary>
        ResponseFornecedor SelecionarFornecedor(int cdEmpresa, int? cdFornecedor, string documento, bool checkExist = false);
        object SelecionarFornecedores(int cdEmpresa, int pageCount, int pageNumber, Models.Fornecedor.Fornecedor fornecedor);
    }
}
