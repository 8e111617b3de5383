/*
 * Country code and name. The code is nullable and stays null when no country code is given.
 */
namespace WebApi.Models.Tipos
{
    public class PaisModel
    {
        private int? cd_pais;
        private string ds_pais;

        public int? CdPais
        {
            get { return cd_pais; }
            set { cd_pais = value; }
        }

        public string Pais
        {
            get { return ds_pais; }
            set { ds_pais = value; }
        }
    }
}
