/*
 * Product record for the third-party segment that reads, searches, inserts and updates rows of the
 * produto table through the clsBase query helpers. Carregar fills the properties from
 * SELECT_PRODUTO and its joins, and Inserir and Alterar write them back through Valores, whose
 * order fixes the @p numbers. The three public Pesquisar overloads map their varied argument lists
 * onto one private query with optional filters and paging. Properties start at their not-informed
 * defaults, and Carregar restores those same defaults when a column is NULL.
 */
using System;
using System.Data;

namespace egestao.Negocio.Segmento.Terceirista
{
    /// <summary>Produto (segmento terceirista). -1 e int.MinValue significam "não informado".</summary>
    public class clsProduto : clsBase
    {
        /// <summary>
        /// Stays int.MinValue until Carregar finds a row or Inserir gets the new key; Alterar uses
        /// it as the WHERE key.
        /// </summary>
        public int CodigoProduto { get; set; } = int.MinValue;
        public string NumeroCodigoProduto { get; set; }
        public string NomeProduto { get; set; }
        public string CodigoBarras { get; set; }
        public int CodigoUnidadeMedida { get; set; } = int.MinValue;
        public string DescricaoUnidadeMedida { get; set; }
        /// <summary>
        /// Weights, prices and cubage use -1 for not informed, and Valores turns any negative value
        /// into NULL on write.
        /// </summary>
        public decimal PesoLiquido { get; set; } = -1;
        public decimal Quantidade { get; set; } = -1;
        public decimal PesoEmbalagem { get; set; } = -1;
        /// <summary>
        /// The defaults of 1 here and on IndicePerda, MarkupMinimo and PordentagemMarkup are not
        /// sentinels, and Valores writes them unchanged.
        /// </summary>
        public decimal PesoEspecifico { get; set; } = 1;
        public decimal IndicePerda { get; set; } = 1;
        public decimal ValorVenda { get; set; } = -1;
        public decimal ValorPrecoVenda { get; set; } = -1;
        public decimal ValorIcms { get; set; } = -1;
        public decimal Ipi { get; set; } = -1;
        public bool ExcecaoIPI { get; set; }
        /// <summary>
        /// The two cost values default to 0; Carregar reads them, but Valores does not include
        /// them.
        /// </summary>
        public decimal ValorCustoTotal { get; set; }
        public decimal ValorCustoMateriaPrima { get; set; }
        public int CodigoNcm { get; set; } = int.MinValue;
        public int CodigoIcmsOrigemMercadoria { get; set; }
        public decimal NumeroCubagemAltura { get; set; } = -1;
        public decimal NumeroCubagemLargura { get; set; } = -1;
        public decimal NumeroCubagemComprimento { get; set; } = -1;
        public decimal MarkupMinimo { get; set; } = 1;
        public decimal PordentagemMarkup { get; set; } = 1;
        public int Ind_Tipo { get; set; } = 1;
        public decimal EstoqueMinimo { get; set; }
        public bool Ativo { get; set; } = true;
        public bool ProdutoKit { get; set; }
        public int CodigoTipoProduto { get; set; } = int.MinValue;
        public string DescricaoTipoProduto { get; set; }
        public bool FgTipoServico { get; set; }
        public int CodigoCategoriaProduto { get; set; } = int.MinValue;
        public string DescricaoCategoriaProduto { get; set; }
        /// <summary>
        /// Subcategory maps to the benchmark columns, cd_benchmark and ds_benchmark, in Carregar.
        /// </summary>
        public int CodigoSubCategoria { get; set; } = int.MinValue;
        public string DescricaoSubCategoria { get; set; }
        /// <summary>Tipo do produto (ind_tipo; 8 = composto).</summary>
        public int TipoProduto => Ind_Tipo;
        /// <summary>Código EAN (o código de barras do produto).</summary>
        public string CodigoEAN => CodigoBarras;

        /// <summary>
        /// The shared SELECT ends in a space so callers can append a WHERE clause directly. The
        /// LEFT JOINs keep products whose unit, category, benchmark, type or brand is missing, with
        /// those columns NULL.
        /// </summary>
        private const string SELECT_PRODUTO = @"SELECT p.*, u.ds_unidade_medida, c.ds_categoria_produto, c.vlr_markup_inicial, c.vlr_markup_minimo, c.nr_ordem, c.cd_categoria_mercado_livre,
                b.ds_benchmark, t.ds_tipo_produto, t.fg_nao_calcula_comissao_desconto, t.fg_tipo_servico, m.ds_marca
            FROM produto p LEFT JOIN unidade_medida u ON u.cd_unidade_medida = p.cd_unidade_medida
                LEFT JOIN categoria_produto c ON c.cd_categoria_produto = p.cd_categoria_produto LEFT JOIN benchmark b ON b.cd_benchmark = p.cd_benchmark
                LEFT JOIN tipo_produto t ON t.cd_tipo_produto = p.cd_tipo_produto LEFT JOIN marca m ON m.cd_marca = p.cd_marca ";

        public DataSet Pesquisar(string nrCdProduto, bool buscaApp, string nmProduto, decimal nrPrecoVenda, int cdCategoriaProduto, int cdBenchmark, int cdTipoProduto,
            int cdCliente, bool bitAtivo, int nrDiasAntecedenciaEntrega, bool bitMapaNutricional, int cdMarca, int nrQuantidade, int intPage, int cdProduto)
        {
            // Forwards with the brand filter and no barcode filter.
            return Pesquisar(nrCdProduto, buscaApp, nmProduto, nrPrecoVenda, cdCategoriaProduto, cdBenchmark, cdTipoProduto, bitAtivo, cdMarca, nrQuantidade, intPage, cdProduto, null);
        }

        public DataSet Pesquisar(string nrCdProduto, string nmProduto, string dsCodigoBarra, decimal nrPrecoVenda, int cdCategoriaProduto, int cdBenchmark,
            int cdTipoProduto, int cdCliente, bool bitAtivo, int nrDiasAntecedenciaEntrega, bool bitMapaNutricional, int nrQuantidade, int intPage,
            string sortExpression, int cdProduto, string nrCodigoFornecedor, bool buscaApp)
        {
            // Forwards with the barcode filter and brand set to int.MinValue.
            return Pesquisar(nrCdProduto, buscaApp, nmProduto, nrPrecoVenda, cdCategoriaProduto, cdBenchmark, cdTipoProduto, bitAtivo, int.MinValue, nrQuantidade, intPage, cdProduto, dsCodigoBarra);
        }

        public DataSet Pesquisar(string nrCdProduto, string nmProduto, string dsCodigoBarra, decimal nrPrecoVenda, int cdCategoriaProduto, int cdBenchmark,
            int cdTipoProduto, int cdCliente, bool bitAtivo, int nrDiasAntecedenciaEntrega, bool bitMapaNutricional, int nrQuantidade, int intPage,
            string sortExpression, int cdProduto, int cdMarca)
        {
            // Forwards with buscaApp false, which turns the app-only filter off, and with both the
            // brand and barcode filters.
            return Pesquisar(nrCdProduto, false, nmProduto, nrPrecoVenda, cdCategoriaProduto, cdBenchmark, cdTipoProduto, bitAtivo, cdMarca, nrQuantidade, intPage, cdProduto, dsCodigoBarra);
        }

        private DataSet Pesquisar(string nrCdProduto, bool buscaApp, string nmProduto, decimal nrPrecoVenda, int cdCategoriaProduto, int cdBenchmark, int cdTipoProduto,
            bool bitAtivo, int cdMarca, int nrQuantidade, int intPage, int cdProduto, string dsCodigoBarra)
        {
            // Each filter is skipped when its argument is empty: null or '' for text, negative for
            // price, false for the app and active flags, and SQL NULL for the int codes. The
            // arguments after the SQL line up in order with @p0 to @p10, while nrQuantidade and
            // intPage go to Paginacao, placed after ORDER BY so pages follow cd_produto. Example:
            // nmProduto 'paraf' with every other filter off matches 'Parafuso 8mm' through the
            // case-insensitive ILIKE.
            return Consultar(SELECT_PRODUTO + @"WHERE (coalesce(@p0, '') = '' OR p.nr_codigo_produto = @p0) AND (NOT @p1 OR p.fg_aplicativo)
                  AND (coalesce(@p2, '') = '' OR p.ds_produto ILIKE '%' || @p2 || '%') AND (@p3 < 0 OR p.vlr_preco_venda = @p3)
                  AND (@p4::int IS NULL OR p.cd_categoria_produto = @p4) AND (@p5::int IS NULL OR p.cd_benchmark = @p5)
                  AND (@p6::int IS NULL OR p.cd_tipo_produto = @p6) AND (NOT @p7 OR p.fg_ativo)
                  AND (@p8::int IS NULL OR p.cd_marca = @p8) AND (@p9::int IS NULL OR p.cd_produto = @p9)
                  AND (coalesce(@p10, '') = '' OR p.ds_codigo_barra = @p10)
                ORDER BY p.cd_produto" + Paginacao(nrQuantidade, intPage),
                nrCdProduto, buscaApp, nmProduto, nrPrecoVenda, cdCategoriaProduto, cdBenchmark, cdTipoProduto, bitAtivo, cdMarca, cdProduto, dsCodigoBarra);
        }

        public int PesquisarCodigoProduto(string nrCodigoProduto)
        {
            // Returns 0 when nothing matches, because any result that is not a boxed int, such as
            // null or DBNull, falls through to ?? 0.
            return Escalar("SELECT cd_produto FROM produto WHERE nr_codigo_produto = @p0", nrCodigoProduto) as int? ?? 0;
        }

        public void Carregar(int cdProduto)
        {
            DataTable dt = Consultar(SELECT_PRODUTO + "WHERE p.cd_produto = @p0", cdProduto).Tables[0];
            // An unknown code returns quietly and leaves every property as it was, so
            // CodigoProduto keeps its previous value, which is int.MinValue on a fresh object.
            if (dt.Rows.Count == 0)
                return;
            DataRow dr = dt.Rows[0];
            // Nullable columns fall back to the same sentinels the property initializers use, so a
            // loaded product and a new one express not informed the same way.
            CodigoProduto = dr.Field<int>("cd_produto");
            NumeroCodigoProduto = dr.Field<string>("nr_codigo_produto");
            NomeProduto = dr.Field<string>("ds_produto");
            CodigoBarras = dr.Field<string>("ds_codigo_barra");
            CodigoUnidadeMedida = dr.Field<int?>("cd_unidade_medida") ?? int.MinValue;
            DescricaoUnidadeMedida = dr.Field<string>("ds_unidade_medida");
            ValorPrecoVenda = dr.Field<decimal?>("vlr_preco_venda") ?? -1;
            ValorIcms = dr.Field<decimal?>("nr_icms") ?? -1;
            Ipi = dr.Field<decimal?>("nr_ipi") ?? -1;
            // Read as a non-nullable bool, so a NULL in this column throws instead of defaulting;
            // the same holds for fg_ativo, fg_produto_kit and nr_estoque_minimo.
            ExcecaoIPI = dr.Field<bool>("fg_excecao_ipi");
            ValorCustoTotal = dr.Field<decimal?>("vlr_custo_total") ?? 0;
            ValorCustoMateriaPrima = dr.Field<decimal?>("vlr_custo_materia_prima") ?? 0;
            CodigoNcm = dr.Field<int?>("cd_ncm") ?? int.MinValue;
            Ind_Tipo = dr.Field<int?>("ind_tipo") ?? 1;
            PordentagemMarkup = dr.Field<decimal?>("nr_perc_markup") ?? 1;
            CodigoIcmsOrigemMercadoria = dr.Field<int?>("cd_icms_origem_mercadoria") ?? 0;
            Ativo = dr.Field<bool>("fg_ativo");
            ProdutoKit = dr.Field<bool>("fg_produto_kit");
            CodigoTipoProduto = dr.Field<int?>("cd_tipo_produto") ?? int.MinValue;
            DescricaoTipoProduto = dr.Field<string>("ds_tipo_produto");
            // fg_tipo_servico comes through the LEFT JOIN on tipo_produto, so it is NULL when the
            // product has no type, which is why it is read as nullable.
            FgTipoServico = dr.Field<bool?>("fg_tipo_servico") ?? false;
            CodigoCategoriaProduto = dr.Field<int?>("cd_categoria_produto") ?? int.MinValue;
            DescricaoCategoriaProduto = dr.Field<string>("ds_categoria_produto");
            CodigoSubCategoria = dr.Field<int?>("cd_benchmark") ?? int.MinValue;
            DescricaoSubCategoria = dr.Field<string>("ds_benchmark");
            NumeroCubagemAltura = dr.Field<decimal?>("vlr_cubagem_altura") ?? -1;
            NumeroCubagemLargura = dr.Field<decimal?>("vlr_cubagem_largura") ?? -1;
            NumeroCubagemComprimento = dr.Field<decimal?>("vlr_cubagem_comprimento") ?? -1;
            // vlr_peso_bruto feeds PesoEmbalagem and vlr_densidade feeds PesoEspecifico, the same
            // pairing Valores uses on write.
            PesoEmbalagem = dr.Field<decimal?>("vlr_peso_bruto") ?? -1;
            PesoLiquido = dr.Field<decimal?>("vlr_peso_liquido") ?? -1;
            PesoEspecifico = dr.Field<decimal?>("vlr_densidade") ?? 1;
            IndicePerda = dr.Field<decimal?>("vlr_indice_perda") ?? 1;
            MarkupMinimo = dr.Field<decimal?>("vlr_markup_minimo") ?? 1;
            EstoqueMinimo = dr.Field<decimal>("nr_estoque_minimo");
        }

        /// <summary>
        /// Builds the parameter array shared by Inserir and Alterar: index 0 is CodigoProduto, and
        /// indexes 1 to 19 follow the column order of both statements, ending with cdUsuario.
        /// Adding a column means appending it here and in both SQL texts at the same position.
        /// </summary>
        private object[] Valores(int cdUsuario)
        {
            // Example: a PesoLiquido of -1 becomes NULL, while 0 stays 0 and is stored.
            Func<decimal, object> informado = v => v < 0 ? (object)null : v;
            return new object[] { CodigoProduto, NumeroCodigoProduto, NomeProduto, CodigoBarras, CodigoUnidadeMedida, informado(PesoLiquido), informado(PesoEmbalagem),
                PesoEspecifico, IndicePerda, informado(ValorPrecoVenda), CodigoNcm, CodigoIcmsOrigemMercadoria, informado(NumeroCubagemAltura),
                informado(NumeroCubagemLargura), informado(NumeroCubagemComprimento), MarkupMinimo, PordentagemMarkup, Ind_Tipo, EstoqueMinimo, cdUsuario };
        }

        public int Inserir(int cdUsuario)
        {
            // Uses only @p1 to @p19 and skips @p0, so the key from Valores is not inserted.
            // RETURNING hands back the new row's cd_produto, which replaces CodigoProduto.
            CodigoProduto = Convert.ToInt32(Escalar(@"INSERT INTO produto (nr_codigo_produto, ds_produto, ds_codigo_barra, cd_unidade_medida, vlr_peso_liquido, vlr_peso_bruto,
                    vlr_densidade, vlr_indice_perda, vlr_preco_venda, cd_ncm, cd_icms_origem_mercadoria, vlr_cubagem_altura, vlr_cubagem_largura, vlr_cubagem_comprimento,
                    vlr_markup_minimo, nr_perc_markup, ind_tipo, nr_estoque_minimo, cd_usuario)
                VALUES (@p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19) RETURNING cd_produto", Valores(cdUsuario)));
            return CodigoProduto;
        }

        public void Alterar(int cdUsuario)
        {
            // A zero result from Executar means no row had cd_produto = @p0, as when CodigoProduto
            // still holds int.MinValue. In that case an exception is raised instead of the call
            // passing quietly.
            if (Executar(@"UPDATE produto SET nr_codigo_produto = @p1, ds_produto = @p2, ds_codigo_barra = @p3, cd_unidade_medida = @p4, vlr_peso_liquido = @p5,
                    vlr_peso_bruto = @p6, vlr_densidade = @p7, vlr_indice_perda = @p8, vlr_preco_venda = @p9, cd_ncm = @p10, cd_icms_origem_mercadoria = @p11,
                    vlr_cubagem_altura = @p12, vlr_cubagem_largura = @p13, vlr_cubagem_comprimento = @p14, vlr_markup_minimo = @p15, nr_perc_markup = @p16,
                    ind_tipo = @p17, nr_estoque_minimo = @p18, cd_usuario = @p19 WHERE cd_produto = @p0", Valores(cdUsuario)) == 0)
                throw new Exception("Produto não encontrado");
        }
    }
}
