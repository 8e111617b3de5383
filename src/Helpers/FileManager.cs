/*
 * File helpers for sales-order label files kept in a per-company ETIQUETAS folder under a
 * configured root path. SalvarEtiquetaPedidoVenda builds a timestamped name and ensures the folder
 * through CheckDirectory. It writes the label with SaveBase64File or DownloadFile, and only then
 * deletes the order's earlier labels. The write helpers report failure in Response.Message instead
 * of throwing, while setup errors in the label routine reach the caller.
 */
using WebApi.Models.PedidoVenda;
using WebApi.Models.ResponseAPI;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;

namespace WebApi.Helpers
{
    public static class FileManager
    {
        /// <summary>
        /// Método para salvar arquivos de etiqueta para pedidos de venda.
        /// <para>- Aceita apenas URL para download e a string em Base64.</para>
        /// <para>- Exclui arquivos de etiquetas do mesmo pedido de venda já existentes.</para>
        /// </summary>
        /// <returns>Status: (True = Arquivo salvo com sucesso.)</returns>
        public static Response SalvarEtiquetaPedidoVenda(EnvioEtiquetaPedidoVenda m, string pastaEmpresa)
        {
            Response r = new Response();
            try
            {
                // The name is built from the order code, then the current time, then the
                // extension. In the time, every character other than a letter, digit or space
                // becomes a hyphen, and the space becomes _H. A timestamp shaped like d/m/y h:m:s
                // therefore gives 123_d-m-y_Hh-m-s.pdf for order 123.
                string fileName = $"{m.CdPedidoVenda}_{Regex.Replace(System.DateTime.Now.ToString(), "[^0-9a-zA-Z ]", "-").Replace(" ", "_H")}.{m.ExtensaoArquivo.ToString()}";
                string path = Path.Combine(ConfigurationManager.AppSettings["lormero.sistema.caminho.fisico"], "EMPRESAS", pastaEmpresa.ToUpper(), "ETIQUETAS");
                // With createIfNotExists the folder is created when missing, and a failure here
                // aborts before anything is written.
                Response dirTest = CheckDirectory(path, true);
                if (!dirTest.Status) throw new System.Exception(dirTest.Message);
                // Earlier labels are listed before the new file exists, matching every file whose
                // name starts with the order code and an underscore.
                string[] etiquetasAnteriores = Directory.GetFiles(path, $"{m.CdPedidoVenda}_*", SearchOption.TopDirectoryOnly);
                //save file
                if (m.EtiquetaBase64 != null)
                {
                    r = SaveBase64File(m.EtiquetaBase64, path, fileName);
                }
                else if (m.LinkDownloadEtiqueta != null)
                {
                    r = DownloadFile(m.LinkDownloadEtiqueta, path, fileName);
                }
                else
                    throw new System.Exception("Nenhuma fonte de arquivo foi fornecida (URL de download ou string base64)");

                // as etiquetas anteriores só saem depois que a nova foi salva
                if (r.Status)
                    foreach (string etiqueta in etiquetasAnteriores)
                        if (Path.GetFileName(etiqueta) != fileName) File.Delete(etiqueta);

                return r;
            }
            catch (System.Exception)
            {
                // Setup exceptions, including a missing source, reach the caller. A failed save or
                // download instead comes back as a Response whose Status was not set to true.
                throw;
            }
        }
        public static Response SaveBase64File(string base64File, string path, string fileName)
        {
            Response r = new Response();
            try
            {
                // Malformed Base64 raises FormatException before any file is written, and the
                // catch turns it into the returned message.
                File.WriteAllBytes(Path.Combine(path, fileName), System.Convert.FromBase64String(base64File));
                r.Status = true;
                r.Message = "Arquivo salvo";
            }
            catch (System.Exception e)
            {
                r.Message = "Erro ao salvar arquivo - " + e.Message;
            }
            return r;
        }
        public static Response DownloadFile(string downloadURL, string path, string fileName)
        {
            Response r = new Response();
            try
            {
                // Only absolute http or https URLs pass, so file, ftp or relative links are
                // refused.
                if (!System.Uri.TryCreate(downloadURL, System.UriKind.Absolute, out System.Uri uri) || (uri.Scheme != System.Uri.UriSchemeHttp && uri.Scheme != System.Uri.UriSchemeHttps))
                    throw new System.Exception("a URL deve ser http ou https");
                // Every address the host resolves to is checked, and a single internal address is
                // enough to refuse the download.
                foreach (IPAddress endereco in Dns.GetHostAddresses(uri.DnsSafeHost))
                {
                    // IPv4-mapped IPv6 addresses are converted first so the IPv4 rules also apply
                    // to them.
                    IPAddress ip = endereco.IsIPv4MappedToIPv6 ? endereco.MapToIPv4() : endereco;
                    byte[] b = ip.GetAddressBytes();
                    bool interno = b.Length == 4 ? b[0] == 0 || b[0] == 10 || b[0] == 127 || (b[0] == 172 && b[1] >= 16 && b[1] <= 31) || (b[0] == 192 && b[1] == 168) || (b[0] == 169 && b[1] == 254)
                                                 : IPAddress.IsLoopback(ip) || ip.IsIPv6LinkLocal || ip.IsIPv6SiteLocal || (b[0] & 0xfe) == 0xfc || ip.Equals(IPAddress.IPv6Any);
                    if (interno) throw new System.Exception("a URL aponta para um endereço interno");
                }
                using (WebClient webClient = new WebClient())
                {
                    webClient.DownloadFile(downloadURL, Path.Combine(path, fileName));
                }
                r.Status = true;
                r.Message = "Arquivo baixado";
            }
            catch (System.Exception e)
            {
                r.Message = "Erro ao baixar arquivo na url especificada - " + e.Message;
            }
            return r;
        }
        public static string ConvertFileToBase64(string filePath)
        {
            byte[] fileArray = File.ReadAllBytes(filePath);
            return System.Convert.ToBase64String(fileArray);
        }
        /// <summary>
        /// Checa se um diretório existe
        /// </summary>
        /// <param name="createIfNotExists">Caso true irá criar o diretório caso não existe</param>
        public static Response CheckDirectory(string directoryPath, bool createIfNotExists = false)
        {
            Response r = new Response();
            // In the catch, a null dirTest means the existence check itself failed; a non-null one
            // means creation failed.
            bool? dirTest = null;
            try
            {
                dirTest = Directory.Exists(directoryPath);
                if (createIfNotExists && !dirTest.Value) Directory.CreateDirectory(directoryPath);
                //resultado
                r.Status = createIfNotExists || dirTest.Value;
                r.Message = "O diretório " + ((createIfNotExists && !dirTest.Value) ? "especificado foi criado" : dirTest.Value ? "existe" : "não existe");
            }
            catch (System.Exception e)
            {
                r.Message = dirTest == null ? "Não foi possível checar o diretório, " + e.Message : "Não foi possível criar o repositório, " + e.Message;
            }
            return r;
        }
        /// <summary>
        /// Exclui arquivos
        /// </summary>
        /// <param name="fileNamePattern">Expressão para filtro de nome de arquivo, exemplo: 1234_*</param>
        public static void DeleteFile(string directoryPath, string fileNamePattern)
        {
            // Only the top folder is searched, and the pattern uses file wildcards, not regular
            // expressions.
            string[] files = Directory.GetFiles(directoryPath, fileNamePattern, SearchOption.TopDirectoryOnly);
            foreach (string file in files)
            {
                File.Delete(file);
            }
        }
    }
}
