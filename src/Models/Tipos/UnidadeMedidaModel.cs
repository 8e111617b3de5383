/*
 * Unit of measure exposed as Codigo and Descricao rather than prefixed names. The int code
 * defaults to 0 when unset.
 */
namespace WebApi.Models.Tipos
{
    public class UnidadeMedidaModel
    {
        private int cd_unidade_medida;
        private string ds_unidade_medida;

        public int Codigo
        {
            get { return cd_unidade_medida; }
            set { cd_unidade_medida = value; }
        }

        public string Descricao
        {
            get { return ds_unidade_medida; }
            set { ds_unidade_medida = value; }
        }
        
    }
}
