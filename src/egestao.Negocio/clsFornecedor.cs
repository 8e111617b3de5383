/*
 * Searches, inserts and updates suppliers. Both searches share SELECT_FORNECEDOR and differ only
 * in their WHERE: the paged one matches names as substrings, the other matches every field
 * exactly. CNPJ and CPF pass through Documento both when stored and when searched, so documents
 * are compared as digits only. Inserir and Alterar write the supplier row first and then save each
 * clsEndereco in Endereco under Codigo, which cascades to its people and phones.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;

namespace egestao.Negocio
{
    public class clsFornecedor : clsBase
    {
        public int Codigo { get; set; } = int.MinValue;
        public string RazaoSocial { get; set; }
        public string NomeFantasia { get; set; }
        public string IE { get; set; }
        public string CPF { get; set; }
        public string CNPJ { get; set; }
        public int ContaContabil { get; set; } = int.MinValue;
        public int CodigoCondicaoFaturamento { get; set; } = int.MinValue;
        public int CodigoPais { get; set; } = int.MinValue;
        public DateTime DataInicioContrato { get; set; }
        public DateTime DataTermino { get; set; }
        public bool AceitaPix { get; set; }
        public decimal PercentualDolar { get; set; }
        /// <summary>clsEndereco, com as suas pessoas e telefones.</summary>
        public ArrayList Endereco { get; set; } = new ArrayList();

        /// <summary>
        /// The trailing space separates the FROM clause from the WHERE text that each search
        /// appends; the LEFT JOINs keep suppliers that have no ledger account, cost center, billing
        /// condition or country.
        /// </summary>
        private const string SELECT_FORNECEDOR = @"SELECT f.cd_fornecedor, f.ds_razao_social, f.ds_nome_fantasia, f.nr_cnpj, f.nr_cpf, f.nr_inscricao_estadual, f.fg_aceita_pix,
                f.cd_tipo_fornecedor, f.dt_inicio_contrato, f.dt_termino, f.vlr_mensal_contrato, f.ind_status_fornecedor, f.cd_usuario,
                c.cd_conta_contabil, c.nr_conta_contabil, c.ds_conta_contabil, c.cd_tipo_conta_contabil, cc.cd_centro_custo, cc.ds_centro_custo,
                cf.cd_condicao_faturamento, cf.ds_condicao_faturamento, pa.cd_pais, pa.ds_pais
            FROM fornecedor f LEFT JOIN conta_contabil c ON c.cd_conta_contabil = f.cd_conta_contabil LEFT JOIN centro_custo cc ON cc.cd_centro_custo = f.cd_centro_custo
                LEFT JOIN condicao_faturamento cf ON cf.cd_condicao_faturamento = f.cd_condicao_faturamento LEFT JOIN pais pa ON pa.cd_pais = f.cd_pais ";

        /// <summary>Fornecedores paginados; int.MinValue e "" não filtram.</summary>
        public DataSet Pesquisar(int codigo, string razaoSocial, string nomeFantasia, string cnpj, string cpf, int pageSize, int pageNumber,
            string sortExpression, int cdTipoFornecedor)
        {
            // Pagination follows an ORDER BY that ends on cd_fornecedor, so suppliers with the
            // same razão social keep a fixed order across pages.
            return Consultar(SELECT_FORNECEDOR + @"WHERE (@p0::int IS NULL OR f.cd_fornecedor = @p0)
                  AND (coalesce(@p1, '') = '' OR f.ds_razao_social ILIKE '%' || @p1 || '%') AND (coalesce(@p2, '') = '' OR f.ds_nome_fantasia ILIKE '%' || @p2 || '%')
                  AND (coalesce(@p3, '') = '' OR f.nr_cnpj = @p3) AND (coalesce(@p4, '') = '' OR f.nr_cpf = @p4) AND (@p5::int IS NULL OR f.cd_tipo_fornecedor = @p5)
                ORDER BY f.ds_razao_social, f.cd_fornecedor" + Paginacao(pageSize, pageNumber),
                codigo, razaoSocial, nomeFantasia, Documento(cnpj), Documento(cpf), cdTipoFornecedor);
        }

        /// <summary>Fornecedor pelo CNPJ ou CPF (ou razão social, nome fantasia e inscrição estadual).</summary>
        public DataTable Pesquisar(string razaoSocial, string nomeFantasia, string inscricaoEstadual, string cnpj, string cpf)
        {
            // Every filled field has to match exactly; with all five empty or null, every supplier
            // is returned.
            return Consultar(SELECT_FORNECEDOR + @"WHERE (coalesce(@p0, '') = '' OR f.ds_razao_social = @p0) AND (coalesce(@p1, '') = '' OR f.ds_nome_fantasia = @p1)
                  AND (coalesce(@p2, '') = '' OR f.nr_inscricao_estadual = @p2) AND (coalesce(@p3, '') = '' OR f.nr_cnpj = @p3) AND (coalesce(@p4, '') = '' OR f.nr_cpf = @p4)
                ORDER BY f.cd_fornecedor", razaoSocial, nomeFantasia, inscricaoEstadual, Documento(cnpj), Documento(cpf)).Tables[0];
        }

        /// <summary>
        /// Keeps only digits, so '12.345-6' becomes '123456'. Null or blank input gives null, and
        /// input with no digits gives "", which the searches treat as no filter.
        /// </summary>
        private static string Documento(string documento) => string.IsNullOrWhiteSpace(documento) ? null : new string(documento.Where(char.IsDigit).ToArray());

        private object[] Valores(int cdUsuario)
        {
            // Element n binds to @pn: Codigo is @p0 for the UPDATE's WHERE, PercentualDolar is
            // @p12 and cdUsuario is @p13; the INSERT starts at @p1.
            return new object[] { Codigo, RazaoSocial, NomeFantasia, IE, Documento(CNPJ), Documento(CPF), ContaContabil, CodigoCondicaoFaturamento, CodigoPais,
                DataInicioContrato, DataTermino, AceitaPix, PercentualDolar, cdUsuario };
        }

        /// <summary>Insere o fornecedor com os seus endereços, pessoas e telefones.</summary>
        public void Inserir(int cdUsuario)
        {
            // The new code is stored before the addresses are saved, since each address is written
            // with it as cd_fornecedor and with int.MinValue as the client.
            Codigo = Convert.ToInt32(Escalar(@"INSERT INTO fornecedor (ds_razao_social, ds_nome_fantasia, nr_inscricao_estadual, nr_cnpj, nr_cpf, cd_conta_contabil,
                    cd_condicao_faturamento, cd_pais, dt_inicio_contrato, dt_termino, fg_aceita_pix, nr_perc_dolar, cd_usuario)
                VALUES (@p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13) RETURNING cd_fornecedor", Valores(cdUsuario)));
            foreach (clsEndereco endereco in Endereco)
                endereco.Gravar(int.MinValue, Codigo);
        }

        public void Alterar(int cdUsuario)
        {
            // Billing condition and country keep their current values when bound null, while the
            // ledger account and the other fields are overwritten. With no matching row the
            // exception is raised before any address is saved.
            if (Executar(@"UPDATE fornecedor SET ds_razao_social = @p1, ds_nome_fantasia = @p2, nr_inscricao_estadual = @p3, nr_cnpj = @p4, nr_cpf = @p5,
                    cd_conta_contabil = @p6, cd_condicao_faturamento = coalesce(@p7, cd_condicao_faturamento), cd_pais = coalesce(@p8, cd_pais),
                    dt_inicio_contrato = @p9, dt_termino = @p10, fg_aceita_pix = @p11, nr_perc_dolar = @p12, cd_usuario = @p13
                WHERE cd_fornecedor = @p0", Valores(cdUsuario)) == 0)
                throw new Exception("Fornecedor não encontrado");
            // Addresses with a code are updated and those without one are inserted; addresses
            // missing from the list stay in the table.
            foreach (clsEndereco endereco in Endereco)
                endereco.Gravar(int.MinValue, Codigo);
        }
    }
}
