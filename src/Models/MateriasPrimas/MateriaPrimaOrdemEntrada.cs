/*
 * Extends MateriaPrima with quantity, price, adjustment, date and CdCfop fields, with Required on
 * the code, quantity, unit value and date. OrdemEntrada keeps a list of these, and its
 * DataTableMateriasPrimas reads these values and swaps nulls for fixed default markers.
 */
using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.MateriasPrimas
{
    public class MateriaPrimaOrdemEntrada : MateriaPrima
    {
        #region "Atributos"

        private decimal? nr_quantidade = null;
        private decimal? vlr_unitario = null;
        private decimal? vlr_adicional = null;
        private decimal? vlr_desconto = null;
        private System.DateTime? dt_previsao_entrega = null;

        private int? cd_cfop = null;

        #endregion

        #region "Propriedades"

        /// <summary>
        /// The override adds Required and stores through base.CdMateriaPrima, so the value lives in
        /// the base field and reads the same through either type.
        /// </summary>
        [Required(ErrorMessage = "O campo 'CdMateriaPrima' deve ser informado para todas as matérias primas")]
        public override int? CdMateriaPrima { get => base.CdMateriaPrima; set => base.CdMateriaPrima = value; }
        
        [Required(ErrorMessage = "O campo 'Quantidade' deve ser informado para todas as matérias primas")]
        public decimal? Quantidade { get => nr_quantidade; set => nr_quantidade = value; }
        
        [Required(ErrorMessage = "O campo 'ValorUnitario' deve ser informado para todas as matérias primas")]
        public decimal? ValorUnitario { get => vlr_unitario; set => vlr_unitario = value; }

        /// <summary>
        /// ValorAdicional and ValorDesconto are optional, and DataTableMateriasPrimas writes
        /// Decimal.Zero for either one when it is null.
        /// </summary>
        public decimal? ValorAdicional { get => vlr_adicional; set => vlr_adicional = value; }

        public decimal? ValorDesconto { get => vlr_desconto; set => vlr_desconto = value; }

        [Required(ErrorMessage = "O campo 'DtPrevisaoEntrega' deve ser informado para todas as matérias primas")]
        public System.DateTime? DtPrevisaoEntrega { get => dt_previsao_entrega; set => dt_previsao_entrega = value; }

        /// <summary>
        /// CdCfop is optional; a null becomes Int32.MinValue in the cd_operacao_fiscal column of
        /// the DataTable row.
        /// </summary>
        public int? CdCfop { get => cd_cfop; set => cd_cfop = value; }

        #endregion
    }
}
