/*
 * Handles a receivable and its instalments and the bank slip (boleto) tied to an instalment.
 * Inserir writes the receivable and then each clsContaReceberVencimento under the new code.
 * Pesquisar lists open instalments. AtualizaBoletoIndividual stores the slip data on an
 * instalment, including the billing address that VisualizarBoleto later reads for the payer.
 * VisualizarBoleto registers or re-reads the slip through the bank HTTP service named in
 * appSettings, saves the returned typeable line and renders HTML via MontaHtml.
 * solicitacaoBaixaBoleto asks the same service to cancel a slip and marks the matching
 * instalments.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;

namespace egestao.Negocio
{
    /// <summary>Conta a receber (conta_receber) e as suas parcelas (conta_receber_parcela).</summary>
    public partial class clsContaReceber : clsBase
    {
        /// <summary>
        /// Codes default to int.MinValue, the marker for an unset code.
        /// </summary>
        public int Codigo { get; set; } = int.MinValue;
        public int CodigoCliente { get; set; } = int.MinValue;
        public int PedidoVenda { get; set; } = int.MinValue;
        public int CodigoContaContabil { get; set; } = int.MinValue;
        public int CentroCusto { get; set; } = int.MinValue;
        public int CodigoTipoDocumento { get; set; } = int.MinValue;
        public string NumeroDocumento { get; set; }
        public DateTime DataEmissao { get; set; }
        public DateTime DataDespesa { get; set; }
        public decimal ValorTotal { get; set; }
        public string Observacao { get; set; }
        public string CodigoAutorizacao { get; set; }
        public string TID { get; set; }
        public string NSU { get; set; }
        /// <summary>Parcelas: clsContaReceberVencimento.</summary>
        public ArrayList ContaReceberVencimento { get; set; } = new ArrayList();

        /// <summary>Insere a conta e as suas parcelas; devolve o código.</summary>
        public int Inserir(int cdUsuario)
        {
            // Codigo is assigned before the loop because each instalment row needs it as
            // cd_conta_receber.
            Codigo = Convert.ToInt32(Escalar(@"INSERT INTO conta_receber (cd_cliente, cd_pedido_venda, cd_conta_contabil, cd_centro_custo, nr_documento, dt_emissao,
                    dt_despesa, vlr_total, ds_observacao, ds_codigo_autorizacao, ds_tid, ds_nsu, cd_usuario, cd_tipo_documento)
                VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13) RETURNING cd_conta_receber",
                CodigoCliente, PedidoVenda, CodigoContaContabil, CentroCusto, NumeroDocumento, DataEmissao, DataDespesa, ValorTotal, Observacao,
                CodigoAutorizacao, TID, NSU, cdUsuario, CodigoTipoDocumento));

            // Each element must be a clsContaReceberVencimento, or the cast throws. Slip columns
            // such as nosso número are not written here; AtualizaBoletoIndividual sets them later.
            foreach (clsContaReceberVencimento parcela in ContaReceberVencimento)
                Executar(@"INSERT INTO conta_receber_parcela (cd_conta_receber, nr_parcela, dt_parcela, vlr_parcela, fg_recebido, fg_documento_recebido,
                        nr_sequencial_baixa_titulo, cd_banco, cd_tipo_documento)
                    VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)",
                    Codigo, parcela.NumeroParcela, parcela.DataParcela, parcela.ValorParcela, parcela.Recebido, parcela.DocumentoRecebido,
                    parcela.SequencialBaixaTitulo, parcela.CodigoBanco, parcela.CodigoTipoDocumento);
            return Codigo;
        }
    }

    public partial class clsContaReceber
    {
        /// <summary>
        /// Parcelas em aberto (com a conta): filtros usados cliente, pedido de venda e nosso número; int.MinValue e "" não filtram.
        /// Ordena pelo nosso número (as parcelas com boleto primeiro).
        /// </summary>
        public DataSet Pesquisar(int codigoCliente, int cdContaReceber, DateTime emissaoDe, DateTime emissaoAte, DateTime vencimentoDe, DateTime vencimentoAte,
            DateTime recebimentoDe, DateTime recebimentoAte, bool recebidas, bool canceladas, string documento, int cdTipoDocumento, int cdBanco,
            string observacao, int pageSize, int page, string orderBy, int codigoPedido, int cdCentroCusto, DateTime despesaDe, DateTime despesaAte,
            bool antecipadas, bool negociadas, string nsu, int cdContaContabil, string nossoNumero, bool b27, bool b28, bool b29, int i30, int i31,
            int i32, int i33, DateTime d34, DateTime d35, int i36, bool b37, int i38, int i39, int i40, int i41)
        {
            // Within the same nosso número, instalments follow their due date. The page clause
            // from Paginacao(pageSize, page) is appended after the ORDER BY.
            return Consultar(@"SELECT p.cd_conta_receber_parcela, p.cd_conta_receber, p.nr_parcela, p.dt_parcela, p.vlr_parcela, p.nr_nosso_numero, p.dt_vencimento_boleto,
                    p.cd_banco, r.cd_cliente, r.cd_pedido_venda, r.nr_documento
                FROM conta_receber_parcela p JOIN conta_receber r ON r.cd_conta_receber = p.cd_conta_receber
                WHERE NOT p.fg_recebido AND (@p0::int IS NULL OR r.cd_cliente = @p0) AND (@p1::int IS NULL OR r.cd_pedido_venda = @p1)
                  AND (coalesce(@p2, '') = '' OR p.nr_nosso_numero = @p2)
                ORDER BY p.nr_nosso_numero, p.dt_parcela" + Paginacao(pageSize, page), codigoCliente, codigoPedido, nossoNumero);
        }

        /// <summary>Variação de carteira do banco de cobrança para a parcela.</summary>
        public DataTable SelecionaBoleto(int codigoBanco, int cdContaReceberParcela)
        {
            // Carteira data for a bank comes from the banco row alone. An unknown bank code
            // returns an empty table.
            return Consultar("SELECT b.ds_variacao_carteira, b.nr_carteira, b.nr_convenio FROM banco b WHERE b.cd_banco = @p0", codigoBanco).Tables[0];
        }

        /// <summary>Guarda na parcela o vencimento, o banco, o nosso número, o endereço de cobrança e a carteira do boleto.</summary>
        public void AtualizaBoletoIndividual(int cdContaReceberParcela, DateTime dataVencimento, int codigoBanco, string nossoNumero, int codigoEndereco,
            string variacaoCarteira, int cdTipoDocumento)
        {
            // A negative document type is replaced by int.MinValue, the class's unset marker.
            // coalesce keeps the stored cd_tipo_documento when @p6 arrives as null.
            Executar(@"UPDATE conta_receber_parcela SET dt_vencimento_boleto = @p1, cd_banco = @p2, nr_nosso_numero = @p3, cd_endereco_cobranca = @p4,
                    ds_variacao_carteira = @p5, cd_tipo_documento = coalesce(@p6, cd_tipo_documento)
                WHERE cd_conta_receber_parcela = @p0", cdContaReceberParcela, dataVencimento, codigoBanco, nossoNumero, codigoEndereco, variacaoCarteira,
                cdTipoDocumento < 0 ? int.MinValue : cdTipoDocumento);
        }

        /// <summary>
        /// Registra o boleto no banco (appSetting egestao.banco.url) e monta o seu HTML. Devolve "" quando deu certo, senão a mensagem de erro;
        /// retornoBoleto recebe a resposta do banco.
        /// </summary>
        public string VisualizarBoleto(int codigoBanco, int codigoCliente, DateTime dataVencimento, decimal valor, string nossoNumero, string variacaoCarteira,
            int cdContaReceberParcela, bool reimpressao, int i9, int cdContaReceber, int codigoEmpresa, bool b12, string pastaEmpresa, string caminhoLogo,
            string urlSistema, int i16, string caminhoFisicoEmpresas, int i18, string s19, ref string html, ref string retornoBoleto)
        {
            // Rows[0] throws when the bank code does not exist.
            DataRow banco = Consultar("SELECT * FROM banco WHERE cd_banco = @p0", codigoBanco).Tables[0].Rows[0];
            // The payer address is the instalment's billing address or, failing that, the
            // customer's lowest cd_endereco. Through the LEFT JOIN, a customer with no address
            // still yields a row with null address fields. A missing instalment throws on Rows[0].
            DataRow pagador = Consultar(@"SELECT c.ds_razao_social, coalesce(c.nr_cnpj, c.nr_cpf) AS documento, e.ds_endereco, e.nr_numero, e.ds_bairro, e.nr_cep, e.ds_cidade, e.ds_uf
                FROM conta_receber_parcela p JOIN conta_receber r ON r.cd_conta_receber = p.cd_conta_receber JOIN cliente c ON c.cd_cliente = r.cd_cliente
                    LEFT JOIN endereco e ON e.cd_endereco = coalesce(p.cd_endereco_cobranca, (SELECT min(cd_endereco) FROM endereco WHERE cd_cliente = c.cd_cliente))
                WHERE p.cd_conta_receber_parcela = @p0", cdContaReceberParcela).Tables[0].Rows[0];

            // The request body sent to the bank. The due date uses day.month.year with dots, and
            // the street and number are joined with ", ".
            var registro = new
            {
                numeroConvenio = banco.Field<string>("nr_convenio"),
                numeroCarteira = banco.Field<string>("nr_carteira"),
                numeroVariacaoCarteira = variacaoCarteira,
                nossoNumero,
                dataVencimento = dataVencimento.ToString("dd.MM.yyyy"),
                valorOriginal = valor,
                pagador = new
                {
                    numeroInscricao = pagador.Field<string>("documento"),
                    nome = pagador.Field<string>("ds_razao_social"),
                    endereco = pagador.Field<string>("ds_endereco") + ", " + pagador.Field<string>("nr_numero"),
                    bairro = pagador.Field<string>("ds_bairro"),
                    cep = pagador.Field<string>("nr_cep"),
                    cidade = pagador.Field<string>("ds_cidade"),
                    uf = pagador.Field<string>("ds_uf")
                }
            };
            // A reprint reads the already registered slip with GET instead of registering it
            // again.
            var (status, resposta) = reimpressao ? ConsultarBanco(nossoNumero) : ChamarBanco("POST", "boletos", JsonConvert.SerializeObject(registro));
            retornoBoleto = resposta;
            // Only 200 and 201 count as success. Otherwise the bank's "mensagem" field is
            // returned, and a body that is not a JSON object makes JObject.Parse throw.
            if (status != HttpStatusCode.OK && status != HttpStatusCode.Created)
                return "Boleto não registrado pelo banco: " + (string)JObject.Parse(resposta)["mensagem"];

            string linhaDigitavel = (string)JObject.Parse(resposta)["linhaDigitavel"];
            // The typeable line is saved on the instalment before the HTML is built, so it is
            // stored even if rendering fails.
            Executar("UPDATE conta_receber_parcela SET ds_linha_digitavel = @p1 WHERE cd_conta_receber_parcela = @p0", cdContaReceberParcela, linhaDigitavel);
            // The logo is the system URL followed by caminhoLogo, and is included only when
            // caminhoLogo is not empty.
            html = MontaHtml(banco, pagador, dataVencimento, valor, nossoNumero, linhaDigitavel, string.IsNullOrEmpty(caminhoLogo) ? null : urlSistema + caminhoLogo);
            return string.Empty;
        }

        /// <summary>Pede ao banco a baixa (cancelamento) do boleto e a registra na parcela.</summary>
        public void solicitacaoBaixaBoleto(int codigoBanco, string nossoNumero, int tipo)
        {
            // The bank is asked to write off the slip with an empty JSON object as the body. Here
            // only 200 is accepted, not 201.
            var (status, resposta) = ChamarBanco("POST", "boletos/" + nossoNumero + "/baixar", "{}");
            if (status != HttpStatusCode.OK)
                throw new Exception("Baixa recusada pelo banco: " + (string)JObject.Parse(resposta)["mensagem"]);
            // Marks every instalment carrying this nosso número at this bank, together with the
            // request time.
            Executar("UPDATE conta_receber_parcela SET fg_baixa_solicitada = true, dt_baixa_solicitada = now() WHERE nr_nosso_numero = @p0 AND cd_banco = @p1",
                nossoNumero, codigoBanco);
        }

        /// <summary>O boleto como o banco o tem hoje (linha digitável e situação).</summary>
        internal static (HttpStatusCode, string) ConsultarBanco(string nossoNumero) => ChamarBanco("GET", "boletos/" + nossoNumero, null);

        /// <summary>
        /// The appSetting and the resource are joined as plain text, so the configured base needs
        /// its trailing slash for "boletos/…" to form a valid path.
        /// </summary>
        private static (HttpStatusCode, string) ChamarBanco(string metodo, string recurso, string corpo)
            => ChamarServico(metodo, ConfigurationManager.AppSettings["egestao.banco.url"] + recurso, corpo);

        /// <summary>HTML do boleto: beneficiário, pagador, vencimento, valor, nosso número e linha digitável.</summary>
        internal static string MontaHtml(DataRow banco, DataRow pagador, DateTime vencimento, decimal valor, string nossoNumero, string linhaDigitavel, string logo)
        {
            // Loads the system configuration on every call to get the beneficiary name and CNPJ.
            var config = new clsConfiguracaoSistema();
            config.Carregar();
            var cultura = new CultureInfo("pt-BR");
            // Each value is converted with pt-BR culture and then HTML-encoded; null or DBNull
            // renders as an empty string. The amount uses pt-BR currency format, so 1234.5 shows
            // as R$ 1.234,50.
            Func<object, string> h = v => WebUtility.HtmlEncode(Convert.ToString(v, cultura));
            return "<html><head><meta charset=\"utf-8\"><style>body{font-family:sans-serif;font-size:12px}table{border-collapse:collapse;width:640px}" +
                "td{border:1px solid #000;padding:3px;vertical-align:top}small{display:block;font-size:9px}</style></head><body><form>" +
                (logo == null ? "" : "<img src=\"" + h(logo) + "\" height=\"40\">") +
                "<table><tr><td colspan=\"2\"><b>" + h(banco["ds_banco"]) + " | " + h(banco["nr_banco"]) + "</b></td><td colspan=\"2\"><b>" + h(linhaDigitavel) + "</b></td></tr>" +
                "<tr><td colspan=\"3\"><small>Beneficiário</small>" + h(config.RazaoSocialEmpresa) + " - CNPJ " + h(config.NumeroCnpj) + "</td>" +
                "<td><small>Vencimento</small>" + vencimento.ToString("dd/MM/yyyy") + "</td></tr>" +
                "<tr><td><small>Agência/Código do beneficiário</small>" + h(banco["nr_agencia"]) + " / " + h(banco["nr_conta"]) + "</td>" +
                "<td><small>Carteira</small>" + h(banco["nr_carteira"]) + "</td><td><small>Nosso número</small>" + h(nossoNumero) + "</td>" +
                "<td><small>Valor do documento</small>" + valor.ToString("C", cultura) + "</td></tr>" +
                "<tr><td colspan=\"4\"><small>Pagador</small>" + h(pagador["ds_razao_social"]) + " - " + h(pagador["documento"]) + "<br>" +
                h(pagador["ds_endereco"]) + ", " + h(pagador["nr_numero"]) + " - " + h(pagador["ds_bairro"]) + " - " + h(pagador["ds_cidade"]) + "/" + h(pagador["ds_uf"]) +
                " - CEP " + h(pagador["nr_cep"]) + "</td></tr></table></form></body></html>";
        }
    }

    /// <summary>
    /// Plain holder for one instalment. Only clsContaReceber.Inserir reads it, one INSERT per
    /// object.
    /// </summary>
    public class clsContaReceberVencimento : clsBase
    {
        public string NumeroParcela { get; set; }
        public DateTime DataParcela { get; set; }
        public decimal ValorParcela { get; set; }
        public bool Recebido { get; set; }
        public bool DocumentoRecebido { get; set; }
        public int SequencialBaixaTitulo { get; set; }
        /// <summary>
        /// int.MinValue is the unset marker for bank and document type.
        /// </summary>
        public int CodigoBanco { get; set; } = int.MinValue;
        public int CodigoTipoDocumento { get; set; } = int.MinValue;
    }
}
