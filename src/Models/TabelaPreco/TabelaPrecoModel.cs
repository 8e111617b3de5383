/*
 * Records a product's price-table entry: the current price, the previous price, a note and the
 * change date. All of these are nullable, so a missing value stays null rather than becoming zero.
 */
using System;
using WebApi.Models.Produtos;

namespace WebApi.Models.TabelaPreco
{
    public class TabelaPrecoModel
    {
        private ProdutoBase produto;
        private decimal? vlr_preco;
        private decimal? vlr_preco_anterior;
        private string ds_observacao;
        private DateTime? dt_alteracao;

        #region GET/SET

        public ProdutoBase Produto
        {
            get { return produto; }
            set { produto = value; }
        }

        /// <summary>
        /// Both prices are only stored. Nothing here copies PrecoTabela into PrecoTabelaAnterior
        /// when the price changes, so callers must set both.
        /// </summary>
        public decimal? PrecoTabela
        {
            get { return vlr_preco; }
            set { vlr_preco = value; }
        }

        public decimal? PrecoTabelaAnterior
        {
            get { return vlr_preco_anterior; }
            set { vlr_preco_anterior = value; }
        }

        public string Observacao
        {
            get { return ds_observacao; }
            set { ds_observacao = value; }
        }

        public DateTime? DataAlteracao
        {
            get { return dt_alteracao; }
            set { dt_alteracao = value; }
        }

        #endregion
    }
}
