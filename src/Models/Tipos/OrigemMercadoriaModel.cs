/*
 * Code and description for the origin of goods, backed by fields named after ICMS origin. The code
 * is nullable and no range is enforced here.
 */
namespace WebApi.Models.Tipos
{
    public class OrigemMercadoriaModel
    {
        private int? cd_icms_origem_mercadoria;
        private string ds_icms_origem_mercadoria;

        public int? CdOrigemMercadoria
        {
            get { return cd_icms_origem_mercadoria; }
            set { cd_icms_origem_mercadoria = value; }
        }

        public string OrigemMercadoria  
        {
            get { return ds_icms_origem_mercadoria; }
            set { ds_icms_origem_mercadoria = value; }
        }
    }
}
