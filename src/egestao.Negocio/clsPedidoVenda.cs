/*
 * Reads and writes sales orders. Carregar fills the header properties from pedido_venda joined
 * with client, billing condition, document type and account executive, and builds one item object
 * per pedido_venda_produto row, with its product loaded. Inserir and Alterar both take their
 * parameters from Valores, and GravarItens then writes each item of PedidoVendaProduto under the
 * order code. Optional values use int.MinValue, decimal.MinValue or negative numbers to mean not
 * informed, and the writers turn these into SQL nulls. The remaining methods handle WMS picking
 * reserves, Mercado Livre status updates, deletion and paged searches.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;

namespace egestao.Negocio
{
    /// <summary>Pedido de venda: cabeçalho (pedido_venda) e itens (pedido_venda_produto).</summary>
    public class clsPedidoVenda : clsBase
    {
        /// <summary>Códigos de ind_status_pedido_venda.</summary>
        public enum eStatusPedidoVenda
        {
            /// <summary>
            /// The SQL in this class uses 5 for Faturado and 16 for AguardandoExpedicao as
            /// literals, so these numbers must not change.
            /// </summary>
            AguardandoAnalise = 1,
            Analisando = 2,
            Retornado = 3,
            Cancelado = 4,
            Faturado = 5,
            /// <summary>Em picking no WMS</summary>
            PIC = 6,
            /// <summary>Picking encerrado, aguardando retirada</summary>
            RLA = 7,
            inativo = 8,
            AguardandoExpedicao = 16
        }

        public enum eEcommerce { Todos = -1, Nao = 0, Sim = 1 }

        public enum eDolar { naoConvertido = 0, convertido = 1 }

        /// <summary>Laudo do pedido (PPLPLAG: picking em lote pelo aplicativo).</summary>
        public enum ePedidoVendaLaudo { SemLaudo = 0, PPLPLAG = 1 }

        /// <summary>Status do envio do pedido no Mercado Livre (pedido_venda.ind_status_meli).</summary>
        public enum eStatusMELI { Aguardando_Pagamento = 1, Aguardando_Envio = 2, Pronto_Para_Impressao = 3, Enviado = 4, Pronto_Envio = 5, Entregue = 6, Cancelado = 7 }

        /// <summary>
        /// Stays int.MinValue until Carregar or Inserir sets it. Alterar and the item writes use it
        /// as the order key.
        /// </summary>
        public int CodigoPedidoVenda { get; set; } = int.MinValue;
        public int CodigoCliente { get; set; } = int.MinValue;
        public string RazaoSocialCliente { get; set; }
        public string NomeFantasiaCliente { get; set; }
        public string CpfPv { get; set; }
        public string CnpjPv { get; set; }
        /// <summary>
        /// In these optional codes int.MinValue means not informed, and Carregar loads a NULL
        /// column as int.MinValue.
        /// </summary>
        public int CodigoExecutivoConta { get; set; } = int.MinValue;
        public string NomeExecutivoConta { get; set; }
        public int CodigoCondicaoFaturamento { get; set; } = int.MinValue;
        public string DescCondicaoFaturamento { get; set; }
        public int CodigoTipoDocumento { get; set; } = int.MinValue;
        public string DescricaoTipoDocumento { get; set; }
        public int CodigoEnderecoCliente { get; set; } = int.MinValue;
        public int CodigoPessoa { get; set; } = int.MinValue;
        public int CodigoTelefone { get; set; } = int.MinValue;
        public int CodigoCentroCustoPdv { get; set; } = int.MinValue;
        /// <summary>
        /// New orders start as AguardandoAnalise. IncluiReservaPickingWMS writes this property to
        /// the order, so it also serves as the status applied there.
        /// </summary>
        public eStatusPedidoVenda StatusPedidoVenda { get; set; } = eStatusPedidoVenda.AguardandoAnalise;
        public eDolar DolarFaturamento { get; set; }
        public eEcommerce Ecommerce { get; set; }
        public bool Liberado { get; set; }
        public bool LiberadoComercial { get; set; }
        public bool LiberadoFinanceiro { get; set; }
        public bool Impresso { get; set; }
        public bool Feira { get; set; }
        public DateTime DataEntrega { get; set; }
        public DateTime DataInclusao { get; set; }
        public decimal ValorTotal { get; set; }
        public int StatusPedidoMELI { get; set; } = int.MinValue;
        public string ObservacaoComercial { get; set; }
        /// <summary>
        /// Empty rather than null by default, and Carregar also maps a null nr_ordem_compra to
        /// empty.
        /// </summary>
        public string OrdemCompra { get; set; } = string.Empty;
        public string CodigoPropostaFornecedor { get; set; }
        public int StatusPickingWMS { get; set; }
        public int CodigoInventario { get; set; } = int.MinValue;
        public ePedidoVendaLaudo Laudo { get; set; }
        public int QtdeVolumes { get; set; } = int.MinValue;
        public int QuantidadeNotaFiscal { get; set; } = int.MinValue;
        public int CodigoEmbalagem { get; set; } = int.MinValue;
        public int CodigoEspecieNotaFiscal { get; set; } = int.MinValue;
        /// <summary>
        /// decimal.MinValue means not informed. Valores sends it as null, and Alterar then keeps
        /// the stored weight.
        /// </summary>
        public decimal PesoBrutoNotaFiscal { get; set; } = decimal.MinValue;
        /// <summary>Itens: Segmento.Terceirista.clsPedidoVendaProduto.</summary>
        public ArrayList PedidoVendaProduto { get; set; } = new ArrayList();

        /// <summary>Carrega o pedido e os seus itens; IndexOutOfRangeException quando o pedido não existe.</summary>
        public void Carregar(int codigoPedidoVenda)
        {
            DataSet ds = Consultar(@"SELECT p.*, c.nr_cpf, c.nr_cnpj, f.ds_condicao_faturamento, t.ds_tipo_documento, e.ds_nome AS ds_nome_executivo_conta
                FROM pedido_venda p LEFT JOIN cliente c ON c.cd_cliente = p.cd_cliente
                    LEFT JOIN condicao_faturamento f ON f.cd_condicao_faturamento = p.cd_condicao_faturamento
                    LEFT JOIN tipo_documento t ON t.cd_tipo_documento = p.cd_tipo_documento
                    LEFT JOIN executivo_conta e ON e.cd_executivo_conta = p.cd_executivo_conta
                WHERE p.cd_pedido_venda = @p0;
                SELECT * FROM pedido_venda_produto WHERE cd_pedido_venda = @p0 ORDER BY cd_pedido_venda_produto", codigoPedidoVenda);
            // Takes Rows[0] of the header result. The joins are LEFT, so a missing client, billing
            // condition, document type or executive leaves those columns null instead of dropping
            // the order.
            DataRow dr = ds.Tables[0].Rows[0];

            CodigoPedidoVenda = dr.Field<int>("cd_pedido_venda");
            // cd_cliente, the ind_ columns, the fg_ flags, dt_inclusao and valor_total are read as
            // non-nullable, so a NULL in any of them throws InvalidCastException.
            CodigoCliente = dr.Field<int>("cd_cliente");
            RazaoSocialCliente = dr.Field<string>("ds_razao_social_cliente");
            NomeFantasiaCliente = dr.Field<string>("ds_nome_fantasia_cliente");
            CpfPv = dr.Field<string>("nr_cpf");
            CnpjPv = dr.Field<string>("nr_cnpj");
            CodigoExecutivoConta = dr.Field<int?>("cd_executivo_conta") ?? int.MinValue;
            NomeExecutivoConta = dr.Field<string>("ds_nome_executivo_conta");
            CodigoCondicaoFaturamento = dr.Field<int?>("cd_condicao_faturamento") ?? int.MinValue;
            DescCondicaoFaturamento = dr.Field<string>("ds_condicao_faturamento");
            CodigoTipoDocumento = dr.Field<int?>("cd_tipo_documento") ?? int.MinValue;
            DescricaoTipoDocumento = dr.Field<string>("ds_tipo_documento");
            CodigoEnderecoCliente = dr.Field<int?>("cd_endereco_cliente") ?? int.MinValue;
            CodigoPessoa = dr.Field<int?>("cd_pessoa") ?? int.MinValue;
            CodigoTelefone = dr.Field<int?>("cd_telefone") ?? int.MinValue;
            CodigoCentroCustoPdv = dr.Field<int?>("cd_centro_custo") ?? int.MinValue;
            // The stored integer is cast without a check, so a code that eStatusPedidoVenda does
            // not declare, such as 9, becomes an unnamed enum value.
            StatusPedidoVenda = (eStatusPedidoVenda)dr.Field<int>("ind_status_pedido_venda");
            DolarFaturamento = (eDolar)dr.Field<int>("ind_dolar");
            Ecommerce = (eEcommerce)dr.Field<int>("ind_ecommerce");
            Liberado = dr.Field<bool>("fg_liberado");
            LiberadoComercial = dr.Field<bool>("fg_liberado_comercial");
            LiberadoFinanceiro = dr.Field<bool>("fg_liberado_financeiro");
            Impresso = dr.Field<bool>("fg_impresso");
            Feira = dr.Field<bool>("feira");
            DataEntrega = dr.Field<DateTime?>("dt_entrega") ?? DateTime.MinValue;
            DataInclusao = dr.Field<DateTime>("dt_inclusao");
            ValorTotal = dr.Field<decimal>("valor_total");
            ObservacaoComercial = dr.Field<string>("ds_observacao");
            OrdemCompra = dr.Field<string>("nr_ordem_compra") ?? string.Empty;
            CodigoPropostaFornecedor = dr.Field<string>("nr_codigo_proposta");
            StatusPickingWMS = dr.Field<int>("ind_status_picking_wms");
            CodigoInventario = dr.Field<int?>("cd_inventario") ?? int.MinValue;
            Laudo = (ePedidoVendaLaudo)dr.Field<int>("ind_laudo");
            QtdeVolumes = dr.Field<int?>("nr_qtde_volumes") ?? int.MinValue;
            QuantidadeNotaFiscal = dr.Field<int?>("nr_quantidade_nota_fiscal") ?? int.MinValue;
            CodigoEmbalagem = dr.Field<int?>("cd_embalagem") ?? int.MinValue;
            CodigoEspecieNotaFiscal = dr.Field<int?>("cd_especie_nota_fiscal") ?? int.MinValue;
            PesoBrutoNotaFiscal = dr.Field<decimal?>("nr_peso_bruto_nota_fiscal") ?? decimal.MinValue;

            // The item list is rebuilt from scratch: one item per pedido_venda_produto row, in
            // item-code order, each with its own product loaded by a separate clsProduto.Carregar
            // call.
            PedidoVendaProduto = new ArrayList();
            foreach (DataRow item in ds.Tables[1].Rows)
            {
                var produto = new Segmento.Terceirista.clsProduto();
                produto.Carregar(item.Field<int>("cd_produto"));
                // A null kit code falls back to the product's own code. An item of product 10 with
                // no kit gets CodigoProdutoKit 10, and GravarItens later saves 10, not null. A
                // null percentage, ICMS rate or pre-picking quantity loads as -1, which
                // GravarItens writes back as null.
                PedidoVendaProduto.Add(new Segmento.Terceirista.clsPedidoVendaProduto
                {
                    CodigoPedidoVenda = CodigoPedidoVenda,
                    Produto = produto,
                    CodigoProdutoKit = item.Field<int?>("cd_produto_kit") ?? produto.CodigoProduto,
                    Quantidade = item.Field<decimal>("nr_quantidade"),
                    QuantidadePrePicking = item.Field<decimal?>("nr_quantidade_pre_picking") ?? -1,
                    ValorUnitario = item.Field<decimal>("vlr_unitario"),
                    ValorProduto = item.Field<decimal>("vlr_produto"),
                    ValorAdicional = item.Field<decimal>("vlr_adicional"),
                    AliquotaIcms = item.Field<decimal?>("nr_aliquota_icms") ?? -1,
                    PercentualDesconto = item.Field<decimal?>("nr_perc_desconto") ?? -1,
                    PercentualDescontoCliente = item.Field<decimal?>("nr_perc_desconto_cliente") ?? -1,
                    PercentualDescontoPedido = item.Field<decimal?>("nr_perc_desconto_pedido") ?? -1,
                    PercentualComissao = item.Field<decimal?>("nr_perc_comissao") ?? -1,
                    Brinde = item.Field<bool>("fg_brinde"),
                    StatusPickingWMS = item.Field<int>("ind_picking_wms"),
                    QuantidadeReservadaPickingWMS = item.Field<decimal>("nr_quantidade_reserva_wms")
                });
            }
        }

        private object[] Valores(int cdUsuario)
        {
            Func<decimal, object> percentual = v => v < 0 ? (object)null : v;
            // A positive ValorTotal is kept; otherwise the total is the sum of the items'
            // ValorProduto, so ValorTotal 0 with items of 30 and 20 saves 50. Cast throws if
            // PedidoVendaProduto holds anything other than clsPedidoVendaProduto.
            decimal total = ValorTotal > 0 ? ValorTotal : PedidoVendaProduto.Cast<Segmento.Terceirista.clsPedidoVendaProduto>().Sum(p => p.ValorProduto);
            // Array positions are the @p numbers of both statements. Position 0 is the key, used
            // only by Alterar; 1 to 23 feed Inserir; 24 to 30 (inventory, laudo, volumes, invoice
            // quantity, packaging, species, gross weight) are written only by Alterar.
            return new object[] { CodigoPedidoVenda, CodigoCliente, RazaoSocialCliente, NomeFantasiaCliente, CodigoExecutivoConta, CodigoCondicaoFaturamento,
                CodigoTipoDocumento, CodigoEnderecoCliente, CodigoPessoa, CodigoTelefone, CodigoCentroCustoPdv, (int)StatusPedidoVenda, (int)DolarFaturamento,
                (int)Ecommerce, Liberado, LiberadoComercial, LiberadoFinanceiro, Feira, DataEntrega, total, ObservacaoComercial, OrdemCompra,
                CodigoPropostaFornecedor, cdUsuario, CodigoInventario, (int)Laudo, QtdeVolumes, QuantidadeNotaFiscal, CodigoEmbalagem, CodigoEspecieNotaFiscal,
                PesoBrutoNotaFiscal == decimal.MinValue ? (object)null : PesoBrutoNotaFiscal };
        }

        /// <summary>Insere o pedido e os seus itens; devolve o código do pedido.</summary>
        public int Inserir(int cdUsuario)
        {
            // Because the INSERT selects from cliente, a null name falls back to the client's
            // ds_razao_social or ds_nome_fantasia. When no client has that code, nothing is
            // inserted and no code comes back; a null result raises the exception before any item
            // is written.
            CodigoPedidoVenda = Convert.ToInt32(Escalar(@"INSERT INTO pedido_venda (cd_cliente, ds_razao_social_cliente, ds_nome_fantasia_cliente, cd_executivo_conta,
                    cd_condicao_faturamento, cd_tipo_documento, cd_endereco_cliente, cd_pessoa, cd_telefone, cd_centro_custo, ind_status_pedido_venda, ind_dolar,
                    ind_ecommerce, fg_liberado, fg_liberado_comercial, fg_liberado_financeiro, feira, dt_entrega, valor_total, ds_observacao, nr_ordem_compra,
                    nr_codigo_proposta, cd_usuario)
                SELECT @p1, coalesce(@p2, c.ds_razao_social), coalesce(@p3, c.ds_nome_fantasia), @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16,
                    @p17, @p18, @p19, @p20, @p21, @p22, @p23
                FROM cliente c WHERE c.cd_cliente = @p1 RETURNING cd_pedido_venda", Valores(cdUsuario)) ?? throw new Exception("Cliente do pedido não encontrado"));
            // Runs once CodigoPedidoVenda holds the new code, which GravarItens stamps on every
            // item.
            GravarItens();
            return CodigoPedidoVenda;
        }

        /// <summary>Altera o pedido e, quando há itens, troca os itens; devolve 0 quando alterou, 1 quando o pedido não existe.</summary>
        public int Alterar(int cdUsuario)
        {
            // For the two names and for @p24 and @p26 to @p30, coalesce keeps the stored value
            // when the parameter is null; all other columns are overwritten.
            // dt_emissao_faturamento is kept, or set to now(), when the new status is 5, and
            // becomes NULL for any other status, so moving a billed order to 4 clears it.
            int linhas = Executar(@"UPDATE pedido_venda SET cd_cliente = @p1, ds_razao_social_cliente = coalesce(@p2, ds_razao_social_cliente),
                    ds_nome_fantasia_cliente = coalesce(@p3, ds_nome_fantasia_cliente), cd_executivo_conta = @p4, cd_condicao_faturamento = @p5, cd_tipo_documento = @p6,
                    cd_endereco_cliente = @p7, cd_pessoa = @p8, cd_telefone = @p9, cd_centro_custo = @p10, ind_status_pedido_venda = @p11, ind_dolar = @p12,
                    ind_ecommerce = @p13, fg_liberado = @p14, fg_liberado_comercial = @p15, fg_liberado_financeiro = @p16, feira = @p17, dt_entrega = @p18,
                    valor_total = @p19, ds_observacao = @p20, nr_ordem_compra = @p21, nr_codigo_proposta = @p22, cd_usuario = @p23,
                    dt_emissao_faturamento = CASE WHEN @p11 = 5 THEN coalesce(dt_emissao_faturamento, now()) END,
                    cd_inventario = coalesce(@p24, cd_inventario), ind_laudo = @p25, nr_qtde_volumes = coalesce(@p26, nr_qtde_volumes),
                    nr_quantidade_nota_fiscal = coalesce(@p27, nr_quantidade_nota_fiscal), cd_embalagem = coalesce(@p28, cd_embalagem),
                    cd_especie_nota_fiscal = coalesce(@p29, cd_especie_nota_fiscal), nr_peso_bruto_nota_fiscal = coalesce(@p30, nr_peso_bruto_nota_fiscal)
                WHERE cd_pedido_venda = @p0", Valores(cdUsuario));
            // Returns 1 before touching the items, so nothing is written for a missing order.
            if (linhas == 0)
                return 1;
            // With an empty PedidoVendaProduto the stored items stay as they are, so this method
            // cannot remove every item. Otherwise all stored items are deleted and the list is
            // inserted again.
            if (PedidoVendaProduto.Count > 0)
            {
                Executar("DELETE FROM pedido_venda_produto WHERE cd_pedido_venda = @p0", CodigoPedidoVenda);
                GravarItens();
            }
            return 0;
        }

        private void GravarItens()
        {
            // Negative values count as not informed and are sent as null, matching the -1 that
            // Carregar uses for null columns.
            Func<decimal, object> informado = v => v < 0 ? (object)null : v;
            foreach (Segmento.Terceirista.clsPedidoVendaProduto item in PedidoVendaProduto)
            {
                // Each item gets the order code so the in-memory list matches the rows just
                // written. item.Produto must be set, because its code fills cd_produto.
                item.CodigoPedidoVenda = CodigoPedidoVenda;
                Executar(@"INSERT INTO pedido_venda_produto (cd_pedido_venda, cd_produto, cd_produto_kit, nr_quantidade, vlr_unitario, vlr_produto, vlr_adicional,
                        nr_aliquota_icms, nr_perc_desconto, nr_perc_desconto_cliente, nr_perc_desconto_pedido, nr_perc_comissao, fg_brinde, ind_picking_wms,
                        nr_quantidade_reserva_wms, nr_quantidade_pre_picking)
                    VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15)",
                    CodigoPedidoVenda, item.Produto.CodigoProduto, item.CodigoProdutoKit, item.Quantidade, item.ValorUnitario, item.ValorProduto, item.ValorAdicional,
                    informado(item.AliquotaIcms), informado(item.PercentualDesconto), informado(item.PercentualDescontoCliente), informado(item.PercentualDescontoPedido),
                    informado(item.PercentualComissao), item.Brinde, item.StatusPickingWMS, item.QuantidadeReservadaPickingWMS, informado(item.QuantidadePrePicking));
            }
        }

        /// <summary>
        /// Reserva para o item do pedido a quantidade do lote separada no endereço de picking; o pedido passa ao status deste objeto
        /// (PIC, quando o picking começou).
        /// </summary>
        public void IncluiReservaPickingWMS(int cdPedidoVenda, int cdProduto, decimal quantidade, string lote, int cdWmsEndereco, int cdUsuario, int cdProdutoKit)
        {
            // The three statements run as one command: record the reserve, add the quantity to the
            // matching item lines, then set the order status. An item line matches when its kit
            // code, or its product code if the kit is null, equals cdProdutoKit, or cdProduto when
            // that parameter is null. Each matching line is increased, so a reserve of 5 on a line
            // holding 3 leaves 8. @p7 is this object's StatusPedidoVenda, so callers set it (to
            // PIC, for example) before calling.
            Executar(@"INSERT INTO pedido_venda_reserva_wms (cd_pedido_venda, cd_produto, cd_produto_kit, nr_lote, nr_quantidade, cd_wms_endereco, cd_usuario)
                    VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6);
                UPDATE pedido_venda_produto SET nr_quantidade_reserva_wms = nr_quantidade_reserva_wms + @p4
                    WHERE cd_pedido_venda = @p0 AND coalesce(cd_produto_kit, cd_produto) = coalesce(@p2, @p1);
                UPDATE pedido_venda SET ind_status_pedido_venda = @p7 WHERE cd_pedido_venda = @p0",
                cdPedidoVenda, cdProduto, cdProdutoKit, lote, quantidade, cdWmsEndereco, cdUsuario, (int)StatusPedidoVenda);
        }

        /// <summary>Reserva do lote para o item do pedido sem endereço de WMS (o lote precisa ter saldo liberado pela qualidade).</summary>
        public void IncluiReservaPickingWMSSemEndereco(int cdPedidoVenda, int cdProduto, decimal quantidade, string lote, int cdUsuario, int cdProdutoKit)
        {
            // Sums the quality-released quantity of that product and lot over all estoque_lote
            // rows, in every inventory. With 4 released and 6 requested, it throws with 4 in the
            // message.
            decimal liberado = Convert.ToDecimal(Escalar("SELECT coalesce(sum(nr_quantidade_liberada_qualidade), 0) FROM estoque_lote WHERE cd_produto = @p0 AND nr_lote = @p1",
                cdProduto, lote));
            if (liberado < quantidade)
                throw new Exception("Saldo liberado do lote " + lote + " insuficiente: " + liberado);
            // int.MinValue is passed as the WMS address, the same not-informed marker the class
            // uses for optional codes.
            IncluiReservaPickingWMS(cdPedidoVenda, cdProduto, quantidade, lote, int.MinValue, cdUsuario, cdProdutoKit);
        }

        public void IncluirResponsavelPickingApp(string responsavel, int cdPedidoVenda, int cdUsuario)
        {
            // Only ds_responsavel_picking changes; no status or reserve is touched.
            Executar("UPDATE pedido_venda SET ds_responsavel_picking = @p1 WHERE cd_pedido_venda = @p0", cdPedidoVenda, responsavel);
        }

        /// <summary>
        /// Pedidos liberados que aguardam transporte (fora de montagem de carga): faturado 1 os faturados, 0 os que aguardam expedição;
        /// com o endereço de entrega, o peso bruto e a cubagem dos itens.
        /// </summary>
        public DataTable PesquisaPedidosAguardandoTransporte(int faturado, int cdTransportadora, int pageNumber, int pageSize, string sortExpression)
        {
            // The status is 5 when @p0 is 1 and 16 for any other value, and orders already in any
            // montagem_carga_pedido row are left out. Weight sums quantity times gross weight,
            // counting a missing weight as 0. Cubage sums quantity times height, width and length,
            // so 3 units of 0.2 by 0.3 by 0.5 give 0.09, and a line with a null dimension adds
            // nothing. A null street or no address makes ds_endereco_cliente null.
            return Consultar(@"SELECT p.dt_inclusao, p.cd_pedido_venda, p.valor_total AS vlr_total, p.cd_cliente, c.ds_razao_social AS ds_razao_social_cliente,
                    e.ds_endereco || ', ' || coalesce(e.nr_numero, '') AS ds_endereco_cliente, e.ds_uf AS ds_uf_cliente, e.nr_cep, e.ds_cidade,
                    coalesce((SELECT sum(i.nr_quantidade * coalesce(pr.vlr_peso_bruto, 0)) FROM pedido_venda_produto i JOIN produto pr ON pr.cd_produto = i.cd_produto
                        WHERE i.cd_pedido_venda = p.cd_pedido_venda), 0) AS nr_peso_bruto,
                    coalesce((SELECT sum(i.nr_quantidade * pr.vlr_cubagem_altura * pr.vlr_cubagem_largura * pr.vlr_cubagem_comprimento) FROM pedido_venda_produto i
                        JOIN produto pr ON pr.cd_produto = i.cd_produto WHERE i.cd_pedido_venda = p.cd_pedido_venda), 0) AS nr_cubagem_total,
                    coalesce(c.fg_restricao_caminhao, false) AS fg_restricao_caminhao
                FROM pedido_venda p JOIN cliente c ON c.cd_cliente = p.cd_cliente LEFT JOIN endereco e ON e.cd_endereco = p.cd_endereco_cliente
                WHERE p.fg_liberado AND p.ind_status_pedido_venda = CASE WHEN @p0 = 1 THEN 5 ELSE 16 END
                  AND NOT EXISTS (SELECT 1 FROM montagem_carga_pedido m WHERE m.cd_pedido_venda = p.cd_pedido_venda)
                ORDER BY p.dt_inclusao, p.cd_pedido_venda" + Paginacao(pageSize, pageNumber), faturado).Tables[0];
        }

        public void Excluir(int cdPedidoVenda, int cdUsuario)
        {
            // Items are deleted first, in the same command, so no pedido_venda_produto row is left
            // pointing at the removed order.
            Executar("DELETE FROM pedido_venda_produto WHERE cd_pedido_venda = @p0; DELETE FROM pedido_venda WHERE cd_pedido_venda = @p0", cdPedidoVenda);
        }

        /// <summary>Grava o status do Mercado Livre (eStatusMELI) no pedido com esse número de pedido no Mercado Livre.</summary>
        public void AlterarStatusMeli(string nrPedidoMeli, int statusMeli, int cdUsuario)
        {
            // Every order with that e-commerce number gets the status; when none matches, nothing
            // is updated.
            Executar("UPDATE pedido_venda SET ind_status_meli = @p1 WHERE nr_pedido_ecommerce = @p0", nrPedidoMeli, statusMeli);
        }

        /// <summary>
        /// Pedidos paginados. Filtros usados: cliente, executivo, status (-2 = todos), pedido, nº do pedido no e-commerce, liberado (true = só liberados),
        /// faturado (true = só faturados), datas de inclusão e produto; int.MinValue, null e "" não filtram.
        /// </summary>
        public DataSet Pesquisar(int cdCliente, string razaoSocial, string nomeFantasia, int cdExecutivoConta, eStatusPedidoVenda status, int cdUsuario,
            int cdPedidoVenda, string nrPedidoEcommerce, DateTime dataEntregaDe, DateTime dataEntregaAte, int cdTipoDocumento, bool liberado,
            eEcommerce ecommerce, bool faturado, int cdRegiao, int cdTipoCliente, int cdCondicaoFaturamento, int cdTransportadora, int cdCentroCusto,
            int cdEndereco, int cdPessoa, int indImpresso, int pageCount, int pageNumber, string sortExpression, int cdPedidoCompra, bool somentePicking,
            int cdNotaFiscal, DateTime dataInclusaoDe, DateTime dataInclusaoAte, int cdEmpresaAdmin, int cdUsuarioChefe, bool consolidado, int cdBanco,
            bool somenteFeira, string ordemCompra, int cdProduto)
        {
            // @p5 and @p6 narrow the result only when true: false for liberado or faturado means
            // no filter, not only unreleased or unbilled orders. A status of -2 or null skips the
            // status filter. @p10 is skipped for any negative value, and an ecommerce of
            // int.MinValue is sent as -1. The inclusion upper bound adds a day, so a midnight date
            // covers that whole day. The product filter keeps orders with at least one item of
            // that product. fg_faturado is true when the status is 5.
            return Consultar(@"SELECT p.cd_pedido_venda, p.ind_status_pedido_venda, p.valor_total, p.nr_ordem_compra, p.nr_codigo_proposta, p.ds_observacao, p.cd_banco,
                    p.dt_inclusao, p.dt_entrega, p.dt_emissao_faturamento, p.fg_liberado, p.fg_liberado_comercial, p.fg_impresso, p.fg_etiqueta_impressa,
                    p.ind_status_pedido_venda = 5 AS fg_faturado, p.cd_empresa_admin, p.cd_usuario AS usuario, p.ind_status_picking_wms, p.feira, p.nr_pedido_ecommerce,
                    c.cd_cliente, c.nr_cnpj, c.nr_cpf, c.ds_razao_social AS ds_razao_social_cliente, c.ds_nome_fantasia AS ds_nome_fantasia_cliente,
                    c.nr_inscricao_estadual, c.nr_perc_desconto, c.ind_tipo_dolar, c.fg_venda_consumo, c.fg_nao_contribuinte_icms, c.ind_apuracao_fiscal,
                    e.cd_executivo_conta, e.ds_nome AS ds_nome_executivo_conta, e.ds_email,
                    t.cd_tipo_documento, t.ds_tipo_documento, f.cd_condicao_faturamento, f.ds_condicao_faturamento
                FROM pedido_venda p JOIN cliente c ON c.cd_cliente = p.cd_cliente
                    LEFT JOIN executivo_conta e ON e.cd_executivo_conta = p.cd_executivo_conta
                    LEFT JOIN tipo_documento t ON t.cd_tipo_documento = p.cd_tipo_documento
                    LEFT JOIN condicao_faturamento f ON f.cd_condicao_faturamento = p.cd_condicao_faturamento
                WHERE (@p0::int IS NULL OR p.cd_cliente = @p0) AND (@p1::int IS NULL OR p.cd_executivo_conta = @p1)
                  AND (@p2::int IS NULL OR @p2 = -2 OR p.ind_status_pedido_venda = @p2) AND (@p3::int IS NULL OR p.cd_pedido_venda = @p3)
                  AND (coalesce(@p4, '') = '' OR p.nr_pedido_ecommerce = @p4) AND (NOT @p5 OR p.fg_liberado) AND (NOT @p6 OR p.ind_status_pedido_venda = 5)
                  AND (@p7::timestamp IS NULL OR p.dt_inclusao >= @p7) AND (@p8::timestamp IS NULL OR p.dt_inclusao < @p8::timestamp + interval '1 day')
                  AND (@p9::int IS NULL OR EXISTS (SELECT 1 FROM pedido_venda_produto i WHERE i.cd_pedido_venda = p.cd_pedido_venda AND i.cd_produto = @p9))
                  AND (@p10 < 0 OR p.ind_ecommerce = @p10)
                ORDER BY p.cd_pedido_venda DESC" + Paginacao(pageCount, pageNumber),
                cdCliente, cdExecutivoConta, (int)status, cdPedidoVenda, nrPedidoEcommerce, liberado, faturado, dataInclusaoDe, dataInclusaoAte, cdProduto,
                (int)ecommerce == int.MinValue ? -1 : (int)ecommerce);
        }
    }
}
