/*
 * Reads and writes payable accounts and their installments. Inserir and Alterar first write the
 * conta_pagar row from Valores and then call GravarParcelas, which walks ContaPagarVencimento and
 * inserts or updates each clsContaPagarVencimento under CodigoContaPagar; Excluir removes single
 * unpaid installments. Values are passed by position, so the nth element of each argument list is
 * bound to @pn, and in the queries a null parameter turns its condition off. An installment code
 * of int.MinValue marks one not yet inserted.
 */
using System;
using System.Collections;
using System.Data;

namespace egestao.Negocio
{
    /// <summary>Conta a pagar (conta_pagar) e as suas parcelas (conta_pagar_parcela).</summary>
    public class clsContaPagar : clsBase
    {
        public int CodigoContaPagar { get; set; } = int.MinValue;
        public int CodigoFornecedor { get; set; } = int.MinValue;
        public int CodigoContaContabil { get; set; } = int.MinValue;
        public int CodigoTipoDocumento { get; set; } = int.MinValue;
        public int CentroCusto { get; set; } = int.MinValue;
        public string NumeroDocumento { get; set; }
        public DateTime DataEmissao { get; set; }
        public DateTime DataDespesa { get; set; }
        public decimal ValorTotal { get; set; }
        public string Observacao { get; set; }
        /// <summary>Parcelas: clsContaPagarVencimento.</summary>
        public ArrayList ContaPagarVencimento { get; set; } = new ArrayList();

        /// <summary>
        /// Parcelas paginadas. Filtros usados: conta, fornecedor, conta contábil, datas de pagamento e de vencimento, pagas (true = só pagas,
        /// false = só em aberto), documento, banco, observação, tipo de documento e data da despesa.
        /// </summary>
        public DataSet Pesquisar(int cdContaPagar, int cdFornecedor, int cdContaContabil, DateTime dataPagamentoDe, DateTime dataPagamentoAte,
            DateTime dataVencimentoDe, DateTime dataVencimentoAte, bool contaPaga, string documento, decimal cdContaBancaria, int buscaByValor,
            string credor, string busca, string filter, int pageSize, int page, string dataMovimentacao, bool movimentacaoBancariaJaLancada,
            string banco, string situacaoContaBancaria, string observacao, int cdTipoDocumento, bool contaAntecipada, bool dividaAnterior,
            int cdGrupoLancamento, int tipoAtualizacaoDivida, DateTime dataEmissaoDivida, DateTime dataDespesa)
        {
            // Arguments bind in order @p0 to @p12: documento is @p8 and must equal nr_documento,
            // banco is @p9 and is compared with cd_banco as text, and observacao is @p10 and is
            // matched as a case-insensitive substring. fg_paga = @p7 has no null branch, so every
            // call picks either paid or open installments. Paginacao is appended after the ORDER
            // BY, whose tie-breaker on the installment code keeps pages stable when several
            // installments share a due date.
            return Consultar(@"SELECT v.cd_conta_pagar_parcela, v.cd_conta_pagar, c.nr_documento, v.nr_parcela, v.vlr_parcela, v.dt_parcela, v.fg_paga, v.dt_pagamento,
                    v.cd_tipo_documento, v.cd_banco, c.cd_fornecedor
                FROM conta_pagar_parcela v JOIN conta_pagar c ON c.cd_conta_pagar = v.cd_conta_pagar
                WHERE (@p0::int IS NULL OR c.cd_conta_pagar = @p0) AND (@p1::int IS NULL OR c.cd_fornecedor = @p1) AND (@p2::int IS NULL OR c.cd_conta_contabil = @p2)
                  AND (@p3::timestamp IS NULL OR v.dt_pagamento >= @p3) AND (@p4::timestamp IS NULL OR v.dt_pagamento <= @p4)
                  AND (@p5::timestamp IS NULL OR v.dt_parcela >= @p5) AND (@p6::timestamp IS NULL OR v.dt_parcela <= @p6)
                  AND v.fg_paga = @p7 AND (coalesce(@p8, '') = '' OR c.nr_documento = @p8) AND (coalesce(@p9, '') = '' OR v.cd_banco::text = @p9)
                  AND (coalesce(@p10, '') = '' OR c.ds_observacao ILIKE '%' || @p10 || '%') AND (@p11::int IS NULL OR v.cd_tipo_documento = @p11)
                  AND (@p12::timestamp IS NULL OR c.dt_despesa = @p12)
                ORDER BY v.dt_parcela, v.cd_conta_pagar_parcela" + Paginacao(pageSize, page),
                cdContaPagar, cdFornecedor, cdContaContabil, dataPagamentoDe, dataPagamentoAte, dataVencimentoDe, dataVencimentoAte, contaPaga, documento, banco,
                observacao, cdTipoDocumento, dataDespesa);
        }

        /// <summary>Contas a pagar, uma linha por parcela, com o documento do fornecedor (cnpjcpf); exibirParcelaPaga também traz as pagas.</summary>
        public DataTable Pesquisar(int cdFornecedor, int cdContaContabil, DateTime dataPagamentoDe, DateTime dataPagamentoAte, DateTime dataVencimentoDe,
            DateTime dataVencimentoAte, bool exibirParcelaPaga, int cdContaPagar, string documento, int cdTipoDocumento)
        {
            // @p6 OR NOT v.fg_paga makes exibirParcelaPaga = true return every installment and
            // false only the open ones. The LEFT JOIN keeps accounts without a matching supplier,
            // with the supplier columns null, and cnpjcpf prefers the CNPJ and falls back to the
            // CPF.
            return Consultar(@"SELECT c.cd_conta_pagar, c.nr_documento, c.dt_emissao, c.dt_despesa, c.vlr_total, c.ds_observacao, c.cd_usuario, c.cd_fornecedor,
                    c.cd_conta_contabil, c.cd_tipo_documento, c.cd_centro_custo, f.nr_inscricao_estadual,
                    coalesce(f.nr_cnpj, f.nr_cpf) AS cnpjcpf, f.ds_razao_social, f.ds_nome_fantasia, v.cd_conta_pagar_parcela, v.nr_parcela AS nr_numero, v.vlr_parcela,
                    v.dt_parcela, v.fg_paga
                FROM conta_pagar c JOIN conta_pagar_parcela v ON v.cd_conta_pagar = c.cd_conta_pagar LEFT JOIN fornecedor f ON f.cd_fornecedor = c.cd_fornecedor
                WHERE (@p0::int IS NULL OR c.cd_fornecedor = @p0) AND (@p1::int IS NULL OR c.cd_conta_contabil = @p1)
                  AND (@p2::timestamp IS NULL OR v.dt_pagamento >= @p2) AND (@p3::timestamp IS NULL OR v.dt_pagamento <= @p3)
                  AND (@p4::timestamp IS NULL OR v.dt_parcela >= @p4) AND (@p5::timestamp IS NULL OR v.dt_parcela <= @p5)
                  AND (@p6 OR NOT v.fg_paga) AND (@p7::int IS NULL OR c.cd_conta_pagar = @p7) AND (coalesce(@p8, '') = '' OR c.nr_documento = @p8)
                  AND (@p9::int IS NULL OR v.cd_tipo_documento = @p9)
                ORDER BY c.cd_conta_pagar DESC, v.dt_parcela",
                cdFornecedor, cdContaContabil, dataPagamentoDe, dataPagamentoAte, dataVencimentoDe, dataVencimentoAte, exibirParcelaPaga, cdContaPagar,
                documento, cdTipoDocumento).Tables[0];
        }

        private object[] Valores(int cdUsuario)
        {
            // Element order fixes the bindings: CodigoContaPagar is @p0, used only in the UPDATE's
            // WHERE, and cdUsuario is @p10; the INSERT starts at @p1.
            return new object[] { CodigoContaPagar, CodigoFornecedor, CodigoContaContabil, CodigoTipoDocumento, CentroCusto, NumeroDocumento, DataEmissao,
                DataDespesa, ValorTotal, Observacao, cdUsuario };
        }

        public void Inserir(int cdUsuario)
        {
            // The RETURNING code is stored before GravarParcelas runs, because each installment
            // row is written with CodigoContaPagar as its account.
            CodigoContaPagar = Convert.ToInt32(Escalar(@"INSERT INTO conta_pagar (cd_fornecedor, cd_conta_contabil, cd_tipo_documento, cd_centro_custo, nr_documento,
                    dt_emissao, dt_despesa, vlr_total, ds_observacao, cd_usuario)
                VALUES (@p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10) RETURNING cd_conta_pagar", Valores(cdUsuario)));
            GravarParcelas();
        }

        /// <summary>Altera a conta; parcelas com código são alteradas, as sem código são incluídas.</summary>
        public void Alterar(int cdUsuario)
        {
            // coalesce keeps the current supplier, ledger account, document type and cost center
            // when the bound value is null, while the document number, dates, total, notes and
            // user are always overwritten. A zero row count means no account has that code, and
            // the exception is raised before any installment is touched.
            if (Executar(@"UPDATE conta_pagar SET cd_fornecedor = coalesce(@p1, cd_fornecedor), cd_conta_contabil = coalesce(@p2, cd_conta_contabil),
                    cd_tipo_documento = coalesce(@p3, cd_tipo_documento), cd_centro_custo = coalesce(@p4, cd_centro_custo), nr_documento = @p5, dt_emissao = @p6,
                    dt_despesa = @p7, vlr_total = @p8, ds_observacao = @p9, cd_usuario = @p10
                WHERE cd_conta_pagar = @p0", Valores(cdUsuario)) == 0)
                throw new Exception("Conta a pagar não encontrada");
            // Installments removed from the list are not deleted here; only Excluir deletes them.
            GravarParcelas();
        }

        private void GravarParcelas()
        {
            foreach (clsContaPagarVencimento parcela in ContaPagarVencimento)
            {
                // The account code comes from this object, not from the installment's own
                // CodigoContaPagar, so both branches attach the installment to the account being
                // saved.
                var valores = new object[] { parcela.CodigoContaPagarParcela, CodigoContaPagar, parcela.NumeroParcela, parcela.CodigoTipoDocumento, parcela.CodigoBanco,
                    parcela.ValorParcela, parcela.DataParcela };
                // The insert runs through Executar and does not read the new code back, so
                // CodigoContaPagarParcela stays int.MinValue after saving. The update also
                // requires cd_conta_pagar = @p1, so an installment code that belongs to another
                // account changes nothing.
                if (parcela.CodigoContaPagarParcela == int.MinValue)
                    Executar(@"INSERT INTO conta_pagar_parcela (cd_conta_pagar, nr_parcela, cd_tipo_documento, cd_banco, vlr_parcela, dt_parcela)
                        VALUES (@p1, @p2, @p3, @p4, @p5, @p6)", valores);
                else
                    Executar(@"UPDATE conta_pagar_parcela SET nr_parcela = @p2, cd_tipo_documento = @p3, cd_banco = @p4, vlr_parcela = @p5, dt_parcela = @p6
                        WHERE cd_conta_pagar_parcela = @p0 AND cd_conta_pagar = @p1", valores);
            }
        }

        /// <summary>Exclui uma parcela ainda não paga.</summary>
        public void Excluir(int cdContaPagar, int cdParcela, int cdUsuario)
        {
            // NOT fg_paga keeps paid installments in place, and a zero count covers both a wrong
            // pair of codes and an already paid installment, reported with one message.
            if (Executar("DELETE FROM conta_pagar_parcela WHERE cd_conta_pagar = @p0 AND cd_conta_pagar_parcela = @p1 AND NOT fg_paga", cdContaPagar, cdParcela) == 0)
                throw new Exception("Parcela não encontrada ou já paga");
        }
    }

    /// <summary>
    /// One installment of clsContaPagar.ContaPagarVencimento; a CodigoContaPagarParcela of
    /// int.MinValue makes GravarParcelas insert it, and any other value makes it update that row.
    /// </summary>
    public class clsContaPagarVencimento : clsBase
    {
        public int CodigoContaPagarParcela { get; set; } = int.MinValue;
        public int CodigoContaPagar { get; set; } = int.MinValue;
        public string NumeroParcela { get; set; }
        public int CodigoTipoDocumento { get; set; } = int.MinValue;
        public int CodigoBanco { get; set; } = int.MinValue;
        public decimal ValorParcela { get; set; }
        public DateTime DataParcela { get; set; }
    }
}
