/*
 * Code and description pair for a brand. The code is nullable and stays null when not supplied.
 */
namespace WebApi.Models.Tipos
{
    public class MarcaModel
    {
        private int? cd_marca;
        private string ds_marca;

        public int? CdMarca
        {
            get { return cd_marca; }
            set { cd_marca = value; }
        }

        public string Marca
        {
            get { return ds_marca; }
            set { ds_marca = value; }
        }
    }
}
