/*
 * Product type lookup with a code, a description and two nullable flags. For each flag, null means
 * the value was not given, which is distinct from false.
 */
namespace WebApi.Models.Tipos
{
    public class TipoProdutoModel
    {
        private int? cd_tipo_produto;
        private string ds_tipo_produto;
        private bool? fg_nao_calcula_comissao_desconto;
        private bool? fg_tipo_servico;

        public int? CdTipoProduto
        {
            get { return cd_tipo_produto; }
            set { cd_tipo_produto = value; }
        }

        public string TipoProduto
        {
            get { return ds_tipo_produto; }
            set { ds_tipo_produto = value; }
        }

        /// <summary>
        /// Has three states: true, false or null. Code that reads it must decide how to treat null,
        /// since nothing here defaults it.
        /// </summary>
        public bool? NaoCalculaComissaoDesconto
        {
            get { return fg_nao_calcula_comissao_desconto; }
            set { fg_nao_calcula_comissao_desconto = value; }
        }

        public bool? TipoServico
        {
            get { return fg_tipo_servico; }
            set { fg_tipo_servico = value; }
        }
    }
}
