/*
 * Carries one order inside a load assembly with its customer, address, coordinates, weight,
 * cubage, sequence and delivery flags. Validation attributes require the order code and gross
 * weight. Every value-type field is nullable, which lets Required detect an omitted value instead
 * of seeing a default zero.
 */
using System.ComponentModel.DataAnnotations;

namespace WebApi.Models
{
    public class PedidoMontagemCarga
    {
        private int? cd_pedido_venda;
        /// <summary>
        /// These start as false, not null. A payload that omits them keeps false, while an explicit
        /// null overwrites it.
        /// </summary>
        private bool? fg_entregue = false;
        private bool? fg_reentrega = false;
        /// <summary>
        /// New instances begin with this default situation text until a caller replaces it.
        /// </summary>
        private string ds_situacao = "Aguard. Transporte";
        private string ds_informacao;
        private int? nr_sequencia;
        private decimal? nr_peso_bruto;
        private int? cd_cliente;
        private string ds_endereco;
        private string ds_uf;
        private string ds_cliente;
        private decimal? nr_cubagem;
        private string nr_localizacao_latitude;
        private string nr_localizacao_longitude;
        private string ds_tipo_rota;

        /// <summary>
        /// Fails model validation only when the value is null; 0 passes, since Required checks
        /// presence, not range.
        /// </summary>
        [Required(ErrorMessage = "É necessário informar o(s) Código(s) do (s) Pedido(s) de Venda")]
        public int? CdPedidoVenda
        {
            get { return cd_pedido_venda; }
            set { cd_pedido_venda = value;}
        }
        public string NomeCliente
        {
            get { return ds_cliente; }
            set { ds_cliente = value; }
        }
        /// <summary>
        /// Coordinates are kept as strings; nothing here parses or range-checks them.
        /// </summary>
        public string LocalizacaoLatitude
        {
            get { return nr_localizacao_latitude; }
            set { nr_localizacao_latitude = value; }
        }
        public string LocalizacaoLongitude
        {
            get { return nr_localizacao_longitude; }
            set { nr_localizacao_longitude = value; }
        }
        public string TipoRota
        {
            get { return ds_tipo_rota; }
            set { ds_tipo_rota = value; }
        }

        public int? CdCliente
        {
            get { return cd_cliente; }
            set { cd_cliente = value;}
        }
       
        public string Endereco
        {
            get { return ds_endereco; }
            set { ds_endereco = value;}
        }
        public string UF
        {
            get { return ds_uf; }
            set { ds_uf = value;}
        }
       
        /// <summary>
        /// Same rule as the order code: null is rejected, while 0 or a negative weight passes
        /// validation.
        /// </summary>
        [Required(ErrorMessage = "É necessário informar o Peso Bruto do Pedido")]
        public decimal? PesoBruto
        {
            get { return nr_peso_bruto; }
            set { nr_peso_bruto = value;}
        }
        public string Situacao
        {
            get { return ds_situacao; }
            set { ds_situacao = value;}
        }
        
        /// <summary>
        /// Null means no position has been assigned; no uniqueness among orders is enforced here.
        /// </summary>
        public int? Sequencia
        {
            get { return nr_sequencia; }
            set { nr_sequencia = value;}
        }

        public string Informacao
        {
            get { return ds_informacao; }
            set { ds_informacao = value;}
        }
        
        public bool? Entregue
        {
            get { return fg_entregue; }
            set { fg_entregue = value;}
        }

        public bool? Reentrega
        {
            get { return fg_reentrega; }
            set { fg_reentrega = value;}
        }
        
        public decimal? Cubagem
        {
            get { return nr_cubagem; }
            set { nr_cubagem = value;}
        }
    }

}
