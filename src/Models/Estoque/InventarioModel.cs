/*
 * Holds a nullable numeric code, a text value and a nullable numeric indicator through
 * pass-through properties with no validation attributes; EstoqueLiquidoProduto and OrdemEntrada
 * both reference it.
 */
using System.ComponentModel.DataAnnotations;
using System.Net.NetworkInformation;
using System.Web.Http;

namespace WebApi.Models.Estoque
{
    public class InventarioModel
    {
        #region "Atributos"

        private int? cd_inventario = null;
        private string ds_inventario = null;
        private int? ind_tipo_inventario = null;

        #endregion

        #region "Propriedades"

        public int? CdInventario { get => cd_inventario; set => cd_inventario = value; }
        public string Inventario { get => ds_inventario; set => ds_inventario = value; }
        public int? TipoInventario { get => ind_tipo_inventario; set => ind_tipo_inventario = value; }

        #endregion
    }
}
