/*
 * Carries a flat set of nullable figures in three parallel groups, the Clientes, Pedidos and
 * ValorPedidos properties, each pairing a MesAtual and a MesAnterior figure with a Percentual
 * value, a MediaUltimos3Meses value and a PercentualMedia value. No value is computed here: every
 * property only reads or writes its backing field, so whatever fills the object must keep each
 * group consistent. Clientes and Pedidos counts are int? while every average, percentage and
 * ValorPedidos figure is decimal?.
 */
namespace WebApi.Models.ExecutivoConta
{
    public class Indicador
    {
        #region "Atributos"

        /// <summary>
        /// The cliente_ fields back the Clientes properties; the two monthly counts are whole
        /// numbers and the three figures built from them are decimals.
        /// </summary>
        private int? cliente_novos_mes_atual;
        private int? cliente_novos_mes_anterior;
        private decimal? cliente_nr_perc_mes_atual_anterior;
        private decimal? cliente_nr_media_3_meses;
        private decimal? cliente_nr_perc_med_3_meses;

        /// <summary>
        /// The pv_ fields back both the Pedidos and the ValorPedidos properties; the pv_valor_ ones
        /// repeat the same five-field layout with decimal monthly figures instead of int.
        /// </summary>
        private int? pv_novos_mes_atual;
        private int? pv_novos_mes_anterior;
        private decimal? pv_nr_perc_mes_atual_anterior;
        private decimal? pv_nr_media_3_meses;
        private decimal? pv_nr_perc_med_3_meses;
        private decimal? pv_valor_novos_mes_atual;
        private decimal? pv_valor_novos_mes_anterior;
        private decimal? pv_valor_nr_perc_mes_atual_anterior;
        private decimal? pv_valor_nr_media_3_meses;
        private decimal? pv_valor_nr_perc_med_3_meses;

        #endregion

        #region "Propriedades"

        public int? ClientesNovosMesAtual
        {
            get => cliente_novos_mes_atual;
            set => cliente_novos_mes_atual = value;
        }
        public int? ClientesNovosMesAnterior
        {
            get => cliente_novos_mes_anterior;
            set => cliente_novos_mes_anterior = value;
        }
        /// <summary>
        /// A null here, as in every other Percentual or Media property, means no value was
        /// supplied, because the class never falls back to working it out from the two monthly
        /// counts.
        /// </summary>
        public decimal? ClientesPercentualMesAnterior
        {
            get => cliente_nr_perc_mes_atual_anterior;
            set => cliente_nr_perc_mes_atual_anterior = value;
        }
        public decimal? ClientesMediaUltimos3Meses
        {
            get => cliente_nr_media_3_meses;
            set => cliente_nr_media_3_meses = value;
        }
        public decimal? ClientesPercentualMediaUltimos3Meses
        {
            get => cliente_nr_perc_med_3_meses;
            set => cliente_nr_perc_med_3_meses = value;
        }

        public int? PedidosNovosMesAtual
        {
            get => pv_novos_mes_atual;
            set => pv_novos_mes_atual = value;
        }
        public int? PedidosNovosMesAnterior
        {
            get => pv_novos_mes_anterior;
            set => pv_novos_mes_anterior = value;
        }
        public decimal? PedidosPercentualMesAnterior
        {
            get => pv_nr_perc_mes_atual_anterior;
            set => pv_nr_perc_mes_atual_anterior = value;
        }
        public decimal? PedidosMediaUltimos3Meses
        {
            get => pv_nr_media_3_meses;
            set => pv_nr_media_3_meses = value;
        }
        public decimal? PedidosPercentualMediaUltimos3Meses
        {
            get => pv_nr_perc_med_3_meses;
            set => pv_nr_perc_med_3_meses = value;
        }
        /// <summary>
        /// The ValorPedidos group mirrors the Pedidos group field for field, so adding a figure to
        /// one group usually means adding the matching field and property to the other.
        /// </summary>
        public decimal? ValorPedidosNovosMesAtual
        {
            get => pv_valor_novos_mes_atual;
            set => pv_valor_novos_mes_atual = value;
        }
        public decimal? ValorPedidosNovosMesAnterior
        {
            get => pv_valor_novos_mes_anterior;
            set => pv_valor_novos_mes_anterior = value;
        }
        public decimal? ValorPedidosPercentualMesAnterior
        {
            get => pv_valor_nr_perc_mes_atual_anterior;
            set => pv_valor_nr_perc_mes_atual_anterior = value;
        }
        public decimal? ValorPedidosMediaUltimos3Meses
        {
            get => pv_valor_nr_media_3_meses;
            set => pv_valor_nr_media_3_meses = value;
        }
        public decimal? ValorPedidosPercentualMediaUltimos3Meses
        {
            get => pv_valor_nr_perc_med_3_meses;
            set => pv_valor_nr_perc_med_3_meses = value;
        }

        #endregion
    }
}
