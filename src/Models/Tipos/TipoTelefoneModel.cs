/*
 * Phone type code and description. The int code cannot be null, so it reads 0 when the input omits
 * it.
 */
namespace WebApi.Models.Tipos
{
    public class TipoTelefoneModel
    {
        private int cd_tipo_telefone;
        private string ds_tipo_telefone;
        
        public int CdTipoTelefone
        {
            get { return cd_tipo_telefone; }
            set { cd_tipo_telefone = value; }
        }

        public string TipoTelefone
        {
            get { return ds_tipo_telefone; }
            set { ds_tipo_telefone = value; }
        }
    }
}
