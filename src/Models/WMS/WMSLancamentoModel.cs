/*
 * Records one warehouse movement: the address and product involved, the lot, the quantity, and a
 * movement type with its date.
 */
using System;
using WebApi.Models.Produtos;

namespace WebApi.Models.WMS
{
    public class LancamentoWMS
    {
        private int? cd_wms_lancamento;
        private EnderecoWMS endereco;
        private ProdutoModel produto;

        /// <summary>
        /// Movement type is free text. No set of allowed values is enforced here.
        /// </summary>
        private string tipo_movimentacao;
        private DateTime? dt_inclusao;

        private decimal? nr_quantidade;
        private string nr_lote;

        public int? CdWmsLancamento
        {
            get { return cd_wms_lancamento; }
            set { cd_wms_lancamento = value; }
        }

        public EnderecoWMS Endereco
        {
            get { return endereco; }
            set { endereco = value; }
        }

        public ProdutoModel Produto
        {
            get { return produto; }
            set { produto = value; }
        }

        public decimal? Quantidade
        {
            get { return nr_quantidade; }
            set { nr_quantidade = value; }
        }

        public string Lote
        {
            get => nr_lote; 
            set => nr_lote = value;
        }

        public string TipoMovimentacao
        {
            get { return tipo_movimentacao; }
            set { tipo_movimentacao = value; }
        }

        /// <summary>
        /// DataMovimentacao reads and writes the dt_inclusao field, so the movement date and the
        /// inclusion date are one value.
        /// </summary>
        public DateTime? DataMovimentacao
        {
            get { return dt_inclusao; }
            set { dt_inclusao = value; }
        }
    }
}
