/*
 * Client type code and description. Required on the nullable code makes DataAnnotations validation
 * fail when CdTipoCliente is null; the description is optional.
 */
using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.Tipos
{
    public class TipoClienteModel
    {
        private int? cd_tipo_cliente;
        private string ds_tipo_cliente;

        [Required]
        public int? CdTipoCliente
        {
            get { return cd_tipo_cliente; }
            set { cd_tipo_cliente = value; }
        }

        public string TipoCliente
        {
            get { return ds_tipo_cliente; }
            set { ds_tipo_cliente = value; }
        }
    }
}
