/*
 * Re-renders the PDF of a boleto already registered at the bank for one receivable installment.
 * The stored installment row supplies the nosso número, due date and amount, and the bank's JSON
 * answer supplies the linha digitável and situação. clsContaReceber.MontaHtml joins these into
 * HTML, which is saved as a PDF under the company folder and returned.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Data;
using System.IO;
using System.Net;

namespace egestao
{
    /// <summary>Rotina de boleto das contas a receber.</summary>
    public class padraoFinancReceberGeraBoleto : Negocio.clsBase
    {
        /// <summary>
        /// Gera outra vez o PDF do boleto já registrado da parcela, com a situação que o banco informa, em {caminhoFisico}{pastaEmpresa}/{parcela}.pdf;
        /// devolve o HTML do boleto.
        /// </summary>
        public string RotinaBoletoAPI(int codigoBanco, int codigoCliente, DateTime dataVencimento, decimal valor, string nossoNumero, string variacaoCarteira,
            int cdContaReceberParcela, bool reimpressao, int i9, int cdContaReceber, int codigoEmpresa, bool b12, string pastaEmpresa, string caminhoLogo,
            string urlSistema, int i16, string caminhoFisico)
        {
            // Rows[0] requires the installment to exist. The LEFT JOIN leaves the address columns
            // NULL when there is no billing address, and documento falls back from CNPJ to CPF.
            DataRow parcela = Consultar(@"SELECT p.*, c.ds_razao_social, coalesce(c.nr_cnpj, c.nr_cpf) AS documento, e.ds_endereco, e.nr_numero, e.ds_bairro, e.nr_cep,
                    e.ds_cidade, e.ds_uf
                FROM conta_receber_parcela p JOIN conta_receber r ON r.cd_conta_receber = p.cd_conta_receber JOIN cliente c ON c.cd_cliente = r.cd_cliente
                    LEFT JOIN endereco e ON e.cd_endereco = p.cd_endereco_cobranca
                WHERE p.cd_conta_receber_parcela = @p0", cdContaReceberParcela).Tables[0].Rows[0];
            string numero = parcela.Field<string>("nr_nosso_numero");
            var (status, resposta) = Negocio.clsContaReceber.ConsultarBanco(numero);
            // Any answer other than 200 stops here, before a PDF is written.
            if (status != HttpStatusCode.OK)
                throw new Exception("Boleto não encontrado no banco: " + numero);

            DataRow banco = Consultar("SELECT * FROM banco WHERE cd_banco = @p0", parcela.Field<int>("cd_banco")).Tables[0].Rows[0];
            // The logo goes in as a file URI so the renderer reads it from disk, or as null when
            // the file is absent.
            string html = Negocio.clsContaReceber.MontaHtml(banco, parcela, parcela.Field<DateTime>("dt_vencimento_boleto"), parcela.Field<decimal>("vlr_parcela"),
                numero, (string)JObject.Parse(resposta)["linhaDigitavel"], File.Exists(caminhoLogo) ? new Uri(caminhoLogo).AbsoluteUri : null);
            // Only the literal <form> tag is matched, and every occurrence gets the banner.
            if ((string)JObject.Parse(resposta)["situacao"] == "baixado")
                html = html.Replace("<form>", "<form><h2>BOLETO BAIXADO</h2>");

            string pasta = Path.Combine(caminhoFisico, pastaEmpresa);
            Directory.CreateDirectory(pasta);
            // The file is named by installment id, e.g. 1234.pdf; CreateDirectory above does
            // nothing when the folder already exists.
            new NReco.PdfGenerator.HtmlToPdfConverter().GeneratePdf(html, null, Path.Combine(pasta, cdContaReceberParcela + ".pdf"));
            return html;
        }
    }
}
