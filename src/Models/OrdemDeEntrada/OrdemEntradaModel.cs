/*
 * Binds an incoming order with its header references and two line lists, and converts each list
 * into a DataTable. The header objects, DtPedido and CdUsuario are Required; Produtos and
 * MateriasPrimas start as empty lists, so binding without them yields zero rows rather than null.
 * DataTableProdutos and DataTableMateriasPrimas are JsonIgnore'd computed properties: each read
 * builds a fresh table, defines a fixed column set and adds one row per list item, filling every
 * value the model lacks with a fixed default or a marker such as -1, Int32.MinValue,
 * DateTime.MinValue or an empty string. The order of the Columns.Add calls sets the column order
 * of each table.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using WebApi.Models.Cliente;
using WebApi.Models.ContaContabil;
using WebApi.Models.Estoque;
using WebApi.Models.MateriasPrimas;
using WebApi.Models.Produtos;
using WebApi.Models.Tipos;

namespace WebApi.Models.OrdemDeEntrada
{
    public class OrdemEntrada
    {
        #region "Atributos"

        /// <summary>
        /// CdOrdemEntrada carries no Required, so a request may omit it.
        /// </summary>
        private int? cd_ordem_entrada = null;
        private ContaContabilModel conta_contabil = null;
        private ClienteM cliente = null;
        private InventarioModel inventario = null;
        private CondicaoFaturamentoModel prazo_faturamento = null;
        private DateTime? dt_pedido = null;

        private decimal? vlr_dolar = null;
        private int? ind_tipo_dolar = null;

        private int? cd_usuario = null;

        #endregion

        #region "Propriedades"

        public int? CdOrdemEntrada { get => cd_ordem_entrada; set => cd_ordem_entrada = value; }

        [Required(ErrorMessage = "O objeto 'ContaContabil' deve ser informado")]
        public ContaContabilModel ContaContabil { get => conta_contabil; set => conta_contabil = value; }

        [Required(ErrorMessage = "O objeto 'Cliente' deve ser informado")]
        public ClienteM Cliente { get => cliente; set => cliente = value; }

        [Required(ErrorMessage = "O objeto 'Inventário' deve ser informado")]
        public InventarioModel Inventario { get => inventario; set => inventario = value; }

        [Required(ErrorMessage = "O objeto 'PrazoFaturamento' deve ser informado (condição de faturamento)")]
        public CondicaoFaturamentoModel PrazoFaturamento { get => prazo_faturamento; set => prazo_faturamento = value; }

        [Required(ErrorMessage = "O campo 'DtPedido' deve ser informado")]
        public DateTime? DtPedido { get => dt_pedido; set => dt_pedido = value; }

        /// <summary>
        /// ValorDolar and TipoDolar carry no validation, so both may arrive null.
        /// </summary>
        public decimal? ValorDolar { get => vlr_dolar; set => vlr_dolar = value; }
        public int? TipoDolar { get => ind_tipo_dolar; set => ind_tipo_dolar = value; }

        /// <summary>
        /// The list starts empty, but the setter accepts null, which is why the table builder tests
        /// Produtos?.Count instead of Produtos.Count.
        /// </summary>
        private List<ProdutoOrdemEntrada> produtos = new List<ProdutoOrdemEntrada>();
        public List<ProdutoOrdemEntrada> Produtos { get => produtos; set => produtos = value; }

        /// <summary>
        /// JsonIgnore keeps this computed table out of serialized output and out of JSON binding;
        /// with no setter, it is rebuilt from Produtos on every get, so two reads give two
        /// independent tables.
        /// </summary>
        [JsonIgnore]
        public DataTable DataTableProdutos
        {
            get
            {
                var dt = new DataTable();

                // Columns added without a type default to string in a DataTable, so numbers, dates
                // and booleans assigned to them below are stored as text; only the columns given a
                // type keep native values.
                dt.Columns.Add("cd_produto");
                dt.Columns.Add("nr_codigo_produto");
                dt.Columns.Add("ds_produto");
                dt.Columns.Add("nr_quantidade");
                // vlr_produto_dolar and vlr_adicional are typed decimal, so they hold numbers,
                // including the -1 and Decimal.Zero defaults written below.
                dt.Columns.Add("vlr_produto_dolar",typeof(decimal));
                dt.Columns.Add("vlr_adicional",typeof(decimal));
                dt.Columns.Add("dt_previsao_entrega");
                dt.Columns.Add("fg_entrega_fornecedor");
                dt.Columns.Add("nr_icms");
                dt.Columns.Add("nr_ipi");
                dt.Columns.Add("nr_situacao");
                dt.Columns.Add("cd_ncm");
                dt.Columns.Add("cd_requisicao_compra");
                dt.Columns.Add("cd_pedido_compra_produto");
                dt.Columns.Add("vlr_desconto");
                dt.Columns.Add("ds_tot");
                dt.Columns.Add("cd_operacao_fiscal");
                dt.Columns.Add("ds_unidade_medida");
                dt.Columns.Add("cd_icms_origem_mercadoria");
                dt.Columns.Add("dt_previsao_psd");
                dt.Columns.Add("ds_invoice");
                dt.Columns.Add("dt_faturamento_invoice");
                dt.Columns.Add("fg_excecao_ipi");
                dt.Columns.Add("fg_transformacao",typeof(bool));
                dt.Columns.Add("fg_retorno",typeof(bool));
                dt.Columns.Add("cd_ordem_producao");
                dt.Columns.Add("nr_posicao_ordem_producao", typeof(string));
                dt.Columns.Add("nr_lote", typeof(string));
                dt.Columns.Add("ds_enderecamento", typeof(string));
                dt.Columns.Add("ind_contem_certificado", typeof(string));
                dt.Columns.Add("nr_conversao");
                dt.Columns.Add("ind_indexado");
                dt.Columns.Add("nr_perc_tolerancia", typeof(Decimal));
                dt.Columns.Add("vlr_total_por_fora", typeof(Decimal));
                dt.Columns.Add("nr_quantidade_por_fora");
                dt.Columns.Add("cd_pedido_venda_edi");
                dt.Columns.Add("cd_embalagem");


                // A null Produtos makes the comparison false, since null > 0 is false, so the loop
                // is skipped and the result is an empty table that still has every column.
                if (this.Produtos?.Count > 0)
                    foreach (ProdutoOrdemEntrada produto in this.Produtos)
                    {
                        // NewRow gives a row shaped by this table's columns but not yet part of
                        // it; the row joins the table only at Rows.Add.
                        DataRow row = dt.NewRow();
                        row["cd_produto"] = produto.CdProduto;
                        // A null Quantidade or ValorUnitario is written as -1 rather than left
                        // empty, so readers of the table see -1, not DBNull; for example, a
                        // product with Quantidade null and ValorUnitario 12.5 gives nr_quantidade
                        // "-1" as text and vlr_produto_dolar 12.5 as a decimal.
                        row["nr_quantidade"] = produto.Quantidade ?? -1;
                        row["vlr_produto_dolar"] = produto.ValorUnitario ?? -1;
                        // The model carries only CdProduto, so the code and description columns
                        // are filled with empty strings.
                        row["nr_codigo_produto"] = "";
                        row["ds_produto"] = "";
                        // Optional amounts fall back to Decimal.Zero, unlike the -1 used for
                        // quantity and unit value, so a missing ValorAdicional or ValorDesconto
                        // reads as no adjustment.
                        row["vlr_adicional"] = produto.ValorAdicional ?? Decimal.Zero;
                        // A missing date becomes DateTime.MinValue, and because this column is
                        // untyped it is stored as the text form of that date.
                        row["dt_previsao_entrega"] = produto.DtPrevisaoEntrega ?? DateTime.MinValue;
                        // The columns from fg_entrega_fornecedor to cd_pedido_compra_produto get
                        // constants that ignore the input: false, 0 for nr_icms and nr_ipi, 1 for
                        // nr_situacao and Int32.MinValue for the ids.
                        row["fg_entrega_fornecedor"] = false;
                        row["nr_icms"] = 0;
                        row["nr_ipi"] = 0;
                        row["nr_situacao"] = 1;
                        // Int32.MinValue fills each id column the model has no value for, and it
                        // is stored as text because these columns are untyped.
                        row["cd_ncm"] = Int32.MinValue;
                        row["cd_requisicao_compra"] = Int32.MinValue;
                        row["cd_pedido_compra_produto"] = Int32.MinValue;
                        row["vlr_desconto"] = produto.ValorDesconto ?? Decimal.Zero;
                        row["ds_tot"] = "";
                        // A null CdCfop gets the same Int32.MinValue marker as the fixed id
                        // columns.
                        row["cd_operacao_fiscal"] = produto.CdCfop ?? Int32.MinValue;
                        row["ds_unidade_medida"] = "";
                        row["cd_icms_origem_mercadoria"] = Int32.MinValue;
                        row["dt_previsao_psd"] = DateTime.MinValue;
                        row["ds_invoice"] = "";
                        row["dt_faturamento_invoice"] = DateTime.MinValue;
                        row["fg_excecao_ipi"] = false;
                        // fg_transformacao and fg_retorno are typed bool, so false stays a
                        // Boolean, while the untyped fg_excecao_ipi above holds false as text.
                        row["fg_transformacao"] = false;
                        row["fg_retorno"] = false;
                        row["cd_ordem_producao"] = Int32.MinValue;
                        row["nr_posicao_ordem_producao"] = "";
                        row["nr_lote"] = "";
                        row["ds_enderecamento"] = "";
                        // ind_contem_certificado is a string column, so 0 is stored as "0"; the
                        // materias primas table writes an empty string to its column of the same
                        // name instead.
                        row["ind_contem_certificado"] = 0;
                        row["nr_conversao"] = "";
                        row["ind_indexado"] = 0; //false
                        // nr_perc_tolerancia and vlr_total_por_fora are decimal columns, so -1
                        // stays a decimal, while the untyped nr_quantidade_por_fora receives "-1"
                        // as text.
                        row["nr_perc_tolerancia"] = -1;
                        row["vlr_total_por_fora"] = -1;
                        row["nr_quantidade_por_fora"] = -1;
                        row["cd_pedido_venda_edi"] = Int32.MinValue;
                        row["cd_embalagem"] = Int32.MinValue;


                        dt.Rows.Add(row);
                    }

                // The table is not cached, so changes a caller makes to it never reach Produtos.
                return dt;
            }
        }
            
        /// <summary>
        /// Same empty-list default as produtos; assigning null through the setter yields an empty
        /// table from DataTableMateriasPrimas.
        /// </summary>
        private List<MateriaPrimaOrdemEntrada> materias_primas = new List<MateriaPrimaOrdemEntrada>();
        public List<MateriaPrimaOrdemEntrada> MateriasPrimas { get => materias_primas; set => materias_primas = value; }

        /// <summary>
        /// Built like DataTableProdutos but with its own column set: nr_quantidade, ind_indexado,
        /// cd_ordem_producao, nr_quantidade_por_fora and cd_pedido_venda_edi are typed here though
        /// untyped there, fg_laudo_analise and nr_perc_diferimento are added, and ds_tot,
        /// dt_previsao_psd, ds_invoice, dt_faturamento_invoice and cd_embalagem are left out.
        /// </summary>
        [JsonIgnore]
        public DataTable DataTableMateriasPrimas
        {
            get
            {
                var dt = new DataTable();

                dt.Columns.Add("cd_materia_prima");
                dt.Columns.Add("nr_codigo_materia_prima");
                dt.Columns.Add("ds_materia_prima");
                // Because nr_quantidade is decimal here, real quantities and the -1 default stay
                // numeric; for example, Quantidade 2.5 is stored as decimal 2.5 rather than as
                // text.
                dt.Columns.Add("nr_quantidade", typeof(decimal));
                dt.Columns.Add("vlr_materia_prima_dolar", typeof(decimal));
                dt.Columns.Add("vlr_adicional", typeof(decimal));
                dt.Columns.Add("dt_previsao_entrega");
                dt.Columns.Add("fg_entrega_fornecedor");
                dt.Columns.Add("nr_icms");
                dt.Columns.Add("nr_ipi");
                dt.Columns.Add("nr_situacao");
                dt.Columns.Add("cd_ncm");
                // ind_indexado sits at a different position than in the products table, so code
                // reading columns by index instead of by name would see different columns in the
                // two tables.
                dt.Columns.Add("ind_indexado", typeof(int));
                dt.Columns.Add("cd_requisicao_compra");
                dt.Columns.Add("cd_pedido_compra_materia_prima");
                dt.Columns.Add("fg_laudo_analise");
                dt.Columns.Add("vlr_desconto");
                dt.Columns.Add("cd_operacao_fiscal");
                dt.Columns.Add("ds_unidade_medida");
                dt.Columns.Add("fg_excecao_ipi");
                dt.Columns.Add("cd_icms_origem_mercadoria");
                dt.Columns.Add("fg_transformacao", typeof(bool));
                dt.Columns.Add("fg_retorno", typeof(bool));
                // cd_ordem_producao is typed int here, so the Int32.MinValue marker written below
                // stays an int instead of text.
                dt.Columns.Add("cd_ordem_producao", typeof(int));
                dt.Columns.Add("nr_posicao_ordem_producao", typeof(string));
                dt.Columns.Add("nr_lote", typeof(string));
                dt.Columns.Add("ds_enderecamento", typeof(string));
                dt.Columns.Add("ind_contem_certificado", typeof(string));
                dt.Columns.Add("nr_conversao");
                dt.Columns.Add("nr_perc_tolerancia", typeof(decimal));
                dt.Columns.Add("vlr_total_por_fora", typeof(decimal));
                dt.Columns.Add("nr_quantidade_por_fora", typeof(decimal));
                dt.Columns.Add("cd_pedido_venda_edi", typeof(int));
                dt.Columns.Add("nr_perc_diferimento", typeof(decimal));
                

                // As with Produtos, a null MateriasPrimas skips the loop and returns the empty
                // table with all of its columns.
                if (this.MateriasPrimas?.Count > 0)
                    foreach (MateriaPrimaOrdemEntrada materiaPrima in this.MateriasPrimas)
                    {
                        DataRow row = dt.NewRow();
                        // Reads through the override, which returns the base-class field, so the
                        // code set through either type lands in this column.
                        row["cd_materia_prima"] = materiaPrima.CdMateriaPrima;
                        row["nr_codigo_materia_prima"] = string.Empty;
                        row["ds_materia_prima"] = string.Empty;
                        // For example, Quantidade null and ValorUnitario 3.75 give nr_quantidade
                        // -1 and vlr_materia_prima_dolar 3.75, both stored as decimals.
                        row["nr_quantidade"] = materiaPrima.Quantidade ?? -1;
                        row["vlr_materia_prima_dolar"] = materiaPrima.ValorUnitario ?? -1;
                        row["vlr_adicional"] = materiaPrima.ValorAdicional ?? Decimal.Zero;
                        row["dt_previsao_entrega"] = materiaPrima.DtPrevisaoEntrega ?? DateTime.MinValue;
                        row["fg_entrega_fornecedor"] = false;
                        row["nr_icms"] = 0;
                        row["nr_ipi"] = 0;
                        row["nr_situacao"] = 1;
                        row["cd_ncm"] = Int32.MinValue;
                        row["ind_indexado"] = 0; //false
                        row["cd_requisicao_compra"] = Int32.MinValue;
                        row["cd_pedido_compra_materia_prima"] = Int32.MinValue;
                        row["fg_laudo_analise"] = false;
                        // vlr_desconto is untyped in this table, so the Decimal.Zero fallback and
                        // any real discount are stored as text.
                        row["vlr_desconto"] = materiaPrima.ValorDesconto ?? Decimal.Zero;
                        row["cd_operacao_fiscal"] = materiaPrima.CdCfop ?? Int32.MinValue;
                        row["ds_unidade_medida"] = string.Empty;
                        row["fg_excecao_ipi"] = false; 
                        row["cd_icms_origem_mercadoria"] = Int32.MinValue;
                        row["fg_transformacao"] = false; 
                        row["fg_retorno"] = false; 
                        row["cd_ordem_producao"] = Int32.MinValue;
                        row["nr_posicao_ordem_producao"] = string.Empty;
                        row["nr_lote"] = string.Empty;
                        row["ds_enderecamento"] = string.Empty;
                        // The products table writes 0 to the column of the same name, but this
                        // table writes an empty string.
                        row["ind_contem_certificado"] = string.Empty;
                        row["nr_conversao"] = string.Empty;
                        row["nr_perc_tolerancia"] = -1;
                        row["vlr_total_por_fora"] = -1;
                        row["nr_quantidade_por_fora"] = -1;
                        row["cd_pedido_venda_edi"] = Int32.MinValue;
                        // nr_perc_diferimento exists only in this table and receives -1 for every
                        // row, whatever the input.
                        row["nr_perc_diferimento"] = -1;

                        dt.Rows.Add(row);
                    }

                return dt;
            }
        }

        /// <summary>
        /// Required rejects a null CdUsuario but accepts zero or any other int.
        /// </summary>
        [Required(ErrorMessage = "O campo 'CdUsuario' deve ser informado (usuário que está realizando a operação)")]
        public int? CdUsuario { get => cd_usuario; set => cd_usuario = value; }

        #endregion
    }
}
