/*
 * Document type code and description. The code is nullable and there are no validation attributes,
 * so both values may arrive empty.
 */
namespace WebApi.Models.Tipos
{
    public class TipoDocumentoModel
    {
        private int? cd_tipo_documento;
        private string ds_tipo_documento;

        public int? CdTipoDocumento
        {
            get { return cd_tipo_documento; }
            set { cd_tipo_documento = value; }
        }

        public string TipoDocumento
        {
            get { return ds_tipo_documento; }
            set { ds_tipo_documento = value; }
        }
    }
}
