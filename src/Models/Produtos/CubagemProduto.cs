using System.ComponentModel.DataAnnotations;


namespace WebApi.Models.Produtos
{
    /// <summary>
    /// All three dimensions are required and nullable, so an omitted one is rejected. No unit or
    /// range is checked, so zero or negative values pass.
    /// </summary>
    public class CubagemProduto
    {
        /// <summary>
        /// Informa a altura do produto para cubagem
        /// </summary>
        private decimal? vlr_cubagem_altura;

        /// <summary>
        /// Informa a largura do produto para a cubagem
        /// </summary>
        private decimal? vlr_cubagem_largura;

        /// <summary>
        /// Informa o comprimento do produto para a cubagem
        /// </summary>
        private decimal? vlr_cubagem_comprimento;

        /// <summary>
        /// Informa a altura do produto para cubagem
        /// </summary>
        [Required(ErrorMessage = "O campo 'Altura' deve ser informado")]
        public decimal? Altura
        {
            get { return vlr_cubagem_altura; }
            set { vlr_cubagem_altura = value; }
        }

        /// <summary>
        /// Informa a largura do produto para a cubagem
        /// </summary>
        [Required(ErrorMessage = "O campo 'Largura' deve ser informado")]
        public decimal? Largura
        {
            get { return vlr_cubagem_largura; }
            set { vlr_cubagem_largura = value; }
        }

        /// <summary>
        /// Informa o comprimento do produto para a cubagem
        /// </summary>
        [Required(ErrorMessage = "O campo 'Comprimento' deve ser informado")]
        public decimal? Comprimento
        {
            get { return vlr_cubagem_comprimento; }
            set { vlr_cubagem_comprimento = value; }
        }
    }
}
