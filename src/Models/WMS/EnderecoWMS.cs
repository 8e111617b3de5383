/*
 * Describes a warehouse address by street, building and floor, with flags for transit, movable and
 * fixed positions. NrEndereco and Fixo compute their values from the other fields instead of only
 * returning what was stored.
 */
using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.WMS
{
    public class EnderecoWMS
    {
        private int? cd_wms_endereco;
        private string ds_endereco;
        private string ds_rua;
        private string ds_predio;
        private string ds_andar;
        private string ds_endereco_codigo;

        private bool? fg_transitorio;
        private bool? fg_movel;
        private bool? fg_fixo;

        public int? CdEnderecoWMS
        {
            get { return cd_wms_endereco; }
            set { cd_wms_endereco = value; }
        }

        public string Endereco
        {
            get { return ds_endereco; }
            set { ds_endereco = value; }
        }

        [Required]
        public string NrEndereco
        {
            // Returns Rua.Predio.Andar when all three parts are non-null; for example, A, 03 and 2
            // give "A.03.2". Otherwise it returns the stored code. The setter stores only that
            // code, so once all three parts are set, a written code is not what the getter
            // returns. Required validates this computed value.
            get { return ds_rua != null && ds_predio != null && ds_andar != null ? ds_rua + "." + ds_predio + "." + ds_andar : ds_endereco_codigo; }
            set { ds_endereco_codigo = value; }
        }

        public string Rua
        {
            get { return ds_rua; }
            set { ds_rua = value; }
        }

        public string Predio
        {
            get { return ds_predio; }
            set { ds_predio = value; }
        }

        public string Andar
        {
            get { return ds_andar; }
            set { ds_andar = value; }
        }

        public bool? Transitorio
        {
            get { return fg_transitorio; }
            set { fg_transitorio = value; }
        }

        public bool? Movel
        {
            get { return fg_movel; }
            set { fg_movel = value; }
        }

        public bool? Fixo
        {
            // An explicit Fixo value wins. Otherwise, if Movel or Transitorio has a value, Fixo is
            // true only when neither is true: Movel false with Transitorio null gives true, and
            // Movel true gives false. When all three are null, Fixo is null.
            get { return fg_fixo ?? ((fg_movel.HasValue || fg_transitorio.HasValue) ? (bool?)(fg_movel != true && fg_transitorio != true) : (bool?)null); }
            set { fg_fixo = value; }
        }
    }
}
