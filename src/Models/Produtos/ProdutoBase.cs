using egestao.Negocio;
using System.Collections.Generic;
using WebApi.Models.Cliente;
using WebApi.Models.ExecutivoConta;
using WebApi.Models.Tipos;

namespace WebApi.Models.Produtos
{
    /// <summary>
    /// Shared product fields. The virtual members (code, name, barcode, price, unit code, weights,
    /// minimum stock, ICMS origin, NCM and user) may be overridden by derived models; the others
    /// may not. Nullable members are null when not informed, which keeps that case apart from zero.
    /// </summary>
    public class ProdutoBase
    {
        /// <summary>
        /// Código do produto
        /// </summary>
        private int? cd_produto;

        /// <summary>
        /// Número do código informado pelo cliente
        /// </summary>
        private string nr_codigo_produto;

        /// <summary>
        /// Informa o nome do produto
        /// </summary>
        private string ds_produto;

        /// <summary>
        /// Código de barras do produto
        /// </summary>
        private string ds_codigo_barra;

        /// <summary>
        /// Informa a categoria do produto
        /// </summary>
        private CategoriaProdutoModel categoria;

        /// <summary>
        /// Informa a subcategoria (marca do produto - 3M)
        /// </summary>
        private SubcategoriaModel sub_categoria;

        /// <summary>
        /// Informa o tipo do produto
        /// </summary>
        private TipoProdutoModel tipo;

        /// <summary>
        /// Informa a marca do produto
        /// </summary>
        private MarcaModel marca;

        /// <summary>
        /// Informa o tipo do produto (0 - Produto de venda / 1 - Produto de inventário)
        /// </summary>
        private int? ind_tipo;

        /// <summary>
        /// Informa o preço de venda do produto
        /// </summary>
        private decimal? vlr_preco_venda;

        /// <summary>
        /// Informa o custo total do produto
        /// </summary>
        private decimal? vlr_custo_total;

        /// <summary>
        /// Custo da matéria-prima
        /// </summary>
        private decimal? vlr_custo_materia_prima;

        /// <summary>
        /// Percentual de markup do produto
        /// </summary>
        private decimal? nr_perc_markup;

        /// <summary>
        /// Informa o IPI de saída
        /// </summary>
        private decimal? nr_ipi;

        /// <summary>
        /// Informa o ICMS do produto
        /// </summary>
        private decimal? nr_icms;

        /// <summary>
        /// Informa o IPI quando o produto for 
        /// marcado especificamente em Media/Avançada/IPI Especial
        /// </summary>
        private decimal? nr_excecao_aliquota_ipi_saida;

        /// <summary>
        /// Descrição da unidade de medida (KG,L,PÇ,EA,CX, etc)
        /// </summary>
        private string ds_unidade_medida;

        /// <summary>
        /// ID da unidade de medida (KG,L,PÇ,EA,CX, etc)
        /// </summary>
        private int? cd_unidade_medida;

        /// <summary>
        /// Informa o peso líquido do produto
        /// </summary>
        private decimal? vlr_peso_liquido;

        /// <summary>
        /// Informa o peso bruto do produto
        /// </summary>
        private decimal? vlr_peso_bruto;

        /// <summary>
        /// Informa a densidade do produto
        /// </summary>
        private decimal? vlr_densidade;

        /// <summary>
        /// Informa o objeto de Cubagem de produto
        /// </summary>
        private CubagemProduto cubagem;

        /// <summary>
        /// Estoque mínimo
        /// </summary>
        private decimal nr_estoque_minimo;

        /// <summary>
        /// Informa o índice de perda referente ao produto
        /// </summary>
        private decimal? vlr_indice_perda;

        /// <summary>
        /// Informa o CdIcms de Origem
        /// cd_icms_origem_mercadoria Tipo: int
        /// 0 - Sem Substituição Tributária Nacional
        /// 1 - Sem Substituição Tributária Estrageiro
        /// 2 - Com Substituição Tributária Nacional
        /// 3 - Com Substituição Tributária Estrangeiro
        /// 4 - Com Tributação Reduzida
        /// </summary>
        private int? cd_icms_origem_mercadoria;

        /// <summary>
        /// Informa o NCM do produto
        /// </summary>
        private int? cd_ncm;

        /// <summary>
        /// Lista de imagens do produto
        /// </summary>
        private List<string> imagens;

        /// <summary>
        /// Informa as caixas a qual o produto está vinculado
        /// </summary>
        private List<CaixasModel> caixas;

        /// <summary>
        /// excecao_ipi
        /// O nome original da variavel é invertido
        /// Param original: Se 1 o ipi deve ser igual a 0, Senao o ipi deve ser igual ao ipi cadastrado no produto
        /// Novo parâmetro
        /// true (1): O IPI deve ser igual ao IPI cadastrado no produto
        /// false (0): O IPI deve ser igual a 0
        /// </summary>
        private bool fg_excecao_ipi;

        /// <summary>
        /// Produto que está sendo cadastrado é um KIT
        /// </summary>
        private bool? fg_produto_kit;

        /// <summary>
        /// Código do usuário que está realizando a operação
        /// </summary>
        private int? cd_usuario;

        /// <summary>
        /// Valor do preço individual
        /// </summary>
        private decimal? vlr_preco_individual;

        /// <summary>
        /// Informa se o produto deve ser listado no APP
        /// Caso não seja informado, o produto sempre será listado no APP (comportamento padrão)
        /// </summary>
        private bool? fg_aplicativo;

        /// <summary>
        /// Código do produto
        /// </summary>
        public virtual int? CdProduto
        {
            get { return cd_produto; }
            set { cd_produto = value; }
        }

        /// <summary>
        /// Número do código informado pelo cliente
        /// </summary>
        public virtual string NrCodigo
        {
            get { return nr_codigo_produto; }
            set { nr_codigo_produto = value; }
        }

        /// <summary>
        /// Informa o nome do produto
        /// </summary>
        public virtual string Nome
        {
            get { return ds_produto; }
            set { ds_produto = value; }
        }

        /// <summary>
        /// Código de barras do produto
        /// </summary>
        public virtual string CodigoBarras
        {
            get { return ds_codigo_barra; }
            set { ds_codigo_barra = value; }
        }

        /// <summary>
        /// Informa a categoria do produto
        /// </summary>
        public CategoriaProdutoModel Categoria
        {
            // Category, subcategory, brand and type are separate references, and each one is null
            // until assigned.
            get { return categoria; }
            set { categoria = value; }
        }

        /// <summary>
        /// Informa a subcategoria (marca do produto - 3M)
        /// </summary>
        public SubcategoriaModel Subcategoria
        {
            get { return sub_categoria; }
            set { sub_categoria = value; }
        }

        /// <summary>
        /// Informa a marca do produto
        /// </summary>
        public MarcaModel Marca
        {
            get { return marca; }
            set { marca = value; }
        }

        /// <summary>
        /// Informa o tipo do produto
        /// </summary>
        public TipoProdutoModel Tipo
        {
            get { return tipo; }
            set { tipo = value; }
        }

        /// <summary>
        /// Informa o tipo do produto (0 - Produto de venda / 1 - Produto de inventário)
        /// </summary>
        public int? IndTipo
        {
            // Any int, or null, is stored as given. Only 0 and 1 have a meaning listed above.
            get { return ind_tipo; }
            set { ind_tipo = value; }
        }

        /// <summary>
        /// Informa o preço de venda do produto
        /// </summary>
        public virtual decimal? PrecoVenda
        {
            get { return vlr_preco_venda; }
            set { vlr_preco_venda = value; }
        }

        /// <summary>
        /// Informa o custo total do produto
        /// </summary>
        public decimal? CustoTotal
        {
            // Total cost, raw-material cost and markup are stored independently, and none is
            // derived from the others here.
            get { return vlr_custo_total; }
            set { vlr_custo_total = value; }
        }

        /// <summary>
        /// Custo da matéria-prima
        /// </summary>
        public decimal? CustoMateria
        {
            get { return vlr_custo_materia_prima; }
            set { vlr_custo_materia_prima = value; }
        }

        /// <summary>
        /// Percentual de markup do produto
        /// </summary>
        public decimal? NrPercMarkup
        {
            get { return nr_perc_markup; }
            set { nr_perc_markup = value; }
        }

        /// <summary>
        /// Informa a unidade de medida do produto
        /// </summary>
        public virtual int? CdUnidadeMedida
        {
            // The unit code and the unit description are separate fields, so setting one does not
            // update the other.
            get { return cd_unidade_medida; }
            set { cd_unidade_medida = value; }
        }

        /// <summary>
        /// Descrição da unidade de medida fo produto (KG,L,PÇ,EA,CX, etc)
        /// </summary>
        public string UnidadeMedida
        {
            get { return ds_unidade_medida; }
            set { ds_unidade_medida = value; }
        }

        /// <summary>
        /// Informa o objeto de Cubagem de produto
        /// </summary>
        public CubagemProduto Cubagem
        {
            // Null until assigned.
            get { return cubagem; }
            set { cubagem = value; }
        }

        /// <summary>
        /// Informa o peso líquido do produto
        /// </summary>
        public virtual decimal? PesoLiquido
        {
            // Net and gross weight are independent, and no relation between them is enforced here.
            get { return vlr_peso_liquido; }
            set { vlr_peso_liquido = value; }
        }

        /// <summary>
        /// Informa o peso bruto do produto
        /// </summary>
        public virtual decimal? PesoBruto
        {
            get { return vlr_peso_bruto; }
            set { vlr_peso_bruto = value; }
        }

        /// <summary>
        /// Informa a densidade do produto
        /// </summary>
        public decimal? Densidade
        {
            get { return vlr_densidade; }
            set { vlr_densidade = value; }
        }

        /// <summary>
        /// Informa o índice de perda referente ao produto
        /// </summary>
        public decimal? IndicePerda
        {
            get { return vlr_indice_perda; }
            set { vlr_indice_perda = value; }
        }

        /// <summary>
        /// Estoque mínimo
        /// </summary>
        public virtual decimal EstoqueMinimo
        {
            // Unlike the other amounts this is non-nullable, so an omitted value is 0 and cannot
            // be told apart from a stated zero minimum.
            get { return nr_estoque_minimo; }
            set { nr_estoque_minimo = value; }
        }

        /// <summary>
        /// Campo obrigatório nas operações de Manutenção do Produto
        /// Informa o CdIcms de Origem
        /// cd_icms_origem_mercadoria Tipo: int
        /// 0 - Sem Substituição Tributária Nacional
        /// 1 - Sem Substituição Tributária Estrageiro
        /// 2 - Com Substituição Tributária Nacional
        /// 3 - Com Substituição Tributária Estrangeiro
        /// 4 - Com Tributação Reduzida
        /// </summary>
        public virtual int? CdIcmsOrigem
        {
            // Stored as given. Values outside 0 to 4 have no meaning listed above.
            get { return cd_icms_origem_mercadoria; }
            set { cd_icms_origem_mercadoria = value; }
        }

        /// <summary>
        /// Informa o NCM do produto
        /// </summary>
        public virtual int? CdNcm
        {
            // An eight-digit NCM fits an int, but a leading zero is not kept: 01012100 is held as
            // 1012100.
            get { return cd_ncm; }
            set { cd_ncm = value; }
        }

        /// <summary>
        /// Informa o ICMS do produto
        /// </summary>
        public decimal? Icms
        {
            get { return nr_icms; }
            set { nr_icms = value; }
        }

        /// <summary>
        /// Informa o IPI de Saída
        /// </summary>
        public decimal? Ipi
        {
            // The standard IPI and the exception rate are separate values, and setting one leaves
            // the other unchanged.
            get { return nr_ipi; }
            set { nr_ipi = value; }
        }

        /// <summary>
        /// Informa o IPI quando o produto for
        /// marcado especificamente em Media/Avançada/IPI Especial
        /// </summary>
        public decimal? ExcecaoAliquotaIpiSaida
        {
            get { return nr_excecao_aliquota_ipi_saida; }
            set { nr_excecao_aliquota_ipi_saida = value; }
        }

        /// <summary>
        /// excecao_ipi
        /// O nome original da variavel é invertido
        /// Param original: Se 1 o ipi deve ser igual a 0, Senao o ipi deve ser igual ao ipi cadastrado no produto
        /// Novo parâmetro
        /// true (1): O IPI deve ser igual ao IPI cadastrado no produto
        /// false (0): O IPI deve ser igual a 0
        /// </summary>
        public bool ExcecaoIpi
        {
            // Non-nullable, so when omitted it is false. Under the rule above, false means an IPI
            // of 0, not the product's registered IPI.
            get { return fg_excecao_ipi; }
            set { fg_excecao_ipi = value; }
        }

        /// <summary>
        /// Informa se o produto a ser cadastrado é do tipo KIT
        /// </summary>
        public bool? Kit
        {
            // Null means not informed, which is kept apart from false.
            get { return fg_produto_kit; }
            set { fg_produto_kit = value; }
        }

        /// <summary>
        /// Lista de imagens do produto
        /// </summary>
        public List<string> Imagens
        {
            // Null until assigned, because no empty list is created. Readers must handle null.
            get { return imagens; }
            set { imagens = value; }
        }

        /// <summary>
        /// Informa as caixas a qual o produto está vinculado
        /// </summary>
        public List<CaixasModel> Caixas
        {
            // Null until assigned, as with Imagens.
            get { return caixas; }
            set { caixas = value; }
        }

        /// <summary>
        /// Código do usuário que está realizando a operação
        /// </summary>
        public virtual int? CdUsuario
        {
            get { return cd_usuario; }
            set { cd_usuario = value; }
        }

        /// <summary>
        /// Valor do preço individual
        /// </summary>
        public decimal? ValorIndividual
        {
            // Stored apart from PrecoVenda; neither value is derived from the other here.
            get { return vlr_preco_individual; }
            set { vlr_preco_individual = value; }
        }

        /// <summary>
        /// Informa se o produto deve ser listado no APP
        /// Caso não seja informado, o produto sempre será listado no APP (comportamento padrão)
        /// </summary>
        public bool? Aplicativo
        {
            // Three states are possible. Null is kept apart from false and is the not-informed
            // case described above.
            get { return fg_aplicativo; }
            set { fg_aplicativo = value; }
        }
    }
}
