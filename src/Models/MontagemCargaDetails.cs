/*
 * Describes one sales order within a load assembly: order code, gross weight, delivered and
 * redelivery flags, situation, information text and a sequence number. Each property is a get/set
 * over a private field with no checks.
 */
using System.Web;

namespace WebApi.Models
{
    public class MontagemCargaDetails
    {

        private int cd_pedido_venda;
        public int CodigoPedidoVenda
        {
            get
            {
                return cd_pedido_venda;
            }
            set
            {
                cd_pedido_venda = value;
            }
        }

        /// <summary>
        /// Gross weight, with no unit, sign or range check.
        /// </summary>
        private decimal nr_peso_bruto;
        public decimal NumeroPesoBruto
        {
            get
            {
                return nr_peso_bruto;
            }
            set
            {
                nr_peso_bruto = value;
            }
        }

        /// <summary>
        /// Entregue and Reentrega are independent flags; nothing stops both being true, or both
        /// false.
        /// </summary>
        private bool fg_entregue;
        public bool Entregue
        {
            get
            {
                return fg_entregue;
            }
            set
            {
                fg_entregue = value;
            }
        }

        private string ds_situacao;
        public string DescricaoSituacao
        {
            get
            {
                return ds_situacao;
            }
            set
            {
                ds_situacao = value;
            }
        }

        /// <summary>
        /// A decimal rather than an int, so fractional values such as 1.5 are accepted and stored
        /// unchanged.
        /// </summary>
        private decimal nr_sequencia;
        public decimal NumeroSequencia
        {
            get
            {
                return nr_sequencia;
            }
            set
            {
                nr_sequencia = value;
            }
        }

        private string ds_informacao;
        public string DescricaoInformacao
        {
            get
            {
                return ds_informacao;
            }
            set
            {
                ds_informacao = value;
            }
        }

        private bool fg_reentrega;
        public bool Reentrega
        {
            get
            {
                return fg_reentrega;
            }
            set
            {
                fg_reentrega = value;
            }
        }

    }
}
