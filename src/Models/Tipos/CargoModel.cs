/*
 * Code and description pair for a job role. CdCargo is a plain int, so it reads 0 when never set.
 */
namespace WebApi.Models.Tipos
{
    public class CargoModel
    {
        private int cd_cargo;
        private string ds_cargo;

        public int CdCargo
        {
            get { return cd_cargo; }
            set { cd_cargo = value; }
        }

        public string Cargo
        {
            get { return ds_cargo; }
            set { ds_cargo = value; }
        }
    }
}
