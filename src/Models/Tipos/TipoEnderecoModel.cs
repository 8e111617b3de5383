/*
 * Address type code and description. The code is a non-nullable int, so an unset code reads 0.
 */
namespace WebApi.Models.Tipos
{
    public class TipoEnderecoModel
    {
        private int cd_tipo_endereco;
        private string ds_tipo_endereco;

        public int CdTipoEndereco
        {
            get { return cd_tipo_endereco; }
            set { cd_tipo_endereco = value; }
        }

        public string TipoEndereco
        {
            get { return ds_tipo_endereco; }
            set { ds_tipo_endereco = value; }
        }
    }
}
