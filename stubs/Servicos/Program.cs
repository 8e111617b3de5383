// Stand-in dos serviços de fora que o eGestão chama pela rede, num só processo HttpListener (127.0.0.1:8090).
// Responde apenas às chamadas que o código faz, a partir do pedido e dos arquivos em dados/:
//   /token/   serviço de token de login (gera e valida tokens de usuário admin; sign-in simples)
//   /viacep/  consulta de CEP no formato do ViaCEP (dados/ceps.json)
//   /sefaz/   consulta cadastro de contribuinte da SEFAZ, CadConsultaCadastro4 em SOAP 1.2 (dados/contribuintes.json)
//   /integracao/   serviço SOAP lormeRoIntegracaoEcommerce: IntegracaoPDF escreve o PDF do pedido e devolve o caminho
//   /banco/   cobrança bancária (dados/banco.json): registra o boleto (código de barras e linha digitável FEBRABAN), consulta e baixa
//   /mercadolivre/ API do Mercado Livre (dados/mercadolivre.json): pedidos, envios, nota fiscal do envio (shipments/{id}/invoice_data),
//                  anúncios e estoque das variações (items/{id}), envio de imagens (pictures/items/upload)
//   /shopee/  API v2 da Shopee (dados/shopee.json): troca do código de autorização da loja pelos tokens (api/v2/auth/token/get, assinada)
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Servicos
{
    public static class Program
    {
        static readonly string Dados = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dados");
        static readonly ConcurrentDictionary<string, DateTime> Tokens = new ConcurrentDictionary<string, DateTime>();
        static readonly TimeSpan ValidadeToken = TimeSpan.FromHours(12);
        static string PastaArquivos = "/var/tmp/egestao/sistema/";
        /// <summary>
        /// Invoices, boletos and stock changes live only in these in-memory maps and are lost when
        /// the process stops. The JSON files in dados are never written, whereas the real services
        /// keep such changes.
        /// </summary>
        static readonly ConcurrentDictionary<string, string> NotasDosEnvios = new ConcurrentDictionary<string, string>();
        static readonly ConcurrentDictionary<string, JObject> Boletos = new ConcurrentDictionary<string, JObject>();
        static readonly ConcurrentDictionary<string, int> QuantidadesAnuncios = new ConcurrentDictionary<string, int>();

        public static void Main(string[] args)
        {
            string prefixo = args.Length > 0 ? args[0] : "http://127.0.0.1:8090/";
            if (args.Length > 1)
                PastaArquivos = args[1];
            var listener = new HttpListener();
            listener.Prefixes.Add(prefixo);
            listener.Start();
            Console.WriteLine("Stand-ins ouvindo em " + prefixo);
            while (true)
            {
                var contexto = listener.GetContext();
                Task.Run(() => Atender(contexto));
            }
        }

        static void Atender(HttpListenerContext contexto)
        {
            var req = contexto.Request;
            byte[] bruto;
            using (var memoria = new MemoryStream())
            {
                req.InputStream.CopyTo(memoria);
                bruto = memoria.ToArray();
            }
            string corpo = Encoding.UTF8.GetString(bruto);

            var caminho = req.Url.AbsolutePath.Trim('/').Split('/');
            (int status, string tipo, string conteudo) resposta;
            try
            {
                switch (caminho[0])
                {
                    case "token": resposta = Token(caminho, corpo); break;
                    case "viacep": resposta = ViaCep(caminho); break;
                    case "sefaz": resposta = Sefaz(corpo); break;
                    case "integracao": resposta = Integracao(corpo); break;
                    case "mercadolivre": resposta = MercadoLivre(req, caminho, corpo, bruto); break;
                    case "shopee": resposta = Shopee(req, caminho, corpo); break;
                    case "banco": resposta = Banco(req.HttpMethod, caminho, corpo); break;
                    default: resposta = Json(404, new { erro = "rota desconhecida" }); break;
                }
            }
            catch (Exception ex)
            {
                resposta = Json(500, new { erro = ex.Message });
            }
            Console.WriteLine($"{req.HttpMethod} {req.Url.PathAndQuery} -> {resposta.status}");

            var bytes = Encoding.UTF8.GetBytes(resposta.conteudo);
            contexto.Response.StatusCode = resposta.status;
            contexto.Response.ContentType = resposta.tipo;
            contexto.Response.ContentLength64 = bytes.Length;
            contexto.Response.OutputStream.Write(bytes, 0, bytes.Length);
            contexto.Response.Close();
        }

        static (int, string, string) Json(int status, object corpo) => (status, "application/json; charset=utf-8", JsonConvert.SerializeObject(corpo));

        static (int, string, string) Token(string[] caminho, string corpo)
        {
            var json = JObject.Parse(string.IsNullOrEmpty(corpo) ? "{}" : corpo);
            switch (caminho.ElementAtOrDefault(1))
            {
                case "gerar":
                    int usuario = json.Value<int?>("cdUsuarioAdmin") ?? 0;
                    if (usuario <= 0)
                        return Json(400, new { ResponseStatus = false, ResponseMessage = "Usuário não informado" });
                    string token = Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('=').Replace('+', '-').Replace('/', '_') + "." + usuario;
                    Tokens[token] = DateTime.UtcNow.Add(ValidadeToken);
                    return Json(200, new { ResponseStatus = true, ResponseMessage = "Token gerado", UserToken = token });
                case "validar":
                    string recebido = json.Value<string>("token") ?? string.Empty;
                    if (Tokens.TryGetValue(recebido, out DateTime validade) && validade > DateTime.UtcNow)
                        return Json(200, new { ResponseStatus = true, ResponseMessage = "Token válido", UserToken = recebido });
                    return Json(401, new { ResponseStatus = false, ResponseMessage = "Token inválido ou expirado" });
                default:
                    return Json(404, new { ResponseStatus = false, ResponseMessage = "Ação desconhecida" });
            }
        }

        static JArray LerDados(string arquivo) => JArray.Parse(File.ReadAllText(Path.Combine(Dados, arquivo)));

        static readonly XNamespace Nfe = "http://www.portalfiscal.inf.br/nfe";
        /// <summary>
        /// Only six states have a cUF code here, and any other UF gets "99". The real SEFAZ answers
        /// with the IBGE code of the queried state, and every state has one.
        /// </summary>
        static readonly Dictionary<string, string> CodigoUf = new Dictionary<string, string> { { "SP", "35" }, { "RJ", "33" }, { "MG", "31" }, { "PR", "41" }, { "SC", "42" }, { "RS", "43" } };

        // POST /sefaz/CadConsultaCadastro4: ConsCad (UF e CNPJ, CPF ou IE) dentro do envelope SOAP; responde retConsCad
        static (int, string, string) Sefaz(string corpo)
        {
            // This stub answers every UF at one address and asks for no client certificate. The
            // real SEFAZ web services have an endpoint per authorizing state and require the
            // caller's ICP-Brasil digital certificate on the connection.
            XNamespace soap = "http://www.w3.org/2003/05/soap-envelope";
            var infCons = XDocument.Parse(corpo).Descendants(Nfe + "infCons").Single();
            string uf = (string)infCons.Element(Nfe + "UF");
            var filtro = new[] { "CNPJ", "CPF", "IE" }.Select(n => infCons.Element(Nfe + n)).First(e => e != null);

            var contribuinte = LerDados("contribuintes.json").Children<JObject>()
                .FirstOrDefault(c => (string)c[filtro.Name.LocalName] == filtro.Value && (string)c["UF"] == uf);

            var ret = new XElement(Nfe + "infCons",
                new XElement(Nfe + "verAplic", "STANDIN-1.0"),
                new XElement(Nfe + "cStat", contribuinte == null ? "259" : "111"),
                new XElement(Nfe + "xMotivo", contribuinte == null ? "Rejeição: " + filtro.Name.LocalName + " da consulta não cadastrado como contribuinte na UF" : "Consulta cadastro com uma ocorrência"),
                new XElement(Nfe + "UF", uf),
                new XElement(Nfe + filtro.Name.LocalName, filtro.Value),
                new XElement(Nfe + "dhCons", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz")),
                new XElement(Nfe + "cUF", CodigoUf.TryGetValue(uf ?? "", out string cUf) ? cUf : "99"));
            if (contribuinte != null)
            {
                var ender = (JObject)contribuinte["ender"];
                // The stub always reports cSit 1 (enabled) for a contributor found in the file.
                // The real SEFAZ reports the contributor's actual status, including 0 for not
                // enabled.
                ret.Add(new XElement(Nfe + "infCad",
                    new XElement(Nfe + "IE", (string)contribuinte["IE"]),
                    new XElement(Nfe + "CNPJ", (string)contribuinte["CNPJ"]),
                    new XElement(Nfe + "UF", uf),
                    new XElement(Nfe + "cSit", "1"),
                    new XElement(Nfe + "xNome", (string)contribuinte["xNome"]),
                    contribuinte["dIniAtiv"] == null ? null : new XElement(Nfe + "dIniAtiv", (string)contribuinte["dIniAtiv"]),
                    new XElement(Nfe + "xRegApur", (string)contribuinte["xRegApur"]),
                    new XElement(Nfe + "ender", ender.Properties().Select(p => new XElement(Nfe + p.Name, (string)p.Value)))));
            }

            var envelope = new XElement(soap + "Envelope", new XElement(soap + "Body",
                new XElement((XNamespace)"http://www.portalfiscal.inf.br/nfe/wsdl/CadConsultaCadastro4" + "nfeResultMsg",
                    new XElement(Nfe + "retConsCad", new XAttribute("versao", "2.00"), ret))));
            return (200, "application/soap+xml; charset=utf-8", envelope.ToString(SaveOptions.DisableFormatting));
        }

        // GET /viacep/ws/{cep}/json/ e /viacep/ws/{cep}/xml/
        static (int, string, string) ViaCep(string[] caminho)
        {
            string cep = caminho.ElementAtOrDefault(2) ?? string.Empty;
            if (cep.Length != 8 || !cep.All(char.IsDigit))
                return (400, "text/html", "<h1>Http 400</h1><p>Verifique a sua URL (Bad Request)</p>");

            var encontrado = LerDados("ceps.json").Children<JObject>()
                .FirstOrDefault(c => c.Value<string>("cep").Replace("-", "") == cep);
            if (caminho.ElementAtOrDefault(3) == "xml")
            {
                var xml = new XElement("xmlcep", encontrado == null
                    ? new object[] { new XElement("erro", "true") }
                    : encontrado.Properties().Select(p => new XElement(p.Name, (string)p.Value)).ToArray<object>());
                return (200, "application/xml; charset=utf-8", "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + xml.ToString(SaveOptions.DisableFormatting));
            }
            return encontrado == null ? Json(200, new { erro = true }) : (200, "application/json; charset=utf-8", encontrado.ToString());
        }

        // POST /integracao/lormeRoIntegracaoEcommerce.asmx (SOAP 1.1): IntegracaoPDF(token, codigopedido, codigoEmpresa, Usuario)
        static (int, string, string) Integracao(string corpo)
        {
            XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
            XNamespace ws = "http://localhost/lormero.paginas/Externo/";
            var operacao = XDocument.Parse(corpo).Descendants(soap + "Body").Elements().First();
            Func<string, string> campo = nome => (string)operacao.Element(ws + nome);

            object resultado;
            if (operacao.Name != ws + "IntegracaoPDF")
                return (500, "text/xml; charset=utf-8", new XElement(soap + "Envelope", new XElement(soap + "Body", new XElement(soap + "Fault",
                    new XElement("faultcode", "soap:Client"), new XElement("faultstring", "Operação não disponível: " + operacao.Name.LocalName)))).ToString());
            if (string.IsNullOrEmpty(campo("token")))
                return (500, "text/xml; charset=utf-8", new XElement(soap + "Envelope", new XElement(soap + "Body", new XElement(soap + "Fault",
                    new XElement("faultcode", "soap:Client"), new XElement("faultstring", "Token não informado")))).ToString());

            string pasta = Path.Combine(PastaArquivos, "empresas", campo("codigoEmpresa"), "pedidos");
            Directory.CreateDirectory(pasta);
            string usuario = new string((campo("Usuario") ?? "").Select(c => char.IsLetterOrDigit(c) ? c : '_').ToArray());
            string arquivo = Path.Combine(pasta, ("PedidoVenda_" + campo("codigopedido") + "_" + usuario + ".pdf").ToLower());
            File.WriteAllBytes(arquivo, Pdf("Pedido de venda " + campo("codigopedido"), "Empresa: " + campo("codigoEmpresa"), "Usuario: " + campo("Usuario"),
                "Gerado em " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss")));
            resultado = arquivo;

            var envelope = new XElement(soap + "Envelope", new XElement(soap + "Body",
                new XElement(ws + "IntegracaoPDFResponse", new XElement(ws + "IntegracaoPDFResult", resultado))));
            return (200, "text/xml; charset=utf-8", envelope.ToString(SaveOptions.DisableFormatting));
        }

        /// <summary>Um PDF de uma página com as linhas de texto dadas.</summary>
        static byte[] Pdf(params string[] linhas)
        {
            string texto = "BT /F1 14 Tf 50 780 Td 18 TL " + string.Concat(linhas.Select(l => "(" + l.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") ' ")) + "ET";
            var objetos = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                "<< /Length " + texto.Length + " >>\nstream\n" + texto + "\nendstream"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var posicoes = new List<int>();
            for (int i = 0; i < objetos.Length; i++)
            {
                posicoes.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objetos[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objetos.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (int p in posicoes)
                pdf.Append(p.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objetos.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.GetEncoding("ISO-8859-1").GetBytes(pdf.ToString());
        }

        // POST /banco/boletos (registro), GET /banco/boletos/{nossoNumero}, POST /banco/boletos/{nossoNumero}/baixar
        static (int, string, string) Banco(string metodo, string[] caminho, string corpo)
        {
            string numero = caminho.ElementAtOrDefault(2);
            if (metodo == "POST" && caminho.Length == 2)
            {
                var pedido = JObject.Parse(corpo);
                var dados = JObject.Parse(File.ReadAllText(Path.Combine(Dados, "banco.json")));
                var convenio = dados["convenios"].FirstOrDefault(c => (string)c["numeroConvenio"] == (string)pedido["numeroConvenio"]);
                if (convenio == null)
                    return Json(400, new { mensagem = "Convênio não cadastrado: " + pedido["numeroConvenio"] });
                string carteira = (string)pedido["numeroCarteira"];
                if (!convenio["carteiras"].Any(c => (string)c == carteira))
                    return Json(400, new { mensagem = "Carteira não habilitada para o convênio: " + carteira });
                string nossoNumero = ((string)pedido["nossoNumero"] ?? "").PadLeft(17, '0');
                if (nossoNumero.Length != 17 || !nossoNumero.StartsWith((string)convenio["numeroConvenio"]) || !nossoNumero.All(char.IsDigit))
                    return Json(400, new { mensagem = "Nosso número inválido para o convênio: " + pedido["nossoNumero"] });
                if (!DateTime.TryParseExact((string)pedido["dataVencimento"], "dd.MM.yyyy", null, System.Globalization.DateTimeStyles.None, out DateTime vencimento))
                    return Json(400, new { mensagem = "Data de vencimento inválida" });
                decimal valor = (decimal)pedido["valorOriginal"];
                if (valor <= 0)
                    return Json(400, new { mensagem = "Valor do boleto deve ser maior que zero" });

                string codigo = CodigoDeBarras((string)dados["banco"], vencimento, valor, "000000" + nossoNumero + carteira);
                var boleto = new JObject
                {
                    ["numero"] = nossoNumero, ["numeroConvenio"] = convenio["numeroConvenio"], ["dataVencimento"] = pedido["dataVencimento"], ["valorOriginal"] = valor,
                    ["pagador"] = pedido["pagador"], ["codigoBarraNumerico"] = codigo, ["linhaDigitavel"] = LinhaDigitavel(codigo), ["situacao"] = "registrado",
                    ["dataRegistro"] = DateTime.Now.ToString("dd.MM.yyyy")
                };
                Boletos[nossoNumero] = boleto;
                return (201, "application/json; charset=utf-8", boleto.ToString(Formatting.None));
            }
            if (numero == null || !Boletos.TryGetValue(numero.PadLeft(17, '0'), out JObject registrado))
                return Json(404, new { mensagem = "Boleto não encontrado: " + numero });
            if (metodo == "GET" && caminho.Length == 3)
                return (200, "application/json; charset=utf-8", registrado.ToString(Formatting.None));
            if (metodo == "POST" && caminho.ElementAtOrDefault(3) == "baixar")
            {
                if ((string)registrado["situacao"] == "baixado")
                    return Json(409, new { mensagem = "Boleto já baixado: " + numero });
                registrado["situacao"] = "baixado";
                registrado["dataBaixa"] = DateTime.Now.ToString("dd.MM.yyyy");
                return (200, "application/json; charset=utf-8", registrado.ToString(Formatting.None));
            }
            return Json(404, new { mensagem = "Operação desconhecida" });
        }

        /// <summary>Código de barras de 44 posições: banco, moeda 9, DV (módulo 11), fator de vencimento, valor e campo livre.</summary>
        static string CodigoDeBarras(string banco, DateTime vencimento, decimal valor, string campoLivre)
        {
            int fator = (vencimento.Date - new DateTime(1997, 10, 7)).Days;
            if (fator > 9999)
                fator = (fator - 10000) % 9000 + 1000;
            string semDv = banco + "9" + fator.ToString("D4") + ((long)Math.Round(valor * 100)).ToString("D10") + campoLivre;
            int soma = 0, peso = 2;
            for (int i = semDv.Length - 1; i >= 0; i--)
            {
                soma += (semDv[i] - '0') * peso;
                peso = peso == 9 ? 2 : peso + 1;
            }
            int dv = 11 - soma % 11;
            if (dv == 0 || dv == 10 || dv == 11)
                dv = 1;
            return semDv.Substring(0, 4) + dv + semDv.Substring(4);
        }

        /// <summary>Linha digitável: três campos do campo livre com DV módulo 10, o DV geral e fator + valor.</summary>
        static string LinhaDigitavel(string codigo)
        {
            Func<string, string> comDv = campo =>
            {
                int soma = 0, peso = 2;
                for (int i = campo.Length - 1; i >= 0; i--)
                {
                    int produto = (campo[i] - '0') * peso;
                    soma += produto / 10 + produto % 10;
                    peso = peso == 2 ? 1 : 2;
                }
                return campo + (10 - soma % 10) % 10;
            };
            string campo1 = comDv(codigo.Substring(0, 4) + codigo.Substring(19, 5));
            string campo2 = comDv(codigo.Substring(24, 10));
            string campo3 = comDv(codigo.Substring(34, 10));
            return campo1.Substring(0, 5) + "." + campo1.Substring(5) + " " + campo2.Substring(0, 5) + "." + campo2.Substring(5) + " " +
                campo3.Substring(0, 5) + "." + campo3.Substring(5) + " " + codigo[4] + " " + codigo.Substring(5, 14);
        }

        // API do Mercado Livre
        static (int, string, string) MercadoLivre(HttpListenerRequest req, string[] caminho, string corpo, byte[] bruto)
        {
            var dados = JObject.Parse(File.ReadAllText(Path.Combine(Dados, "mercadolivre.json")));
            string token = (req.Headers["Authorization"] ?? "").Replace("Bearer ", "");
            var vendedor = dados["vendedores"].FirstOrDefault(v => (string)v["token"] == token);
            if (vendedor == null)
                return Json(401, new { message = "invalid access token", error = "unauthorized", status = 401 });

            // POST shipments/{id}/invoice_data: o nfeProc do envio
            if (caminho.ElementAtOrDefault(1) == "shipments" && caminho.ElementAtOrDefault(3) == "invoice_data" && req.HttpMethod == "POST")
            {
                var envio = dados["shipments"].FirstOrDefault(s => (string)s["id"] == caminho[2] && (long)s["user_id"] == (long)vendedor["user_id"]);
                if (envio == null)
                    return Json(404, new { message = "Shipment not found", error = "not_found", status = 404 });
                XDocument nfe;
                try { nfe = XDocument.Parse(corpo); }
                catch (Exception ex) { return Json(400, new { message = "Invalid XML: " + ex.Message, error = "bad_request", status = 400 }); }
                if (nfe.Root.Name != Nfe + "nfeProc" || nfe.Root.Element(Nfe + "NFe") == null || nfe.Root.Element(Nfe + "protNFe") == null)
                    return Json(400, new { message = "Invoice must be an nfeProc with NFe and protNFe", error = "bad_request", status = 400 });
                NotasDosEnvios[caminho[2]] = corpo;
                return Json(200, new { shipment_id = (long)envio["id"], fiscal_document = "saved", status = "invoiced" });
            }
            string recurso = caminho.ElementAtOrDefault(1), id = caminho.ElementAtOrDefault(2);
            long vendedorId = (long)vendedor["user_id"];
            if (recurso == "orders" && req.HttpMethod == "GET")
            {
                var pedido = dados["orders"].FirstOrDefault(o => (string)o["id"] == id && (long)o["seller_id"] == vendedorId);
                return pedido == null ? Json(404, new { message = "Order not found", error = "not_found", status = 404 }) : Json(200, pedido);
            }
            if (recurso == "shipments" && caminho.Length == 3 && req.HttpMethod == "GET")
            {
                var envio = dados["shipments"].FirstOrDefault(s => (string)s["id"] == id && (long)s["user_id"] == vendedorId);
                return envio == null ? Json(404, new { message = "Shipment not found", error = "not_found", status = 404 }) : Json(200, envio);
            }
            if (recurso == "items" && (req.HttpMethod == "GET" || req.HttpMethod == "PUT"))
            {
                var anuncio = (JObject)dados["items"].FirstOrDefault(i => (string)i["id"] == id && (long)i["seller_id"] == vendedorId);
                if (anuncio == null)
                    return Json(404, new { message = "Item with id " + id + " not found", error = "not_found", status = 404 });
                var variacoes = (anuncio["variations"] as JArray ?? new JArray()).Cast<JObject>().ToList();
                if (req.HttpMethod == "PUT")
                {
                    var alteracao = JObject.Parse(corpo);
                    if (alteracao["variations"] is JArray novas)
                    {
                        if (novas.Any(n => !variacoes.Any(v => (long)v["id"] == (long)n["id"])))
                            return Json(400, new { message = "Variation not found in item " + id, error = "validation_error", status = 400 });
                        foreach (var n in novas)
                            QuantidadesAnuncios[id + "/" + (long)n["id"]] = (int)n["available_quantity"];
                    }
                    else if (alteracao["available_quantity"] != null && variacoes.Count == 0)
                        QuantidadesAnuncios[id] = (int)alteracao["available_quantity"];
                    else
                        return Json(400, new { message = "available_quantity must be set on the variations", error = "validation_error", status = 400 });
                }
                foreach (var v in variacoes)
                    if (QuantidadesAnuncios.TryGetValue(id + "/" + (long)v["id"], out int qtdVariacao))
                        v["available_quantity"] = qtdVariacao;
                if (QuantidadesAnuncios.TryGetValue(id, out int qtd))
                    anuncio["available_quantity"] = qtd;
                else if (variacoes.Count > 0)
                    anuncio["available_quantity"] = variacoes.Sum(v => (int)v["available_quantity"]);
                return Json(200, anuncio);
            }
            if (recurso == "pictures" && id == "items" && caminho.ElementAtOrDefault(3) == "upload" && req.HttpMethod == "POST")
                return Imagem(req.ContentType ?? "", bruto);
            return Json(404, new { message = "resource not found", error = "not_found", status = 404 });
        }

        // Imagem enviada em multipart/form-data no campo "file": aceita JPEG, PNG e GIF e devolve o id tirado do conteúdo
        static (int, string, string) Imagem(string tipoConteudo, byte[] bruto)
        {
            var latin1 = Encoding.GetEncoding("ISO-8859-1");
            int b = tipoConteudo.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (b < 0)
                return Json(400, new { message = "Content-Type must be multipart/form-data", error = "bad_request", status = 400 });
            string limite = "--" + tipoConteudo.Substring(b + 9).Trim('"');
            string texto = latin1.GetString(bruto);
            var parte = texto.Split(new[] { limite }, StringSplitOptions.None).FirstOrDefault(p => p.Contains("name=\"file\"") || p.Contains("name=file"));
            int inicio = parte?.IndexOf("\r\n\r\n") ?? -1;
            if (inicio < 0)
                return Json(400, new { message = "File is required", error = "bad_request", status = 400 });
            byte[] arquivo = latin1.GetBytes(parte.Substring(inicio + 4, parte.Length - inicio - 6));
            string formato = arquivo.Length > 3 && arquivo[0] == 0xFF && arquivo[1] == 0xD8 ? "jpg"
                : arquivo.Length > 3 && arquivo[0] == 0x89 && arquivo[1] == 'P' && arquivo[2] == 'N' && arquivo[3] == 'G' ? "png"
                : arquivo.Length > 3 && arquivo[0] == 'G' && arquivo[1] == 'I' && arquivo[2] == 'F' ? "gif" : null;
            if (formato == null)
                return Json(400, new { message = "File format not supported", error = "bad_request", status = 400, cause = new[] { "invalid_format" } });
            string id;
            using (var sha = SHA1.Create())
                id = BitConverter.ToString(sha.ComputeHash(arquivo)).Replace("-", "").Substring(0, 12).ToLower() + "-MLB";
            return Json(201, new { id, size = arquivo.Length, format = formato, variations = new[] { new { url = "http://127.0.0.1:8090/mercadolivre/pictures/" + id + "." + formato } } });
        }

        // API v2 da Shopee: token/get com partner_id, timestamp e sign = HMAC-SHA256(partner_key, partner_id + caminho + timestamp)
        static (int, string, string) Shopee(HttpListenerRequest req, string[] caminho, string corpo)
        {
            // Only the token exchange is served. Every other Shopee v2 path gets a 404 "Wrong
            // path." here, while the real API serves them.
            string caminhoApi = "/" + string.Join("/", caminho.Skip(1));
            if (caminhoApi != "/api/v2/auth/token/get" || req.HttpMethod != "POST")
                return Json(404, new { error = "error_not_found", message = "Wrong path." });
            var dados = JObject.Parse(File.ReadAllText(Path.Combine(Dados, "shopee.json")));
            string parceiroId = req.QueryString["partner_id"], timestamp = req.QueryString["timestamp"];
            var parceiro = dados["parceiros"].FirstOrDefault(p => (string)p["partner_id"] == parceiroId);
            if (parceiro == null)
                return Json(403, new { error = "error_auth", message = "Invalid partner_id." });
            if (!long.TryParse(timestamp, out long segundos) || Math.Abs(DateTimeOffset.UtcNow.ToUnixTimeSeconds() - segundos) > 300)
                return Json(403, new { error = "error_param", message = "Invalid timestamp." });
            string assinatura;
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes((string)parceiro["partner_key"])))
                assinatura = BitConverter.ToString(hmac.ComputeHash(Encoding.UTF8.GetBytes(parceiroId + caminhoApi + timestamp))).Replace("-", "").ToLower();
            if (assinatura != req.QueryString["sign"])
                return Json(403, new { error = "error_sign", message = "Wrong sign." });
            var pedido = JObject.Parse(string.IsNullOrEmpty(corpo) ? "{}" : corpo);
            string code = (string)pedido["code"], loja = (string)pedido["shop_id"];
            if (!dados["lojas"].Any(l => (string)l["shop_id"] == loja && (string)l["code"] == code))
                return Json(403, new { error = "error_auth", message = "Invalid code." });
            Func<string> novoToken = () => Guid.NewGuid().ToString("N");
            return Json(200, new { access_token = novoToken(), refresh_token = novoToken(), expire_in = 14400, request_id = Guid.NewGuid().ToString("N"), error = "", message = "" });
        }
    }
}
