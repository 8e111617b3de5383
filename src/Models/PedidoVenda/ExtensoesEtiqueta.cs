namespace WebApi.Models.PedidoVenda
{
    /// <summary>Extensões aceitas para o arquivo da etiqueta do pedido de venda.</summary>
    public enum ExtensoesEtiqueta
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 names no extension.
        /// </summary>
        pdf = 1,
        zpl = 2,
        txt = 3,
        png = 4,
        jpg = 5
    }
}
