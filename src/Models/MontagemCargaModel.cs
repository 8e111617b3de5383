using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace WebApi.Models
{
    /// <summary>
    /// Every value type is nullable, so an omitted value stays null and is not confused with zero.
    /// Check HasValue or use ?? before doing arithmetic.
    /// </summary>
    public class MontagemCargaModel
    {
        #region Variáveis Privadas

        private int? cd_montagem_carga;
        private System.DateTime? dt_inclusao;
        private System.DateTime? dt_entrega;
        private string ds_placa;
        private TransportadoraModel transportadora;
        private decimal? nr_km_saida;
        private decimal? nr_km_chegada;
        /// <summary>
        /// Not derived here from KmSaida and KmChegada. For example, saída 1200 and chegada 1350
        /// give 150 only if the caller stores it.
        /// </summary>
        private decimal? nr_km_rodado;
        private System.DateTime? nr_hora_saida;
        private System.DateTime? nr_hora_chegada;
        private string ds_recebedor;
        private decimal? nr_peso_extra;
        /// <summary>
        /// PesoTotal and CubagemTotal are stored values. Nothing here sums the orders, adds
        /// PesoExtra, or checks the totals against CargaMaxima or CubagemMaxima.
        /// </summary>
        private decimal? nr_peso_total;
        private string ds_motorista;
        private int? ind_situacao;
        /// <summary>
        /// Text, and not computed from DataHoraSaida and DataHoraChegada.
        /// </summary>
        private string nr_hora_total;
        private decimal? nr_cubagem_total;
        /// <summary>
        /// PedidosVenda and Transportadora start as null and no list is created, so null-check them
        /// before iterating or reading members.
        /// </summary>
        private List<PedidoMontagemCarga> pedidos;
        /// <summary>
        /// Kept nullable on purpose: [Required] on Usuario fails only on null, and a non-nullable
        /// int would default to 0 and always pass. The check applies only where DataAnnotations
        /// validation runs.
        /// </summary>
        private int? usuario;
        private decimal? nr_cubagem_maxima;
        private decimal? nr_carga_maxima;
        private decimal? vlr_total_pedidos;

        #endregion

        #region Propriedades Públicas

        /// <summary>
        /// Código da montagem de carga
        /// </summary>
        public int? CdMontagemCarga
        {
            get { return cd_montagem_carga; }
            set { cd_montagem_carga = value; }
        }

        /// <summary>
        /// Data da inclusao da montagem de carga
        /// </summary>
        public System.DateTime? DataInclusao
        {
            get { return dt_inclusao; }
            set { dt_inclusao = value; }
        }

        /// <summary>
        /// Data de entrega da montagem
        /// </summary>
        public System.DateTime? DataEntrega
        {
            get { return dt_entrega; }
            set { dt_entrega = value; }
        }

        /// <summary>
        /// Placa do veículo
        /// </summary>
        public string Placa
        {
            get { return ds_placa; }
            set { ds_placa = value; }
        }

        /// <summary>
        /// Quilometragem de saída
        /// </summary>
        public decimal? KmSaida
        {
            get { return nr_km_saida; }
            set { nr_km_saida = value; }
        }

        /// <summary>
        /// Quilometragem de chegada
        /// </summary>
        public decimal? KmChegada
        {
            get { return nr_km_chegada; }
            set { nr_km_chegada = value; }
        }

        /// <summary>
        /// Quilometragem rodada
        /// </summary>
        public decimal? KmRodado
        {
            get { return nr_km_rodado; }
            set { nr_km_rodado = value; }
        }

        /// <summary>
        /// Data e hora de saída
        /// </summary>
        public System.DateTime? DataHoraSaida
        {
            get { return nr_hora_saida; }
            set { nr_hora_saida = value; }
        }

        /// <summary>
        /// Data e hora de chegada
        /// </summary>
        public System.DateTime? DataHoraChegada
        {
            get { return nr_hora_chegada; }
            set { nr_hora_chegada = value; }
        }

        /// <summary>
        /// Hora total
        /// </summary>
        public string HoraTotal
        {
            get { return nr_hora_total; }
            set { nr_hora_total = value; }
        }

        /// <summary>
        /// Nome do recebedor da carga
        /// </summary>
        public string Recebedor
        {
            get { return ds_recebedor; }
            set { ds_recebedor = value; }
        }

        /// <summary>
        /// Valor total dos pedidos de venda presentes na montagem
        /// </summary>
        public decimal? ValorTotalPedidos
        {
            get { return vlr_total_pedidos; }
            set { vlr_total_pedidos = value; }
        }

        /// <summary>
        /// Cubagem máxima
        /// </summary>
        public decimal? CubagemMaxima
        {
            get { return nr_cubagem_maxima; }
            set { nr_cubagem_maxima = value; }
        }

        /// <summary>
        /// Carga máxima
        /// </summary>
        public decimal? CargaMaxima
        {
            get { return nr_carga_maxima; }
            set { nr_carga_maxima = value; }
        }

        /// <summary>
        /// Peso extra
        /// </summary>
        public decimal? PesoExtra
        {
            get { return nr_peso_extra; }
            set { nr_peso_extra = value; }
        }

        /// <summary>
        /// Peso total da montagem
        /// </summary>
        public decimal? PesoTotal
        {
            get { return nr_peso_total; }
            set { nr_peso_total = value; }
        }

        /// <summary>
        /// Nome do motorista do veículo
        /// </summary>
        public string Motorista
        {
            get { return ds_motorista; }
            set { ds_motorista = value; }
        }

        /// <summary>
        /// Situação da montagem de carga
        /// </summary>
        public int? Situacao
        {
            get { return ind_situacao; }
            set { ind_situacao = value; }
        }

        /// <summary>
        /// Cubagem total
        /// </summary>
        public decimal? CubagemTotal
        {
            get { return nr_cubagem_total; }
            set { nr_cubagem_total = value; }
        }

        /// <summary>
        /// Código do usuário
        /// </summary>
        [Required(ErrorMessage = "O usuário que está realizando a operação deve ser informado")]
        public int? Usuario
        {
            get { return usuario; }
            set { usuario = value; }
        }

        /// <summary>
        /// Transportadora do montagem de carga
        /// </summary>
        public TransportadoraModel Transportadora
        {
            get { return transportadora; }
            set { transportadora = value; }
        }

        /// <summary>
        /// Pedidos presentes na montagem de carga
        /// </summary>
        public List<PedidoMontagemCarga> PedidosVenda
        {
            get { return pedidos; }
            set { pedidos = value; }
        }
        #endregion
    }
}
