/*
 * Builds an HTML page for one sales order from a loaded clsPedidoVenda, then converts it to a PDF
 * file on disk with NReco's HtmlToPdfConverter. Text taken from the order goes through h, which
 * formats with pt-BR and HTML-encodes. Dates and money are formatted directly. exibirValores
 * controls both the two price columns and the total line, so the header and every row keep the
 * same number of cells. The file name depends only on the order code, inside a per-company PEDIDOS
 * folder.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using egestao.Negocio.Segmento.Terceirista;

namespace egestao.Paginas.Relatorios
{
    /// <summary>Relatório do pedido de venda em PDF.</summary>
    public class relatorioPedidoVendaDetalhe
    {
        /// <summary>
        /// Gera o PDF do pedido em {lormero.sistema.caminho.fisico}/EMPRESAS/{pasta}/PEDIDOS e devolve o caminho do arquivo.
        /// </summary>
        public string geraPedidoVenda(int codigoPedido, int codigoEmpresa, string pastaEmpresa, string segmento, bool exibirValores)
        {
            var pedido = new clsPedidoVenda();
            pedido.Carregar(codigoPedido);
            var cultura = new CultureInfo("pt-BR");
            // Convert.ToString turns null into an empty string, so missing fields print blank
            // rather than failing.
            Func<object, string> h = v => WebUtility.HtmlEncode(Convert.ToString(v, cultura));

            var html = new StringBuilder("<html><head><meta charset=\"utf-8\"><style>body{font-family:sans-serif;font-size:12px}table{border-collapse:collapse;width:100%}" +
                "td,th{border:1px solid #999;padding:4px}</style></head><body>");
            html.Append("<h2>Pedido de venda ").Append(pedido.CodigoPedidoVenda).Append("</h2>");
            html.Append("<p>Segmento: ").Append(h(segmento)).Append(" &middot; Empresa: ").Append(codigoEmpresa).Append("</p>");
            // The CNPJ is shown when it is not null, otherwise the CPF. An empty but non-null CNPJ
            // still wins over the CPF.
            html.Append("<p>Cliente: ").Append(h(pedido.RazaoSocialCliente)).Append(" (").Append(h(pedido.CnpjPv ?? pedido.CpfPv)).Append(")<br>");
            html.Append("Executivo de contas: ").Append(h(pedido.NomeExecutivoConta)).Append("<br>");
            html.Append("Condição de faturamento: ").Append(h(pedido.DescCondicaoFaturamento)).Append("<br>");
            html.Append("Inclusão: ").Append(pedido.DataInclusao.ToString("dd/MM/yyyy")).Append(" &middot; Entrega: ")
                .Append(pedido.DataEntrega == DateTime.MinValue ? "" : pedido.DataEntrega.ToString("dd/MM/yyyy"));
            if (!string.IsNullOrEmpty(pedido.OrdemCompra))
                html.Append("<br>Ordem de compra: ").Append(h(pedido.OrdemCompra));
            html.Append("</p><table><tr><th>Código</th><th>Produto</th><th>Quantidade</th>")
                .Append(exibirValores ? "<th>Valor unitário</th><th>Total</th>" : "").Append("</tr>");
            // Cast throws InvalidCastException if the collection holds an item of any other type.
            foreach (clsPedidoVendaProduto item in pedido.PedidoVendaProduto.Cast<clsPedidoVendaProduto>())
            {
                html.Append("<tr><td>").Append(h(item.Produto.NumeroCodigoProduto)).Append("</td><td>").Append(h(item.Produto.NomeProduto))
                    .Append("</td><td>").Append(h(item.Quantidade.ToString("0.##", cultura))).Append("</td>");
                if (exibirValores)
                    html.Append("<td>").Append(item.ValorUnitario.ToString("C", cultura)).Append("</td><td>").Append(item.ValorProduto.ToString("C", cultura)).Append("</td>");
                html.Append("</tr>");
            }
            html.Append("</table>");
            if (exibirValores)
                html.Append("<h3>Total: ").Append(pedido.ValorTotal.ToString("C", cultura)).Append("</h3>");
            if (!string.IsNullOrEmpty(pedido.ObservacaoComercial))
                html.Append("<p>Observação: ").Append(h(pedido.ObservacaoComercial)).Append("</p>");
            html.Append("</body></html>");

            // pastaEmpresa is upper-cased, so the folder name does not follow the caller's casing.
            // A null pastaEmpresa throws here.
            string pasta = Path.Combine(ConfigurationManager.AppSettings["lormero.sistema.caminho.fisico"], "EMPRESAS", pastaEmpresa.ToUpper(), "PEDIDOS");
            Directory.CreateDirectory(pasta);
            string arquivo = Path.Combine(pasta, "PedidoVenda_" + codigoPedido + ".pdf");
            // The null second argument leaves the PDF without a cover page.
            new NReco.PdfGenerator.HtmlToPdfConverter().GeneratePdf(html.ToString(), null, arquivo);
            return arquivo;
        }
    }
}
