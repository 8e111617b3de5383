/*
 * Handles storage and lookup of a customer record in the cliente table. The properties are the
 * in-memory image of that row. Inserir/InserirBack and Alterar write them through Valores(). Both
 * then call GravarDependentes, which rewrites the executive-of-account links and hands each
 * address to clsEndereco. carregar fills only part of the object back from the database. The
 * Pesquisar overloads return either a page of customers or a single customer with its type,
 * addresses and executives. VerificaFinanceiro totals the customer's open receivable instalments.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;

namespace egestao.Negocio
{
    public class clsCliente : clsBase
    {
        /// <summary>
        /// Stored as its integer value in ind_apuracao_fiscal, through the cast in Valores().
        /// </summary>
        public enum ApuracaoFiscal { Normal = 0, SemAPuracao = 1, Simples = 2 }

        /// <summary>
        /// Codes default to int.MinValue, the class's marker for an unset code.
        /// </summary>
        public int Codigo { get; set; } = int.MinValue;
        public string RazaoSocial { get; set; }
        public string NomeFantasia { get; set; }
        public string CNPJ { get; set; }
        public string CPF { get; set; }
        public string InscricaoEstadual { get; set; }
        public int CodigoRegiao { get; set; } = int.MinValue;
        public int TipoCliente { get; set; } = int.MinValue;
        public int IndTipo { get; set; }
        public string Observacoes { get; set; }
        public int CodigoContaContabil { get; set; } = int.MinValue;
        public int CentroCusto { get; set; } = int.MinValue;
        public int CondicaoFaturamento { get; set; } = int.MinValue;
        public short TipoDolar { get; set; }
        /// <summary>Colunas cd_executivo_conta e nr_perc_comissao.</summary>
        public DataTable ExecutivosConta { get; set; } = new DataTable();
        public bool VendaConsumo { get; set; }
        public bool NaoContribuinteICMS { get; set; }
        public ApuracaoFiscal ModeloApuracaoFiscal { get; set; }
        public int CodigoTransportadora { get; set; } = int.MinValue;
        public bool TipoFrete { get; set; }
        public string InscricaoMunicipal { get; set; }
        /// <summary>
        /// Of the properties from DataEmpresa down to ApresentaImpostoRecolhidoSubstituicaoNFe,
        /// only Bloqueado and Ativo feed Valores(). Inserir and Alterar therefore write none of the
        /// others.
        /// </summary>
        public DateTime DataEmpresa { get; set; }
        public int CodigoPais { get; set; } = int.MinValue;
        public int TipoAtividade { get; set; }
        public int Indexado { get; set; }
        public bool Bloqueado { get; set; }
        /// <summary>
        /// There is no separate active column: Valores() folds Ativo into fg_bloqueado. For
        /// example, Ativo = false with Bloqueado = false is stored as fg_bloqueado = true.
        /// </summary>
        public bool Ativo { get; set; } = true;
        public bool UtilizaEstoqueTerceirista { get; set; }
        public bool GeraBoletoBancario { get; set; }
        public bool PreFaturamento { get; set; }
        public bool UtilizaControleB2B { get; set; }
        public bool TomadorServico { get; set; }
        public bool RetemISS { get; set; }
        public bool NaoContribuinteICMSST { get; set; }
        public bool Terceirista { get; set; }
        public bool IsentoIPI { get; set; }
        public bool IsentoICMS { get; set; }
        public bool IsentoPisCofins { get; set; }
        public bool Laudo { get; set; }
        public bool Retencao { get; set; }
        public bool Puxada { get; set; }
        public bool FaturamentoMesSubsequente { get; set; }
        public bool EfetuaDescontoSTeIPI { get; set; }
        public bool EnviaProtesto { get; set; }
        public bool ApresentaImpostoRecolhidoSubstituicaoNFe { get; set; }
        /// <summary>clsEndereco, cada um com as suas pessoas e telefones.</summary>
        public ArrayList Endereco { get; set; } = new ArrayList();

        private object[] Valores()
        {
            return new object[] { Codigo, RazaoSocial, NomeFantasia, Documento(CNPJ), Documento(CPF), InscricaoEstadual, CodigoRegiao, TipoCliente, IndTipo, CodigoUsuario,
                Observacoes, CodigoContaContabil, CentroCusto, CondicaoFaturamento, TipoDolar, VendaConsumo, NaoContribuinteICMS, (int)ModeloApuracaoFiscal,
                CodigoTransportadora, TipoFrete, Bloqueado || !Ativo, InscricaoMunicipal, CodigoPais };
        }

        /// <summary>CPF e CNPJ guardados só com os dígitos.</summary>
        private static string Documento(string documento)
        {
            // Keeps only the digits, so "12.345.678/0001-90" becomes "12345678000190". Null, empty
            // or blank input yields null instead of an empty string.
            return string.IsNullOrWhiteSpace(documento) ? null : new string(documento.Where(char.IsDigit).ToArray());
        }

        /// <summary>Insere o cliente, os executivos de conta e os endereços com pessoas e telefones; devolve o código (0 se falhar).</summary>
        public int InserirBack()
        {
            // Codigo must be assigned here, before GravarDependentes, because every dependent row
            // is written with this code.
            Codigo = Convert.ToInt32(Escalar(@"INSERT INTO cliente (ds_razao_social, ds_nome_fantasia, nr_cnpj, nr_cpf, nr_inscricao_estadual, cd_regiao, cd_tipo_cliente, ind_tipo,
                    cd_usuario, ds_observacoes, cd_conta_contabil, cd_centro_custo, cd_condicao_faturamento, ind_tipo_dolar, fg_venda_consumo, fg_nao_contribuinte_icms,
                    ind_apuracao_fiscal, cd_transportadora, fg_frete, fg_bloqueado, nr_inscricao_municipal, cd_pais)
                VALUES (@p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19, @p20, @p21, @p22) RETURNING cd_cliente", Valores()));
            GravarDependentes();
            return Codigo;
        }

        /// <summary>Insere o cliente com endereços, pessoas, telefones e executivos de conta; devolve o código.</summary>
        public int Inserir() => InserirBack();

        public void Alterar()
        {
            // When @p2, @p21 or @p22 is null, the coalesce calls keep the stored fantasy name,
            // municipal registration and country. fg_bloqueado (@p20) is not in the SET list, so
            // an update leaves the block flag as stored. If no row matches @p0, the exception
            // fires before any dependent is touched.
            if (Executar(@"UPDATE cliente SET ds_razao_social = @p1, ds_nome_fantasia = coalesce(@p2, ds_nome_fantasia), nr_cnpj = @p3, nr_cpf = @p4, nr_inscricao_estadual = @p5,
                    cd_regiao = @p6, cd_tipo_cliente = @p7, ind_tipo = @p8, cd_usuario = @p9, ds_observacoes = @p10, cd_conta_contabil = @p11, cd_centro_custo = @p12,
                    cd_condicao_faturamento = @p13, ind_tipo_dolar = @p14, fg_venda_consumo = @p15, fg_nao_contribuinte_icms = @p16, ind_apuracao_fiscal = @p17,
                    cd_transportadora = @p18, fg_frete = @p19, nr_inscricao_municipal = coalesce(@p21, nr_inscricao_municipal), cd_pais = coalesce(@p22, cd_pais)
                WHERE cd_cliente = @p0", Valores()) == 0)
                throw new Exception("Cliente não encontrado");
            // Runs only after the UPDATE hit a row, so dependents are never written for an unknown
            // code.
            GravarDependentes();
        }

        /// <summary>
        /// Replaces all executive links with the rows of ExecutivosConta. An empty table leaves the
        /// customer with no executives, so callers must pass the full set each time. No delete is
        /// issued for addresses here; each one is just passed to Gravar.
        /// </summary>
        private void GravarDependentes()
        {
            Executar("DELETE FROM cliente_executivo_conta WHERE cd_cliente = @p0", Codigo);
            foreach (DataRow dr in ExecutivosConta.Rows)
            {
                // A DBNull commission converts to "" and is then stored as null. Any other text
                // goes through Convert.ToDecimal and throws if it is not a number.
                string comissao = Convert.ToString(dr["nr_perc_comissao"]);
                Executar("INSERT INTO cliente_executivo_conta (cd_cliente, cd_executivo_conta, nr_perc_comissao) VALUES (@p0, @p1, @p2)",
                    Codigo, Convert.ToInt32(dr["cd_executivo_conta"]), comissao == string.Empty ? (object)null : Convert.ToDecimal(comissao));
            }
            // Every element must be a clsEndereco, or the foreach cast throws.
            foreach (clsEndereco endereco in Endereco)
                endereco.Gravar(Codigo);
        }

        /// <summary>Um cliente pelo CPF ou CNPJ, ou pelo registro do aluno (os mesmos quatro resultados da busca por código).</summary>
        public DataSet Pesquisar(int cdCliente, string razaoSocial, string nomeFantasia, string inscricaoEstadual, string cpf, string cnpj, int cdExecutivoConta,
            bool somenteBloqueados, string registroAluno)
        {
            // A non-empty student registration overrides cdCliente. If no customer has that
            // registration, cdCliente becomes 0.
            if (!string.IsNullOrEmpty(registroAluno))
                cdCliente = Escalar("SELECT cd_cliente FROM cliente WHERE ds_registro_aluno = @p0", registroAluno) as int? ?? 0;
            // The target overload takes cnpj before cpf, the reverse of this method's signature,
            // which is why the two arguments appear swapped here.
            return Pesquisar(cdCliente, razaoSocial, nomeFantasia, inscricaoEstadual, cnpj, cpf, cdExecutivoConta, somenteBloqueados);
        }

        /// <summary>
        /// These credit fields are filled only by carregar. decimal.MinValue means the row had no
        /// credit value.
        /// </summary>
        public decimal ValorCredito { get; set; } = decimal.MinValue;
        public DateTime DataVerificaoCredito { get; set; }
        public bool CreditoVerificado { get; set; }
        public bool CreditoAprovado { get; set; }
        public bool RestricaoCaminhao { get; set; }

        /// <summary>Carrega os dados do cliente; IndexOutOfRangeException quando não existe.</summary>
        public void carregar(int codigoCliente)
        {
            // Only the columns below are copied. Every other property keeps whatever the object
            // already held, so an Alterar after carregar writes those values.
            DataRow dr = Consultar("SELECT * FROM cliente WHERE cd_cliente = @p0", codigoCliente).Tables[0].Rows[0];
            Codigo = codigoCliente;
            RazaoSocial = dr.Field<string>("ds_razao_social");
            NomeFantasia = dr.Field<string>("ds_nome_fantasia");
            CNPJ = dr.Field<string>("nr_cnpj");
            CPF = dr.Field<string>("nr_cpf");
            InscricaoEstadual = dr.Field<string>("nr_inscricao_estadual");
            // Null credit value, verification date and truck restriction become decimal.MinValue,
            // DateTime.MinValue and false. The two fg_credito flags and fg_bloqueado are read as
            // non-nullable, so a null there throws.
            ValorCredito = dr.Field<decimal?>("vlr_credito") ?? decimal.MinValue;
            DataVerificaoCredito = dr.Field<DateTime?>("dt_verificacao_credito") ?? DateTime.MinValue;
            CreditoVerificado = dr.Field<bool>("fg_credito_verificado");
            CreditoAprovado = dr.Field<bool>("fg_credito_aprovado");
            RestricaoCaminhao = dr.Field<bool?>("fg_restricao_caminhao") ?? false;
            Bloqueado = dr.Field<bool>("fg_bloqueado");
        }

        /// <summary>Valor em aberto das contas a receber do cliente e se há parcela vencida (inadimplente).</summary>
        public DataTable VerificaFinanceiro(int codigoCliente)
        {
            // Counts only instalments neither received nor under a write-off request. With no such
            // instalment, coalesce returns 0 and false. Example: open instalments of 100 and 50,
            // one due yesterday, give vlr_aberto 150 and fg_inadimplente true.
            return Consultar(@"SELECT coalesce(sum(p.vlr_parcela), 0) AS vlr_aberto, coalesce(bool_or(p.dt_parcela < current_date), false) AS fg_inadimplente
                FROM conta_receber_parcela p JOIN conta_receber r ON r.cd_conta_receber = p.cd_conta_receber
                WHERE r.cd_cliente = @p0 AND NOT p.fg_recebido AND NOT p.fg_baixa_solicitada", codigoCliente).Tables[0];
        }

        /// <summary>Clientes paginados: a coluna doc traz o CPF ou o CNPJ.</summary>
        public DataSet Pesquisar(string razaoSocial, string nomeFantasia, string inscricaoEstadual, string cpf, string cnpj, int cdRegiao, bool somenteBloqueados,
            int cdExecutivoConta, bool somenteAtivos, int cdTipoCliente, int cdTransportadora, string uf, int pageNumber, int pageCount, string sortExpression)
        {
            // Each filter is skipped when its parameter is null or empty. Names match
            // case-insensitively anywhere in the text through ILIKE. CPF and CNPJ must match
            // exactly after Documento strips the punctuation. Blocked-only (@p6) and active-only
            // (@p8) together exclude every row. doc shows the CNPJ when present, otherwise the
            // CPF. The clause from Paginacao is appended after the fixed order by name and code.
            return Consultar(@"SELECT c.cd_cliente, c.nr_perc_desconto, c.ds_razao_social, c.ds_nome_fantasia, c.nr_inscricao_estadual, c.ind_tipo_dolar, c.ds_observacoes,
                    c.cd_usuario, c.fg_venda_consumo, c.fg_nao_contribuinte_icms, c.ind_apuracao_fiscal, c.fg_frete, c.fg_restricao_caminhao, coalesce(c.nr_cnpj, c.nr_cpf) AS doc
                FROM cliente c
                WHERE (coalesce(@p0, '') = '' OR c.ds_razao_social ILIKE '%' || @p0 || '%') AND (coalesce(@p1, '') = '' OR c.ds_nome_fantasia ILIKE '%' || @p1 || '%')
                  AND (coalesce(@p2, '') = '' OR c.nr_inscricao_estadual = @p2) AND (coalesce(@p3, '') = '' OR c.nr_cpf = @p3) AND (coalesce(@p4, '') = '' OR c.nr_cnpj = @p4)
                  AND (@p5::int IS NULL OR c.cd_regiao = @p5) AND (NOT @p6 OR c.fg_bloqueado) AND (NOT @p8 OR NOT c.fg_bloqueado)
                  AND (@p7::int IS NULL OR EXISTS (SELECT 1 FROM cliente_executivo_conta e WHERE e.cd_cliente = c.cd_cliente AND e.cd_executivo_conta = @p7))
                  AND (@p9::int IS NULL OR c.cd_tipo_cliente = @p9) AND (@p10::int IS NULL OR c.cd_transportadora = @p10)
                  AND (coalesce(@p11, '') = '' OR EXISTS (SELECT 1 FROM endereco e WHERE e.cd_cliente = c.cd_cliente AND e.ds_uf = @p11))
                ORDER BY c.ds_razao_social, c.cd_cliente" + Paginacao(pageCount, pageNumber),
                razaoSocial, nomeFantasia, inscricaoEstadual, Documento(cpf), Documento(cnpj), cdRegiao, somenteBloqueados, cdExecutivoConta, somenteAtivos,
                cdTipoCliente, cdTransportadora, uf);
        }

        /// <summary>
        /// Um cliente: [0] o cliente; [1] o tipo do cliente; [2] os endereços; [3] os executivos de conta.
        /// Sem código, busca pelo CNPJ ou CPF.
        /// </summary>
        public DataSet Pesquisar(int cdCliente, string razaoSocial, string nomeFantasia, string inscricaoEstadual, string cnpj, string cpf, int cdExecutivoConta, bool somenteBloqueados)
        {
            // The session temp table is emptied on each call and then receives at most one code,
            // the lowest match. The four SELECTs all join on it, so with no match every table
            // comes back empty. Stored CPF/CNPJ must be digits only for the Documento-normalised
            // parameters to match.
            return Consultar(@"CREATE TEMP TABLE IF NOT EXISTS pesquisa_cliente (cd_cliente int); TRUNCATE pesquisa_cliente;
                INSERT INTO pesquisa_cliente SELECT c.cd_cliente FROM cliente c
                WHERE (@p0::int IS NULL OR c.cd_cliente = @p0) AND (coalesce(@p1, '') = '' OR c.ds_razao_social ILIKE '%' || @p1 || '%')
                  AND (coalesce(@p2, '') = '' OR c.ds_nome_fantasia ILIKE '%' || @p2 || '%') AND (coalesce(@p3, '') = '' OR c.nr_inscricao_estadual = @p3)
                  AND (coalesce(@p4, '') = '' OR c.nr_cnpj = @p4) AND (coalesce(@p5, '') = '' OR c.nr_cpf = @p5)
                  AND (@p6::int IS NULL OR EXISTS (SELECT 1 FROM cliente_executivo_conta e WHERE e.cd_cliente = c.cd_cliente AND e.cd_executivo_conta = @p6))
                  AND (NOT @p7 OR c.fg_bloqueado)
                ORDER BY c.cd_cliente LIMIT 1;
                SELECT c.* FROM cliente c JOIN pesquisa_cliente p ON p.cd_cliente = c.cd_cliente;
                SELECT t.* FROM cliente c JOIN pesquisa_cliente p ON p.cd_cliente = c.cd_cliente JOIN tipo_cliente t ON t.cd_tipo_cliente = c.cd_tipo_cliente;
                SELECT e.cd_endereco FROM endereco e JOIN pesquisa_cliente p ON p.cd_cliente = e.cd_cliente ORDER BY e.cd_endereco;
                SELECT x.ds_nome, x.cd_executivo_conta, x.ds_email, e.nr_perc_comissao FROM cliente_executivo_conta e JOIN pesquisa_cliente p ON p.cd_cliente = e.cd_cliente
                    JOIN executivo_conta x ON x.cd_executivo_conta = e.cd_executivo_conta ORDER BY x.cd_executivo_conta",
                cdCliente, razaoSocial, nomeFantasia, inscricaoEstadual, Documento(cnpj), Documento(cpf), cdExecutivoConta, somenteBloqueados);
        }
    }
}
