/*
 * Input for moving a product lot from one warehouse address to another. Every member is Required,
 * and each has its own Portuguese error message.
 */
using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.WMS
{
    public class TransferenciaWMS
    {
        private int? cd_produto;
        private string nr_produto;
        private string lote;
        private int? quantidade;

        private EnderecoWMS endereco_origem;
        private EnderecoWMS endereco_destino;

        private int? cd_usuario;

        [Required(ErrorMessage = "O código do produto deve ser informado")]
        public int? CdProduto
        {
            get { return cd_produto; }
            set { cd_produto = value; }
        }

        [Required(ErrorMessage = "O número do produto deve ser informado")]
        public string NrProduto
        {
            get { return nr_produto; }
            set { nr_produto = value; }
        }

        /// <summary>
        /// Required on a string also rejects empty or whitespace-only values by default, not just
        /// null.
        /// </summary>
        [Required(ErrorMessage = "O lote deve ser informado")]
        public string Lote
        {
            get { return lote; }
            set { lote = value; }
        }

        /// <summary>
        /// The int? type holds whole units only, unlike the decimal quantity in DadosPicking.
        /// </summary>
        [Required(ErrorMessage = "A quantidade deve ser informada")]
        public int? Quantidade
        {
            get { return quantidade; }
            set { quantidade = value; }
        }

        /// <summary>
        /// Required only rejects a null address. An EnderecoWMS instance with every field empty
        /// still passes this check.
        /// </summary>
        [Required(ErrorMessage = "O endereço de origem deve ser informado")]
        public EnderecoWMS EnderecoOrigem
        {
            get { return endereco_origem; }
            set { endereco_origem = value; }
        }

        [Required(ErrorMessage = "O endereco de destino deve ser informado")]
        public EnderecoWMS EnderecoDestino
        {
            get { return endereco_destino; }
            set { endereco_destino = value; }
        }

        [Required(ErrorMessage = "O usuário que está realizando a operação deve ser informado")]
        public int? Usuario
        {
            get { return cd_usuario; }
            set { cd_usuario = value; }
        }
    }
}
