using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.Produtos
{
    /// <summary>
    /// Classe com as informações do produto para cadastro
    /// </summary>
    public class ProdutoModel : ProdutoBase
    {
        /// <summary>
        /// Número do código informado pelo cliente
        /// </summary>
        [Required(ErrorMessage = "O campo 'NrCodigo' deve ser informado")]
        public override string NrCodigo
        {
            // These overrides only add validation attributes. Storage and any other behaviour stay
            // in ProdutoBase.
            get{ return base.NrCodigo; }
            set{ base.NrCodigo = value; }
        }

        /// <summary>
        /// Informa o nome do produto
        /// </summary>
        [Required(ErrorMessage = "O campo 'Nome' deve ser informado")]
        public override string Nome 
        { 
            get{ return base.Nome; }
            set{ base.Nome = value; }
        }

        /// <summary>
        /// Código de barras do produto
        /// </summary>
        [Required(ErrorMessage = "O campo 'CodigoBarras' deve ser informado")]
        public override string CodigoBarras 
        {
            get{ return base.CodigoBarras; }
            set{ base.CodigoBarras = value; }        
        }

        /// <summary>
        /// Informa o preço de venda do produto
        /// </summary>
        [Required(ErrorMessage = "O campo 'PrecoVenda' deve ser informado")]
        public override decimal? PrecoVenda 
        {
            // Required only rejects a missing price. Zero or negative prices pass.
            get{ return base.PrecoVenda; }
            set{ base.PrecoVenda = value; }
        }

        /// <summary>
        /// Informa a unidade de medida do produto
        /// </summary>
        [Required(ErrorMessage = "O campo 'CdUnidadeMedida' deve ser informado")]
        public override int? CdUnidadeMedida 
        {
            get{ return base.CdUnidadeMedida; }
            set{ base.CdUnidadeMedida = value; }
        }

        /// <summary>
        /// Informa o peso líquido do produto
        /// </summary>
        [Required(ErrorMessage = "O campo 'PesoLiquido' deve ser informado")]
        public override decimal? PesoLiquido 
        {
            // Nothing here checks that PesoBruto is at least PesoLiquido.
            get{ return base.PesoLiquido; }
            set{ base.PesoLiquido = value; }
        }

        /// <summary>
        /// Informa o peso bruto do produto
        /// </summary>
        [Required(ErrorMessage = "O campo 'PesoBruto' deve ser informado")]
        public override decimal? PesoBruto 
        {
            get{ return base.PesoBruto; }
            set{ base.PesoBruto = value; }
        }

        /// <summary>
        /// Inclusive lower bound of 0, and RangeAttribute compares the value as a double. Because
        /// this is a non-nullable decimal, an omitted value is 0 and passes.
        /// </summary>
        [Range(0d, double.MaxValue, ErrorMessage = "O campo 'EstoqueMinimo' deve possuir um valor maior ou igual a 0")]
        public override decimal EstoqueMinimo
        {
            get { return base.EstoqueMinimo; }
            set { base.EstoqueMinimo = value; }
        }

        /// <summary>
        /// The bounds are inclusive: 0 and 8 are accepted, 9 is rejected. Range treats null as
        /// valid, so the field stays optional.
        /// </summary>
        [Range(0, 8, ErrorMessage = "O campo 'CdIcmsOrigem' deve possuir um valor de 0 até 8")]
        public override int? CdIcmsOrigem
        {
            get { return base.CdIcmsOrigem; }
            set { base.CdIcmsOrigem = value; }
        }

        /// <summary>
        /// Informa o NCM do produto
        /// </summary>
        [Required(ErrorMessage = "O campo 'CdNcm' deve ser informado")]
        public override int? CdNcm
        {
            get { return base.CdNcm; }
            set { base.CdNcm = value; }
        }

        /// <summary>
        /// Nullable so that Required catches an omitted user instead of accepting 0.
        /// </summary>
        [Required(ErrorMessage = "O campo 'CdUsuario' deve ser informado (usuário que está realizando a operação)")]
        public override int? CdUsuario 
        {
            get { return base.CdUsuario; }
            set { base.CdUsuario = value; }
        }
    }
}
