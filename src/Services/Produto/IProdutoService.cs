/*
 * Product contract behind ProdutoController, plus category and subcategory listings that the
 * controller does not expose.
 */
using WebApi.Models.Produtos;

namespace WebApi.Services.Produto
{
    public interface IProdutoService
    {
        /// <summary>
        /// BuscaApp is nullable so an absent query flag passes through unchanged.
        /// </summary>
        object BuscarProdutosPaginado(int cdEmpresa, int pageNumber, int pageCount, int cdCliente, bool? BuscaApp, ProdutoModel p);
        object BuscarProduto(int cdEmpresa, string nrCdProduto);
        object ConsultarCategorias(int cdEmpresa);
        object ConsultarSubcategorias(int cdEmpresa);
        object InserirProduto(int cdEmpresa, ProdutoModel p);
        object AlterarProduto(int cdEmpresa, ProdutoModel p);
    }
}
