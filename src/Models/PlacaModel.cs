/*
 * Holds a vehicle plate, its state code and an RNTC value as strings; TransportadoraModel builds
 * lists of these from its plate table.
 */
namespace WebApi.Models
{
    public class PlacaModel
    {
        private string ds_placa;
        private string ds_uf;
        private string nr_rntc;
        public string Placa
        {
            get { return ds_placa; }
            set { ds_placa = value; }
        }
        public string UF
        {
            get { return ds_uf; }
            set { ds_uf = value; }
        }
        public string RNTC
        {
            get { return nr_rntc; }
            set { nr_rntc = value; }
        }
    }
}
