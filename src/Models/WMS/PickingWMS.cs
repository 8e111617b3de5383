/*
 * Input for a picking operation. It holds the product, lot, quantity and acting user, plus
 * optional packaging kind, package count, person in charge, gross weight and inventory details.
 */
using System.ComponentModel.DataAnnotations;
using WebApi.Models.Estoque;
using WebApi.Models.Tipos;

namespace WebApi.Models.WMS
{
    public class DadosPicking
    {
        /// <summary>
        /// The product can be identified by CdProduto or NrProduto. Neither is required here, so
        /// either may be null.
        /// </summary>
        private int? cd_produto;
        private string nr_produto;
        private string lote;
        /// <summary>
        /// Decimal quantity, while TransferenciaWMS takes an int, so fractional quantities fit
        /// here.
        /// </summary>
        private decimal? quantidade;


        private int? cd_usuario;

        //DADOS ADICIONAIS QUE SERÃO ENVIADOS PARA INTEGRAÇÃO NA CONCLUSÃO DO PICKING
        private UnidadeMedidaModel v_especie;
        private int? quantidade_embalagens;
        private string v_ds_responsavel;
        private decimal? v_nr_peso_bruto;

        private InventarioModel v_inventario;
        
        public int? CdProduto
        {
            get { return cd_produto; }
            set { cd_produto = value; }
        }

        public string NrProduto
        {
            get { return nr_produto; }
            set { nr_produto = value; }
        }

        public string Lote
        {
            get { return lote; }
            set { lote = value; }
        }

        public decimal? Quantidade
        {
            get { return quantidade; }
            set { quantidade = value; }
        }

        /// <summary>
        /// Required fails validation when Usuario is null. It is the only checked member, so
        /// product, lot and quantity may all be absent and still pass.
        /// </summary>
        [Required(ErrorMessage = "O usuário que está realizando a operação deve ser informado")]
        public int? Usuario
        {
            get { return cd_usuario; }
            set { cd_usuario = value; }
        }

        //DADOS ADICIONAIS QUE SERÃO ENVIADOS PARA INTEGRAÇÃO NA CONCLUSÃO DO PICKING
        public UnidadeMedidaModel Especie
        {
            get { return v_especie; }
            set { v_especie = value; }
        }

        /// <summary>
        /// Number of packages as an int, kept separate from the decimal Quantidade and PesoBruto.
        /// </summary>
        public int? QuantidadeEmbalagens
        {
            get { return quantidade_embalagens; }
            set { quantidade_embalagens = value; }
        }

        public string Responsavel
        {
            get { return v_ds_responsavel; }
            set { v_ds_responsavel = value; }
        }

        public decimal? PesoBruto
        {
            get { return v_nr_peso_bruto; }
            set { v_nr_peso_bruto = value; }
        }

        public InventarioModel Inventario
        {
            get { return v_inventario; }
            set { v_inventario = value; }
        }
    }
}
