/*
 * Builds the report and BI export queries of the business layer and runs them through Consultar,
 * inherited from clsBase. Most methods pass their arguments as positional parameters @p0, @p1… in
 * the order given after the SQL. Optional filters are written as "parameter IS NULL OR condition".
 * Documento and Data turn blank documents, and null or minimum dates, into nulls that switch such
 * a filter off. Paged exports append Paginacao after a fixed ORDER BY so every page is cut from a
 * stable order. The two multi-result methods first fill a session temp table of keys, and each
 * later SELECT in the same batch joins to it.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;

namespace egestao.Negocio
{
    /// <summary>
    /// Depends on clsBase for Consultar and Paginacao. Every query here goes through them, and no
    /// state is kept between calls apart from the Consolidado flag and the session temp tables.
    /// </summary>
    public class clsRelatorios : clsBase
    {
        /// <summary>
        /// Executa um comando no banco da empresa. Um comando no formato "procedimento arg1, arg2" (chamada de procedimento)
        /// é executado como SELECT * FROM procedimento(arg1, arg2).
        /// </summary>
        public DataTable ExecutarComandoString(string comando)
        {
            // Recognises a procedure call: an optional "exec" prefix, an identifier and
            // whitespace, then the argument text. Singleline lets the arguments span several
            // lines. For example, "exec fn_saldo 3, 'A'" becomes "SELECT * FROM fn_saldo(3, 'A')".
            // A bare name with no arguments has no whitespace after Trim and is run unchanged.
            // comando must not be null, because Trim is called on it first.
            Match chamada = Regex.Match(comando.Trim(), @"^(?:exec\s+)?([a-z_][a-z0-9_]*)\s+(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            // Leaves ordinary statements as they are. When the first word is select, with, insert,
            // update or delete, the text is not treated as a call. So "SELECT * FROM produto"
            // reaches Consultar untouched.
            if (chamada.Success && !Regex.IsMatch(chamada.Groups[1].Value, "^(select|with|insert|update|delete)$", RegexOptions.IgnoreCase))
                comando = "SELECT * FROM " + chamada.Groups[1].Value + "(" + chamada.Groups[2].Value + ")";
            // Only the first result set is returned, so a batch producing several tables yields
            // just the first one.
            return Consultar(comando).Tables[0];
        }

        /// <summary>Consolida as empresas coligadas.</summary>
        public bool Consolidado { get; set; }

        /// <summary>Saldo liberado (nr_saldo) do produto no inventário; sem estoque, nenhuma linha.</summary>
        public DataTable PesquisarSaldo(string codigoRelatorio, string tipoSaldo, int cdProduto, int cdCategoriaProduto, int cdMarca, string nrLote, int cdInventario, string dsProduto, string ordenacao)
        {
            // Sums the quality-released quantity of the product's lots. A null inventory parameter
            // adds up every inventory. Grouping by the single cd_produto gives at most one row.
            return Consultar(@"SELECT cd_produto, sum(nr_quantidade_liberada_qualidade) AS nr_saldo FROM estoque_lote
                WHERE cd_produto = @p0 AND (@p1::int IS NULL OR cd_inventario = @p1) GROUP BY cd_produto", cdProduto, cdInventario).Tables[0];
        }

        /// <summary>
        /// Estoque líquido por produto e inventário: saldo atual, liberado e retido pela qualidade, carteira (pedidos em aberto),
        /// estoque líquido (liberado menos carteira), estoque mínimo e pedidos de compra a receber, com os dados do produto e do inventário.
        /// </summary>
        public DataSet RelatorioEstoqueLiquido(int cdProduto, int tipoConsulta, int cdInventario)
        {
            // saldo is grouped per product and inventory. carteira and compra are grouped per
            // product only, so every inventory row of a product repeats the same figures. For
            // example, liberada of 100 in one inventory and 40 in another, with a carteira of 30,
            // gives estoque_liquida of 70 and 10. Orders with status 4, 5 or 8 are left out of
            // carteira. compra counts ordered minus received quantity over all purchase lines.
            // Only products with lot rows appear, because saldo is the driving table of inner
            // joins.
            return Consultar(@"WITH saldo AS (
                    SELECT cd_produto, cd_inventario, sum(nr_quantidade) AS atual, sum(nr_quantidade_liberada_qualidade) AS liberada,
                        sum(nr_quantidade_retido_qualidade) AS retida, max(dt_entrada) AS ultima_entrada
                    FROM estoque_lote GROUP BY cd_produto, cd_inventario),
                carteira AS (
                    SELECT i.cd_produto, sum(i.nr_quantidade) AS quantidade FROM pedido_venda_produto i JOIN pedido_venda p ON p.cd_pedido_venda = i.cd_pedido_venda
                    WHERE p.ind_status_pedido_venda NOT IN (4, 5, 8) GROUP BY i.cd_produto),
                compra AS (
                    SELECT cd_produto, sum(nr_quantidade - nr_quantidade_recebida) AS quantidade FROM pedido_compra_produto GROUP BY cd_produto)
                SELECT s.ultima_entrada AS dt_ultima_entrada_estoque, s.atual::int AS nr_quantidade_atual, s.liberada::int AS nr_quantidade_liberada_qualidade,
                    s.retida::int AS nr_quantidade_retido_qualidade, coalesce(c.quantidade, 0)::int AS estoque_carteira,
                    (s.liberada - coalesce(c.quantidade, 0))::int AS estoque_liquida, p.nr_estoque_minimo::int AS nr_estoque_minimo,
                    coalesce(pc.quantidade, 0)::int AS quantidade_pedido_compra,
                    p.cd_produto, p.nr_codigo_produto, p.ds_produto, p.ds_codigo_barra, p.ind_tipo, p.vlr_preco_venda, p.vlr_custo_total, p.cd_unidade_medida,
                    u.ds_unidade_medida, p.vlr_peso_liquido, p.vlr_peso_bruto, p.cd_ncm, p.fg_produto_kit, p.fg_aplicativo,
                    i.cd_inventario, i.ds_inventario, i.ind_tipo_inventario
                FROM saldo s JOIN produto p ON p.cd_produto = s.cd_produto JOIN inventario i ON i.cd_inventario = s.cd_inventario
                    LEFT JOIN unidade_medida u ON u.cd_unidade_medida = p.cd_unidade_medida
                    LEFT JOIN carteira c ON c.cd_produto = s.cd_produto LEFT JOIN compra pc ON pc.cd_produto = s.cd_produto
                WHERE (@p0::int IS NULL OR s.cd_produto = @p0) AND (@p1::int IS NULL OR s.cd_inventario = @p1)
                ORDER BY p.ds_produto, i.cd_inventario", cdProduto, cdInventario);
        }

        /// <summary>Exportação de vendas para BI: uma linha por item de pedido; a empresa é a pasta informada.</summary>
        public DataTable RelatorioDisponibilizacaoDadosVendasBI(string cpf, string cnpj, DateTime? dataPedidoVendaDe, DateTime? dataPedidoVendaAte,
            string codigoProduto, string codigoPedidoVendaSite, string statusPedidoVenda, int pageNumber, int pageCount, string dsPasta)
        {
            // int.MinValue stays when no status text is given; it is the same value the other
            // methods here pass to mean "no filter".
            int status = int.MinValue;
            // The status name is parsed case-insensitively into eStatusPedidoVenda. A name that
            // does not parse gives -1, which is still bound as @p6 and compared with
            // ind_status_pedido_venda.
            if (!string.IsNullOrEmpty(statusPedidoVenda))
                status = Enum.TryParse(statusPedidoVenda, true, out clsPedidoVenda.eStatusPedidoVenda valor) ? (int)valor : -1;

            // Produces one row per order item. empresa echoes dsPasta (@p7), and empresacoligada
            // is always a null text. The end date adds one day with a strict "<", so a whole
            // calendar day is covered. valordescontotal is unit price times quantity minus the net
            // item value: for example, 10 × 3 − 27 = 3. Blank cpf, cnpj, product code or site
            // order compare as '' through coalesce and do not filter.
            DataTable dt = Consultar(@"SELECT @p7 AS empresa, NULL::text AS empresacoligada, coalesce(c.nr_cnpj, c.nr_cpf) AS documentocliente, c.ds_razao_social AS razaosocial,
                    c.ds_nome_fantasia AS nomefantasia, e.ds_nome AS nomeexecutivoconta, f.ds_condicao_faturamento AS condicaofaturamento,
                    t.ds_tipo_documento AS formapagamento, p.nr_ordem_compra AS ordemcompradocliente, p.ind_status_pedido_venda,
                    pr.nr_codigo_produto AS codigoproduto, pr.ds_produto AS descricaoproduto, CASE WHEN i.fg_brinde THEN 'S' ELSE 'N' END AS bonificado,
                    p.nr_pedido_ecommerce AS pedidovendasite, tp.ds_tipo_produto AS tipoproduto, m.ds_marca AS marca, cp.ds_categoria_produto AS categoriaproduto,
                    b.ds_benchmark AS subcategoriaproduto, p.cd_pedido_venda AS codigopedidovenda, i.nr_quantidade::int AS quantidadesolicitada,
                    i.nr_quantidade_reserva_wms::int AS quantidadeatendida, i.vlr_unitario AS valorunitario, i.nr_perc_desconto_pedido AS percentualdescontonopedido,
                    i.nr_perc_desconto_cliente AS percentualdescontocliente, i.nr_perc_desconto AS percentualdescontoadicional,
                    i.vlr_unitario * i.nr_quantidade - i.vlr_produto AS valordescontototal, i.vlr_produto AS valortotalliquido,
                    p.dt_inclusao AS datapedido, p.dt_entrega AS dataentregasolicitada, p.dt_emissao_faturamento AS datafaturamento
                FROM pedido_venda p JOIN pedido_venda_produto i ON i.cd_pedido_venda = p.cd_pedido_venda JOIN cliente c ON c.cd_cliente = p.cd_cliente
                    JOIN produto pr ON pr.cd_produto = i.cd_produto LEFT JOIN executivo_conta e ON e.cd_executivo_conta = p.cd_executivo_conta
                    LEFT JOIN condicao_faturamento f ON f.cd_condicao_faturamento = p.cd_condicao_faturamento
                    LEFT JOIN tipo_documento t ON t.cd_tipo_documento = p.cd_tipo_documento LEFT JOIN tipo_produto tp ON tp.cd_tipo_produto = pr.cd_tipo_produto
                    LEFT JOIN marca m ON m.cd_marca = pr.cd_marca LEFT JOIN categoria_produto cp ON cp.cd_categoria_produto = pr.cd_categoria_produto
                    LEFT JOIN benchmark b ON b.cd_benchmark = pr.cd_benchmark
                WHERE (coalesce(@p0, '') = '' OR c.nr_cpf = @p0) AND (coalesce(@p1, '') = '' OR c.nr_cnpj = @p1)
                  AND (@p2::timestamp IS NULL OR p.dt_inclusao >= @p2) AND (@p3::timestamp IS NULL OR p.dt_inclusao < @p3::timestamp + interval '1 day')
                  AND (coalesce(@p4, '') = '' OR pr.nr_codigo_produto = @p4) AND (coalesce(@p5, '') = '' OR p.nr_pedido_ecommerce = @p5)
                  AND (@p6::int IS NULL OR p.ind_status_pedido_venda = @p6)
                ORDER BY p.cd_pedido_venda, i.cd_pedido_venda_produto" + Paginacao(pageCount, pageNumber),
                Documento(cpf), Documento(cnpj), Data(dataPedidoVendaDe), Data(dataPedidoVendaAte), codigoProduto, codigoPedidoVendaSite, status, dsPasta).Tables[0];

            // Adds the status name as a column after the query, because the name comes from the C#
            // enum rather than from the database.
            dt.Columns.Add("statusdopedidodevenda", typeof(string));
            // Each row's numeric status is cast to eStatusPedidoVenda and written with ToString. A
            // number the enum does not define comes out as its digits.
            foreach (DataRow dr in dt.Rows)
                dr["statusdopedidodevenda"] = ((clsPedidoVenda.eStatusPedidoVenda)dr.Field<int>("ind_status_pedido_venda")).ToString();
            return dt;
        }

        /// <summary>Exportação financeira para BI: parcelas a receber (tipo "R") e a pagar (tipo "P").</summary>
        public DataTable RelatorioDisponibilizacaoDadosFinanceiroBI(string cpf, string cnpj, DateTime? dataEmissaoDe, DateTime? dataEmissaoAte,
            DateTime? dataPrevistaDe, DateTime? dataPrevistaAte, DateTime? dataRealizadaDe, DateTime? dataRealizadaAte, DateTime? dataDespesaDe,
            DateTime? dataDespesaAte, string formaPagamento, int? cdPedidoVenda, int? cdPedidoCompra, string tipoConta, int pageNumber, int pageCount, string dsPasta)
        {
            // Stacks receivable installments (tipo 'R') and payable installments (tipo 'P') with
            // UNION ALL, so the column names come from the first branch by position. Filters apply
            // to the combined rows x. Date upper bounds here are plain "<=" on the stored value,
            // with no day added. codigopedidocompra is null for receivables and codigopedidovenda
            // is null for payables, so filtering on one order code drops the other kind. tipoConta
            // uses only its first letter, upper-cased: "receber" gives 'R'. The null in slot 14
            // keeps dsPasta at @p15.
            return Consultar(@"SELECT * FROM (
                    SELECT @p15 AS empresa, 'R' AS tipo, coalesce(c.nr_cnpj, c.nr_cpf) AS documentofiscal, c.ds_razao_social AS razaosocial, c.ds_nome_fantasia AS nomefantasia,
                        t.ds_tipo_documento AS formapagamento, cc.ds_centro_custo AS centrodecusto, ct.ds_conta_contabil AS contacontabil, ban.ds_banco AS bancoefetivacao,
                        CASE WHEN v.fg_recebido THEN 'S' ELSE 'N' END AS liquidado, r.nr_documento AS numerodocumento, 'N' AS excluido,
                        r.cd_pedido_venda AS codigopedidovenda, NULL::int AS codigopedidocompra, v.vlr_parcela AS valorprevisto, v.vlr_recebido AS valorrealizado,
                        r.dt_despesa AS datadespesa, r.dt_emissao AS dataemissao, v.dt_parcela AS dataprevista, v.dt_recebimento AS datarealizada,
                        c.nr_cpf, c.nr_cnpj, v.cd_tipo_documento
                    FROM conta_receber r JOIN conta_receber_parcela v ON v.cd_conta_receber = r.cd_conta_receber JOIN cliente c ON c.cd_cliente = r.cd_cliente
                        LEFT JOIN tipo_documento t ON t.cd_tipo_documento = v.cd_tipo_documento LEFT JOIN centro_custo cc ON cc.cd_centro_custo = r.cd_centro_custo
                        LEFT JOIN conta_contabil ct ON ct.cd_conta_contabil = r.cd_conta_contabil LEFT JOIN banco ban ON ban.cd_banco = v.cd_banco
                    UNION ALL
                    SELECT @p15, 'P', coalesce(f.nr_cnpj, f.nr_cpf), f.ds_razao_social, f.ds_nome_fantasia, t.ds_tipo_documento, cc.ds_centro_custo, ct.ds_conta_contabil,
                        ban.ds_banco, CASE WHEN v.fg_paga THEN 'S' ELSE 'N' END, p.nr_documento, 'N', NULL::int, p.cd_pedido_compra, v.vlr_parcela, v.vlr_pago,
                        p.dt_despesa, p.dt_emissao, v.dt_parcela, v.dt_pagamento, f.nr_cpf, f.nr_cnpj, v.cd_tipo_documento
                    FROM conta_pagar p JOIN conta_pagar_parcela v ON v.cd_conta_pagar = p.cd_conta_pagar LEFT JOIN fornecedor f ON f.cd_fornecedor = p.cd_fornecedor
                        LEFT JOIN tipo_documento t ON t.cd_tipo_documento = v.cd_tipo_documento LEFT JOIN centro_custo cc ON cc.cd_centro_custo = p.cd_centro_custo
                        LEFT JOIN conta_contabil ct ON ct.cd_conta_contabil = p.cd_conta_contabil LEFT JOIN banco ban ON ban.cd_banco = v.cd_banco) x
                WHERE (coalesce(@p0, '') = '' OR x.nr_cpf = @p0) AND (coalesce(@p1, '') = '' OR x.nr_cnpj = @p1)
                  AND (@p2::timestamp IS NULL OR x.dataemissao >= @p2) AND (@p3::timestamp IS NULL OR x.dataemissao <= @p3)
                  AND (@p4::timestamp IS NULL OR x.dataprevista >= @p4) AND (@p5::timestamp IS NULL OR x.dataprevista <= @p5)
                  AND (@p6::timestamp IS NULL OR x.datarealizada >= @p6) AND (@p7::timestamp IS NULL OR x.datarealizada <= @p7)
                  AND (@p8::timestamp IS NULL OR x.datadespesa >= @p8) AND (@p9::timestamp IS NULL OR x.datadespesa <= @p9)
                  AND (coalesce(@p10, '') = '' OR x.formapagamento = @p10) AND (@p11::int IS NULL OR x.codigopedidovenda = @p11)
                  AND (@p12::int IS NULL OR x.codigopedidocompra = @p12) AND (coalesce(@p13, '') = '' OR x.tipo = upper(left(@p13, 1)))
                ORDER BY x.dataprevista, x.numerodocumento" + Paginacao(pageCount, pageNumber),
                Documento(cpf), Documento(cnpj), Data(dataEmissaoDe), Data(dataEmissaoAte), Data(dataPrevistaDe), Data(dataPrevistaAte), Data(dataRealizadaDe),
                Data(dataRealizadaAte), Data(dataDespesaDe), Data(dataDespesaAte), formaPagamento, cdPedidoVenda, cdPedidoCompra, tipoConta, null, dsPasta).Tables[0];
        }

        /// <summary>Exportação de faturamento para BI: uma linha por item das notas fiscais dos pedidos faturados.</summary>
        public DataTable RelatorioDisponibilizacaoDadosFaturamentoBI(string cpf, string cnpj, DateTime? dataEmissaoDe, DateTime? dataEmissaoAte,
            string codigoProduto, string codigoPedidoVendaSite, string tipoMovimentacao, int pageNumber, int pageCount, string dsPasta)
        {
            // Only orders that have a billing emission date are listed, one row per item. The
            // invoice is left-joined, so an order without one shows 'Pendente', 'Saída', and its
            // emission date as datainclusaoregistro. Number, series and model are cut from fixed
            // positions of the 44-digit NF-e access key. tipoMovimentacao is matched as a
            // case-insensitive prefix, so "ent" selects 'Entrada'. Weights and discount are
            // multiplied per item quantity.
            return Consultar(@"SELECT @p7 AS empresa, coalesce(n.dt_inclusao, p.dt_emissao_faturamento) AS datainclusaoregistro, p.dt_emissao_faturamento AS dataemissao, p.dt_inclusao AS datapedido,
                    CASE n.ind_situacao WHEN 2 THEN 'Autorizada' WHEN 3 THEN 'Cancelada' ELSE 'Pendente' END AS situacaonfe,
                    CASE WHEN n.fg_entrada THEN 'Entrada' ELSE 'Saída' END AS tipomovimentacaonfe, n.ds_chave_acesso AS chavenfe,
                    substr(n.ds_chave_acesso, 26, 9)::int AS numeronfe, substr(n.ds_chave_acesso, 23, 3) AS serienfe, substr(n.ds_chave_acesso, 21, 2) AS modelonfe,
                    c.cd_cliente AS codigocliente, c.ds_razao_social AS razaosocial, c.ds_nome_fantasia AS nomefantasia, coalesce(c.nr_cnpj, c.nr_cpf) AS documentofiscal,
                    c.nr_inscricao_estadual AS inscricaoestadual, en.ds_endereco AS enderecocliente, en.ds_bairro AS bairrocliente, en.nr_cep AS cepcliente,
                    en.ds_cidade AS municipiocliente, en.ds_uf AS ufcliente, e.ds_nome AS nomeexecutivocontas, tc.ds_tipo_cliente AS tipocliente,
                    t.ds_tipo_documento AS formapagamento, f.ds_condicao_faturamento AS condicaofaturamento, p.nr_pedido_ecommerce AS pedidovendasite,
                    p.cd_pedido_venda AS codigopedidovenda, pr.nr_codigo_produto AS codigoproduto, pr.ds_produto AS descricaoproduto, pr.cd_ncm::text AS ncm,
                    u.ds_unidade_medida AS unidademedida, pr.ds_codigo_barra AS codigodebarras, pr.cd_icms_origem_mercadoria::text AS origemmercadoria,
                    pr.vlr_peso_bruto * i.nr_quantidade AS pesobruto, pr.vlr_peso_liquido * i.nr_quantidade AS pesoliquido, i.nr_quantidade AS quantidade,
                    i.vlr_unitario AS valorunitario, i.vlr_unitario * i.nr_quantidade - i.vlr_produto AS valordesconto, i.vlr_produto AS valortotal,
                    pr.vlr_custo_total AS custounitario
                FROM pedido_venda p LEFT JOIN nota_fiscal_eletronica n ON n.cd_pedido_venda = p.cd_pedido_venda JOIN pedido_venda_produto i ON i.cd_pedido_venda = p.cd_pedido_venda
                    JOIN produto pr ON pr.cd_produto = i.cd_produto JOIN cliente c ON c.cd_cliente = p.cd_cliente
                    LEFT JOIN endereco en ON en.cd_endereco = p.cd_endereco_cliente LEFT JOIN executivo_conta e ON e.cd_executivo_conta = p.cd_executivo_conta
                    LEFT JOIN tipo_cliente tc ON tc.cd_tipo_cliente = c.cd_tipo_cliente LEFT JOIN tipo_documento t ON t.cd_tipo_documento = p.cd_tipo_documento
                    LEFT JOIN condicao_faturamento f ON f.cd_condicao_faturamento = p.cd_condicao_faturamento LEFT JOIN unidade_medida u ON u.cd_unidade_medida = pr.cd_unidade_medida
                WHERE p.dt_emissao_faturamento IS NOT NULL AND (coalesce(@p0, '') = '' OR c.nr_cpf = @p0) AND (coalesce(@p1, '') = '' OR c.nr_cnpj = @p1)
                  AND (@p2::timestamp IS NULL OR p.dt_emissao_faturamento >= @p2) AND (@p3::timestamp IS NULL OR p.dt_emissao_faturamento < @p3::timestamp + interval '1 day')
                  AND (coalesce(@p4, '') = '' OR pr.nr_codigo_produto = @p4) AND (coalesce(@p5, '') = '' OR p.nr_pedido_ecommerce = @p5)
                  AND (coalesce(@p6, '') = '' OR (CASE WHEN n.fg_entrada THEN 'Entrada' ELSE 'Saída' END) ILIKE @p6 || '%')
                ORDER BY p.cd_pedido_venda, i.cd_pedido_venda_produto" + Paginacao(pageCount, pageNumber),
                Documento(cpf), Documento(cnpj), Data(dataEmissaoDe), Data(dataEmissaoAte), codigoProduto, codigoPedidoVendaSite, tipoMovimentacao, dsPasta).Tables[0];
        }

        /// <summary>Exportação de clientes para BI: [0] clientes, [1] executivos, [2] endereços, [3] pessoas, [4] telefones.</summary>
        public DataSet RelatorioDisponibilizacaoDadosClientesBI(string razaoSocial, string nomeFantasia, string cpf, string cnpj, DateTime? dataCadastroDe,
            DateTime? dataCadastroAte, string tipoCliente, string grupoCliente, string pais, bool? ativo, int? cdCliente, string apuracaoFiscal,
            string regiaoCliente, int pageNumber, int pageCount)
        {
            // The temp table is created only once per session and truncated on each call, so
            // repeated calls on one connection start empty. Paging is applied to the list of
            // client codes, so the child result sets hold every executive, address, person and
            // phone of the clients on that page. ativo true keeps only clients that are not
            // blocked; null or false keeps all clients. The fiscal regime filter compares the text
            // label, where any code other than 0 or 2 reads 'Sem apuração'. Names match as
            // case-insensitive substrings.
            return Consultar(@"CREATE TEMP TABLE IF NOT EXISTS bi_cliente (cd_cliente int); TRUNCATE bi_cliente;
                INSERT INTO bi_cliente SELECT c.cd_cliente FROM cliente c LEFT JOIN tipo_cliente t ON t.cd_tipo_cliente = c.cd_tipo_cliente
                    LEFT JOIN regiao r ON r.cd_regiao = c.cd_regiao LEFT JOIN pais pa ON pa.cd_pais = c.cd_pais
                WHERE (coalesce(@p0, '') = '' OR c.ds_razao_social ILIKE '%' || @p0 || '%') AND (coalesce(@p1, '') = '' OR c.ds_nome_fantasia ILIKE '%' || @p1 || '%')
                  AND (coalesce(@p2, '') = '' OR c.nr_cpf = @p2) AND (coalesce(@p3, '') = '' OR c.nr_cnpj = @p3)
                  AND (@p4::timestamp IS NULL OR c.dt_inclusao >= @p4) AND (@p5::timestamp IS NULL OR c.dt_inclusao < @p5::timestamp + interval '1 day')
                  AND (coalesce(@p6, '') = '' OR t.ds_tipo_cliente = @p6) AND (coalesce(@p7, '') = '' OR pa.ds_pais = @p7)
                  AND (@p8::boolean IS NULL OR NOT @p8 OR NOT c.fg_bloqueado) AND (@p9::int IS NULL OR c.cd_cliente = @p9)
                  AND (coalesce(@p10, '') = '' OR r.ds_regiao = @p10)
                  AND (coalesce(@p11, '') = '' OR CASE c.ind_apuracao_fiscal WHEN 0 THEN 'Normal' WHEN 2 THEN 'Simples' ELSE 'Sem apuração' END = @p11)
                ORDER BY c.cd_cliente" + Paginacao(pageCount, pageNumber) + @";
                SELECT c.cd_cliente AS codigocliente, c.ds_razao_social AS razaosocial, c.ds_nome_fantasia AS nomefantasia, coalesce(c.nr_cnpj, c.nr_cpf) AS documentofiscal,
                    c.nr_inscricao_estadual AS inscricaoestadual, r.ds_regiao AS regiaocliente, t.ds_tipo_cliente AS tipocliente,
                    f.ds_condicao_faturamento AS condicaofaturamento, CASE c.ind_apuracao_fiscal WHEN 0 THEN 'Normal' WHEN 2 THEN 'Simples' ELSE 'Sem apuração' END AS apuracaofiscal,
                    pa.ds_pais AS pais, c.dt_inclusao AS datacadastro
                FROM cliente c JOIN bi_cliente b ON b.cd_cliente = c.cd_cliente LEFT JOIN tipo_cliente t ON t.cd_tipo_cliente = c.cd_tipo_cliente
                    LEFT JOIN regiao r ON r.cd_regiao = c.cd_regiao LEFT JOIN pais pa ON pa.cd_pais = c.cd_pais
                    LEFT JOIN condicao_faturamento f ON f.cd_condicao_faturamento = c.cd_condicao_faturamento ORDER BY c.cd_cliente;
                SELECT x.cd_cliente AS codigocliente, e.cd_executivo_conta AS codigoexecutivo, e.ds_nome AS ds_nome_executivo, e.ds_email AS emailexecutivo
                FROM cliente_executivo_conta x JOIN bi_cliente b ON b.cd_cliente = x.cd_cliente JOIN executivo_conta e ON e.cd_executivo_conta = x.cd_executivo_conta;
                SELECT en.cd_cliente AS codigocliente, en.cd_endereco AS codigoendereco, te.ds_tipo_endereco AS tipoendereco, en.ds_endereco AS descricaoendereco,
                    en.nr_numero AS numeroendereco, en.ds_complemento AS complementoendereco, en.ds_bairro AS bairroendereco, en.nr_cep AS cependereco,
                    en.ds_cidade AS cidadeendereco, en.ds_uf AS ufendereco
                FROM endereco en JOIN bi_cliente b ON b.cd_cliente = en.cd_cliente LEFT JOIN tipo_endereco te ON te.cd_tipo_endereco = en.cd_tipo_endereco;
                SELECT en.cd_cliente AS codigocliente, en.cd_endereco AS codigoendereco, p.cd_pessoa AS codigopessoa, p.ds_nome AS nomepessoa, p.ds_email AS emailpessoa,
                    ca.ds_cargo AS cargopessoa
                FROM pessoa p JOIN endereco en ON en.cd_endereco = p.cd_endereco JOIN bi_cliente b ON b.cd_cliente = en.cd_cliente LEFT JOIN cargo ca ON ca.cd_cargo = p.cd_cargo;
                SELECT en.cd_cliente AS codigocliente, en.cd_endereco AS codigoendereco, p.cd_pessoa AS codigopessoa, t.cd_telefone AS codigotelefone,
                    tt.ds_tipo_telefone AS tipotelefone, t.nr_ddi::text AS ddi_telefone, t.nr_ddd::text AS ddd_telefone, t.nr_telefone AS numerotelefone
                FROM telefone t JOIN pessoa p ON p.cd_pessoa = t.cd_pessoa JOIN endereco en ON en.cd_endereco = p.cd_endereco JOIN bi_cliente b ON b.cd_cliente = en.cd_cliente
                    LEFT JOIN tipo_telefone tt ON tt.cd_tipo_telefone = t.cd_tipo_telefone",
                razaoSocial, nomeFantasia, Documento(cpf), Documento(cnpj), Data(dataCadastroDe), Data(dataCadastroAte), tipoCliente, pais, ativo, cdCliente, regiaoCliente, apuracaoFiscal);
        }

        /// <summary>Exportação de estoque para BI: posição e custo por produto e inventário.</summary>
        public DataTable RelatorioDisponibilizacaoDadosEstoqueBI(string codigoProduto, string tipoProduto, string marca, string categoriaProduto,
            string produtoServico, string inventario, int pageNumber, int pageCount, string dsPasta)
        {
            // Aggregates lot quantities per product and inventory. quantidadereservada sums WMS
            // reservations of the product over all order items, regardless of inventory, so every
            // inventory row of a product shows the same number. custoestoque is unit cost times
            // the physical total: for example, 2.5 × 40 = 100. A product with no type counts as
            // 'Produto', and produtoServico is a case-insensitive prefix of that label.
            return Consultar(@"SELECT @p6 AS empresa, p.nr_codigo_produto AS codigoproduto, p.ds_produto AS descricaoproduto, tp.ds_tipo_produto AS tipoproduto,
                    m.ds_marca AS marca, cp.ds_categoria_produto AS categoriaproduto, b.ds_benchmark AS subcategoriaproduto,
                    CASE WHEN tp.fg_tipo_servico THEN 'Serviço' ELSE 'Produto' END AS tiporegistro, i.ds_inventario AS inventario,
                    sum(e.nr_quantidade) AS quantidadefisico, sum(e.nr_quantidade_retido_qualidade) AS quantidaderetidaqualidade,
                    coalesce((SELECT sum(r.nr_quantidade_reserva_wms) FROM pedido_venda_produto r WHERE r.cd_produto = p.cd_produto), 0) AS quantidadereservada,
                    p.vlr_preco_venda AS valorpadraoproduto, p.vlr_custo_total AS custoproduto, p.vlr_custo_total * sum(e.nr_quantidade) AS custoestoque,
                    p.vlr_preco_venda AS valorfinalproduto
                FROM estoque_lote e JOIN produto p ON p.cd_produto = e.cd_produto JOIN inventario i ON i.cd_inventario = e.cd_inventario
                    LEFT JOIN tipo_produto tp ON tp.cd_tipo_produto = p.cd_tipo_produto LEFT JOIN marca m ON m.cd_marca = p.cd_marca
                    LEFT JOIN categoria_produto cp ON cp.cd_categoria_produto = p.cd_categoria_produto LEFT JOIN benchmark b ON b.cd_benchmark = p.cd_benchmark
                WHERE (coalesce(@p0, '') = '' OR p.nr_codigo_produto = @p0) AND (coalesce(@p1, '') = '' OR tp.ds_tipo_produto = @p1)
                  AND (coalesce(@p2, '') = '' OR m.ds_marca = @p2) AND (coalesce(@p3, '') = '' OR cp.ds_categoria_produto = @p3)
                  AND (coalesce(@p4, '') = '' OR (CASE WHEN tp.fg_tipo_servico THEN 'Serviço' ELSE 'Produto' END) ILIKE @p4 || '%')
                  AND (coalesce(@p5, '') = '' OR i.ds_inventario = @p5)
                GROUP BY p.cd_produto, tp.ds_tipo_produto, tp.fg_tipo_servico, m.ds_marca, cp.ds_categoria_produto, b.ds_benchmark, i.cd_inventario, i.ds_inventario
                ORDER BY p.ds_produto, i.ds_inventario" + Paginacao(pageCount, pageNumber),
                codigoProduto, tipoProduto, marca, categoriaProduto, produtoServico, inventario, dsPasta).Tables[0];
        }

        /// <summary>
        /// Lançamentos a pagar do período (pelo vencimento), para a integração contábil: [0] as parcelas, [1] os anexos de cada conta.
        /// O documento filtra pelo CNPJ/CPF do fornecedor.
        /// </summary>
        public DataSet InformacoesFinanceiras(DateTime dataInicial, DateTime dataFinal, string documento)
        {
            // The temp table keeps the (account, installment) pairs due in the period, so the
            // installment SELECT and the attachment SELECT cover the same accounts. Attachments
            // are listed for any account with at least one installment in the period. The document
            // filter compares the digits-only value from Documento with the stored supplier CNPJ
            // or CPF as it is. The single configuration row supplies the taker through a CROSS
            // JOIN; if configuracao_sistema has no rows, no installments are returned. Dates are
            // emitted as DD/MM/YYYY text, and desconto and multa_juros are always zero.
            return Consultar(@"CREATE TEMP TABLE IF NOT EXISTS lancamento_periodo (cd_conta_pagar int, cd_conta_pagar_parcela int); TRUNCATE lancamento_periodo;
                INSERT INTO lancamento_periodo SELECT v.cd_conta_pagar, v.cd_conta_pagar_parcela
                    FROM conta_pagar_parcela v JOIN conta_pagar c ON c.cd_conta_pagar = v.cd_conta_pagar LEFT JOIN fornecedor f ON f.cd_fornecedor = c.cd_fornecedor
                    WHERE v.dt_parcela >= @p0 AND v.dt_parcela < @p1::timestamp + interval '1 day' AND (coalesce(@p2, '') = '' OR coalesce(f.nr_cnpj, f.nr_cpf) = @p2);
                SELECT v.cd_conta_pagar_parcela::bigint AS ""Codigo_Identificador_lancamento_unico"", c.cd_conta_pagar::bigint AS ""Codigo_Identificador_lancamento"",
                    coalesce(f.nr_cnpj, f.nr_cpf, '') AS identificador_prestador, coalesce(f.ds_razao_social, '') AS razao_social_prestador,
                    regexp_replace(cs.nr_cnpj, '[^0-9]', '', 'g') AS identificador_tomador, cs.ds_razao_social AS razao_social_tomador,
                    coalesce(cc.cd_centro_custo::text, '') AS cd_centro_custo, coalesce(cc.ds_centro_custo, '') AS ds_centro_custo, 'Débito' AS tipo_movimentacao,
                    to_char(v.dt_parcela, 'DD/MM/YYYY') AS data_vencimento, v.vlr_parcela AS valor_previsto, 0::numeric AS desconto, 0::numeric AS multa_juros,
                    coalesce(v.vlr_pago, 0) AS valor_efetivado, coalesce(to_char(v.dt_pagamento, 'DD/MM/YYYY'), '') AS data_efetivacao,
                    CASE WHEN v.fg_paga THEN 'Efetivado' ELSE 'Previsto' END AS status_lancamento, coalesce(v.cd_tipo_documento::text, '') AS codigo_tipo_documento,
                    '' AS codigo_pipefy, c.nr_documento AS documento_cliente, coalesce(c.ds_observacao, '') AS observacoes, coalesce(b.nr_banco, '') AS codigo_banco,
                    coalesce(b.nr_agencia, '') AS agencia, coalesce(b.nr_conta, '') AS conta_corrente, coalesce(ct.cd_conta_contabil::text, '') AS codigo_interno_conta_contabil,
                    coalesce(ct.nr_conta_contabil, '') AS codigo_conta_contabil, coalesce(ct.ds_conta_contabil, '') AS conta_contabil
                FROM lancamento_periodo l JOIN conta_pagar_parcela v ON v.cd_conta_pagar_parcela = l.cd_conta_pagar_parcela JOIN conta_pagar c ON c.cd_conta_pagar = l.cd_conta_pagar
                    LEFT JOIN fornecedor f ON f.cd_fornecedor = c.cd_fornecedor LEFT JOIN centro_custo cc ON cc.cd_centro_custo = c.cd_centro_custo
                    LEFT JOIN conta_contabil ct ON ct.cd_conta_contabil = c.cd_conta_contabil LEFT JOIN banco b ON b.cd_banco = v.cd_banco
                    CROSS JOIN (SELECT nr_cnpj, ds_razao_social FROM configuracao_sistema LIMIT 1) cs
                ORDER BY v.dt_parcela, v.cd_conta_pagar_parcela;
                SELECT a.cd_conta_pagar AS ""Codigo_Identificador_lancamento"", a.ds_nome AS ""Nome""
                FROM conta_pagar_anexo a WHERE a.cd_conta_pagar IN (SELECT cd_conta_pagar FROM lancamento_periodo) ORDER BY a.cd_conta_pagar_anexo",
                dataInicial, dataFinal, Documento(documento));
        }

        /// <summary>
        /// Parcelas a receber vencidas e não recebidas, com vencimento no período de referência (tipoOrdenacao 1: pelo valor, senão pelo cliente e vencimento);
        /// int.MinValue, DateTime.MinValue e "" não filtram.
        /// </summary>
        public DataSet PesquisarClientesInadimplentes(int cdCliente, DateTime dataReferenciaInicio, DateTime dataReferenciaFim, int cdExecutivoConta,
            string cdOcorrencia, int tipoOrdenacao, int cdTipoDocumento, int cdBanco)
        {
            // Keeps installments that are neither received nor pending write-off, and that fell
            // due before today. vlr_total is a window sum per client over the rows that pass the
            // filters. ds_ocorrencia counts whole days overdue: a due date 10 days ago gives "10
            // dia(s) em atraso". The lateral join takes the executive with the lowest code, or
            // nulls, so filtering by executive drops clients that have none. ORDER BY is chosen
            // from two fixed strings.
            return Consultar(@"SELECT c.cd_cliente, c.ds_razao_social, c.ds_nome_fantasia, p.dt_parcela AS dt_fatura, r.nr_documento AS fatura, p.nr_parcela AS nr_numero,
                    p.vlr_parcela AS vlr_fatura, sum(p.vlr_parcela) OVER (PARTITION BY c.cd_cliente) AS vlr_total, b.ds_banco, b.nr_banco, b.nr_conta, p.cd_banco,
                    p.cd_tipo_documento, x.cd_executivo_conta, x.ds_nome AS ds_executivo_conta,
                    (current_date - p.dt_parcela::date) || ' dia(s) em atraso' AS ds_ocorrencia
                FROM conta_receber_parcela p JOIN conta_receber r ON r.cd_conta_receber = p.cd_conta_receber JOIN cliente c ON c.cd_cliente = r.cd_cliente
                    LEFT JOIN banco b ON b.cd_banco = p.cd_banco
                    LEFT JOIN LATERAL (SELECT e.cd_executivo_conta, e.ds_nome FROM cliente_executivo_conta ce JOIN executivo_conta e ON e.cd_executivo_conta = ce.cd_executivo_conta
                        WHERE ce.cd_cliente = c.cd_cliente ORDER BY e.cd_executivo_conta LIMIT 1) x ON true
                WHERE NOT p.fg_recebido AND NOT p.fg_baixa_solicitada AND p.dt_parcela < current_date
                  AND (@p0::int IS NULL OR c.cd_cliente = @p0) AND (@p1::timestamp IS NULL OR p.dt_parcela >= @p1) AND (@p2::timestamp IS NULL OR p.dt_parcela <= @p2)
                  AND (@p3::int IS NULL OR x.cd_executivo_conta = @p3) AND (@p4::int IS NULL OR p.cd_tipo_documento = @p4) AND (@p5::int IS NULL OR p.cd_banco = @p5)
                ORDER BY " + (tipoOrdenacao == 1 ? "p.vlr_parcela DESC" : "c.ds_razao_social, p.dt_parcela"),
                cdCliente, dataReferenciaInicio, dataReferenciaFim, cdExecutivoConta, cdTipoDocumento, cdBanco);
        }

        /// <summary>
        /// Strips everything but digits, so "12.345-6" becomes "123456". Null, empty or whitespace
        /// input gives null, which disables the document filters.
        /// </summary>
        private static string Documento(string documento) => string.IsNullOrWhiteSpace(documento) ? null : Regex.Replace(documento, "[^0-9]", "");

        /// <summary>
        /// Boxes the date for binding, or returns null when it is missing or DateTime.MinValue,
        /// which disables the matching date filter.
        /// </summary>
        private static object Data(DateTime? data) => data == null || data == DateTime.MinValue ? null : (object)data.Value;

        /// <summary>Caixas (embalagens) do produto.</summary>
        public DataTable RetornaCaixasProduto(int cdProduto)
        {
            // Lists the product's packaging rows ordered by cd_embalagem; a product without
            // packaging gives an empty table.
            return Consultar("SELECT cd_embalagem, ds_embalagem, nr_capacidade, cd_produto, ds_codigo_barra_caixa FROM produto_embalagem WHERE cd_produto = @p0 ORDER BY cd_embalagem", cdProduto).Tables[0];
        }
    }
}
