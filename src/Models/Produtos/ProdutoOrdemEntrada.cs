using System;
using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.Produtos
{
    /// <summary>
    /// Line of an entry order. It adds quantity, values, expected delivery date and CFOP to
    /// ProdutoBase, and here the line is identified by CdProduto.
    /// </summary>
    public class ProdutoOrdemEntrada : ProdutoBase
    {
        /// <summary>
        /// Informa a quantidade do produto na ordem de entrada
        /// </summary>
        private decimal? nr_quantidade;

        /// <summary>
        /// Informa o valor unitário do produto
        /// </summary>
        private decimal? vlr_unitario;

        /// <summary>
        /// Informa o valor adicional do produto
        /// </summary>
        private decimal? vlr_adicional;

        /// <summary>
        /// Informa o valor de desconto do produto
        /// </summary>
        private decimal? vlr_desconto;

        /// <summary>
        /// Informa a data de entrega do produto
        /// </summary>
        private DateTime? dt_previsao_entrega;

        /// <summary>
        /// Informa o CFOP do produto
        /// </summary>
        private int? cd_cfop;

        /// <summary>
        /// Informa o código do produto
        /// </summary>
        [Required(ErrorMessage = "O campo 'CdProduto' deve ser informado para todos os produtos")]
        public override int? CdProduto
        {
            // Required here, whereas ProdutoModel requires NrCodigo instead, because each model
            // identifies the product differently.
            get { return base.CdProduto; }
            set { base.CdProduto = value; }
        }

        /// <summary>
        /// Informa a quantidade do produto na ordem de entrada
        /// </summary>
        [Required(ErrorMessage = "O campo 'Quantidade' deve ser informado para todos os produtos")]
        public decimal? Quantidade
        {
            // Required only rejects a missing quantity. Zero or negative quantities pass.
            get { return nr_quantidade; }
            set { nr_quantidade = value; }
        }

        /// <summary>
        /// Informa o valor unitário do produto
        /// </summary>
        [Required(ErrorMessage = "O campo 'ValorUnitario' deve ser informado para todos os produtos")]
        public decimal? ValorUnitario
        {
            get { return vlr_unitario; }
            set { vlr_unitario = value; }
        }

        /// <summary>
        /// Informa o valor adicional do produto
        /// </summary>
        public decimal? ValorAdicional
        {
            // Optional. Null means "not informed" and is distinct from 0.
            get { return vlr_adicional; }
            set { vlr_adicional = value; }
        }

        /// <summary>
        /// Informa o valor de desconto do produto
        /// </summary>
        public decimal? ValorDesconto
        {
            // Optional. Null is kept distinct from a zero discount.
            get { return vlr_desconto; }
            set { vlr_desconto = value; }
        }

        /// <summary>
        /// Informa a data de entrega do produto
        /// </summary>
        [Required(ErrorMessage = "O campo 'DtPrevisaoEntrega' deve ser informado para todos os produtos")]
        public DateTime? DtPrevisaoEntrega
        {
            get { return dt_previsao_entrega; }
            set { dt_previsao_entrega = value; }
        }

        /// <summary>
        /// Informa o CFOP do produto
        /// </summary>
        public int? CdCfop
        {
            // Optional, with no range or format check here.
            get { return cd_cfop; }
            set { cd_cfop = value; }
        }
    }
}
