using System.Web;

namespace WebApi.Models.Produtos
{
    /// <summary>
    /// The public names say Subcategoria while the backing fields use a different name. A search
    /// for usages must cover both.
    /// </summary>
    public class SubcategoriaModel
    {
        /// <summary>
        /// Código da SUBCATEGORIA do produto
        /// </summary>
        private int? cd_benchmark;

        /// <summary>
        /// Nome da SUBCATEGORIA do produto
        /// </summary>
        private string ds_benchmark;

        /// <summary>
        /// Código da SUBCATEGORIA do produto
        /// </summary>
        public int? CdSubcategoria
        {
            get { return cd_benchmark; }
            set { cd_benchmark = value; }
        }

        /// <summary>
        /// Nome da SUBCATEGORIA do produto
        /// </summary>
        public string Subcategoria
        {
            get { return ds_benchmark; }
            set { ds_benchmark = value; }
        }
    }
}
