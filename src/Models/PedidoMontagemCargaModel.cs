/*
 * Summarizes one sales order as a candidate for a load: inclusion date, value, customer, address,
 * UF, CEP, gross weight, total cubage and a truck-restriction flag. Unlike PedidoMontagemCarga,
 * every value type here is non-nullable. A missing value therefore reads as zero, false or
 * DateTime.MinValue rather than null.
 */
using System;

namespace WebApi.Models
{
    public class PedidoMontagemCargaModel
    {
        private DateTime dt_inclusao;
        private int cd_pedido_venda;
        private decimal vlr_total;
        private int cd_cliente;
        private string ds_razao_social_cliente;
        private string ds_endereco_cliente;
        private string ds_uf_cliente;
        private decimal nr_peso_bruto;
        private string nr_cep;
        private string ds_cidade;
        private decimal nr_cubagem_total;
        private bool fg_restricao_caminhao;
        
        public DateTime DataInclusao
        {
            get { return dt_inclusao; }
            set { dt_inclusao = value; }
        }

        public int CdPedidoVenda
        {
            get { return cd_pedido_venda; }
            set { cd_pedido_venda = value; }
        }

        public decimal ValorTotal
        {
            get { return vlr_total; }
            set { vlr_total = value; }
        }

        public int CdCliente
        {
            get { return cd_cliente; }
            set { cd_cliente = value; }
        }
        /// <summary>
        /// NomeCliente reads and writes the razao social field.
        /// </summary>
        public string NomeCliente
        {
            get { return ds_razao_social_cliente; }
            set { ds_razao_social_cliente = value; }
        }

        public string Endereco
        {
            get { return ds_endereco_cliente; }
            set { ds_endereco_cliente = value; }
        }
        public string UF
        {
            get { return ds_uf_cliente; }
            set { ds_uf_cliente = value; }
        }
        public decimal PesoBruto
        {
            get { return nr_peso_bruto;}
            set { nr_peso_bruto = value;}
        }

        /// <summary>
        /// CEP is a string, so leading zeros and a hyphen survive as given.
        /// </summary>
        public string CEP
        {
            get { return nr_cep; }
            set { nr_cep = value;}
        }

        /// <summary>
        /// Regiao reads and writes the city field, so whatever is stored as the city is what
        /// callers see as the region.
        /// </summary>
        public string Regiao
        {
            get { return ds_cidade; }
            set { ds_cidade = value;}
        }

        public decimal CubagemTotal
        {
            get {return nr_cubagem_total; }
            set {nr_cubagem_total = value;}
        }

        /// <summary>
        /// Defaults to false, so an order that never had this assigned shows no restriction.
        /// </summary>
        public bool RestricaoCaminhao
        {
            get { return fg_restricao_caminhao; }
            set { fg_restricao_caminhao = value; }
        }

    }
}
