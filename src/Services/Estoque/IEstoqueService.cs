/*
 * Runs the net stock report for one company and returns the typed ResponseEstoque.
 */
using WebApi.Models.Estoque;
using WebApi.Models.ResponseAPI;

namespace WebApi.Services.Estoque
{
    public interface IEstoqueService
    {
        ResponseEstoque RelatorioEstoqueLiquido(int cdEmpresa, EstoqueLiquidoProduto m);
    }
}
