// Stand-in do NReco.PdfGenerator (pacote comercial): só os membros que o eGestão chama.
// O trabalho é do wkhtmltopdf do Debian ("wkhtmltopdf -q - saida.pdf"), que roda sem tela.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace NReco.PdfGenerator
{
    public class HtmlToPdfConverter
    {
        /// <summary>Converte o HTML em PDF e devolve os bytes.</summary>
        public byte[] GeneratePdf(string htmlContent)
        {
            string arquivo = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
            try
            {
                GeneratePdf(htmlContent, null, arquivo);
                return File.ReadAllBytes(arquivo);
            }
            finally
            {
                File.Delete(arquivo);
            }
        }

        /// <summary>Converte o HTML (com a capa, quando houver) no arquivo PDF indicado.</summary>
        public void GeneratePdf(string htmlContent, string coverHtml, string outputPdfFilePath)
        {
            string capa = null;
            if (!string.IsNullOrEmpty(coverHtml))
            {
                capa = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".html");
                File.WriteAllText(capa, coverHtml, Encoding.UTF8);
            }
            try
            {
                var inicio = new ProcessStartInfo("wkhtmltopdf", "-q --encoding utf-8 " + (capa == null ? "" : "cover \"" + capa + "\" ") + "- \"" + outputPdfFilePath + "\"")
                {
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardError = true
                };
                using (var processo = Process.Start(inicio))
                {
                    using (var entrada = new StreamWriter(processo.StandardInput.BaseStream, new UTF8Encoding(false)))
                        entrada.Write(htmlContent);
                    string erro = processo.StandardError.ReadToEnd();
                    processo.WaitForExit();
                    if (!File.Exists(outputPdfFilePath))
                        throw new Exception("wkhtmltopdf falhou (" + processo.ExitCode + "): " + erro);
                }
            }
            finally
            {
                if (capa != null)
                    File.Delete(capa);
            }
        }
    }
}
