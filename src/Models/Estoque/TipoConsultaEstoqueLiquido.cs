namespace WebApi.Models.Estoque
{
    /// <summary>Tipo de consulta do relatório de estoque líquido.</summary>
    public enum TipoConsultaEstoqueLiquido
    {
        /// <summary>Pelos filtros de produto e inventário</summary>
        Filtros = 1
    }
}
