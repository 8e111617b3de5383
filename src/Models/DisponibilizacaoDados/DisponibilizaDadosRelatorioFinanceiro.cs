/*
 * One row of the financial report, covering both sales and purchase sides: company and affiliate
 * by name and code, order codes, counterparty identity, payment form, cost centre and ledger
 * account as text, expected and realized amounts and dates, and negotiation details. Status values
 * such as Liquidado, Excluido, Tipo and TituloNegociado are strings, so their accepted values are
 * not fixed here. Each property only reads or writes its field, and no amount is derived from
 * another.
 */
using System;
using System.Web;

namespace WebApi.Models.DisponibilizacaoDados
{
    public class DisponibilizaDadosRelatorioFinanceiro
    {
        /// <summary>
        /// Each company appears twice, as name and as nullable code, so a row can carry either or
        /// both.
        /// </summary>
        private string empresa;
        private int? codigoempresa;
        private string empresacoligada;
        private int? codigoempresacoligada;
        /// <summary>
        /// Sales and purchase order codes are separate nullable ints; a row can leave either null.
        /// </summary>
        private int? codigopedidovenda;
        private int? codigopedidocompra;
        /// <summary>
        /// Counterparty tax document, corporate name and trade name are plain text, with no format
        /// check.
        /// </summary>
        private string documentofiscal;
        private string razaosocial;
        private string nomefantasia;
        private string formapagamento;
        /// <summary>
        /// Dates are DateTime? so an event that has not happened, such as a payment not yet
        /// realized, can be null.
        /// </summary>
        private DateTime? datadespesa;
        private DateTime? dataemissao;
        private string centrodecusto;
        private string contacontabil;
        private string bancoefetivacao;
        /// <summary>
        /// Expected and realized amounts are kept apart; nothing here computes a difference or
        /// checks that they match.
        /// </summary>
        private decimal? valorprevisto;
        private decimal? valorrealizado;
        /// <summary>
        /// Settled and deleted flags are strings, not bools, so their values come from whoever
        /// fills the row.
        /// </summary>
        private string liquidado;
        private DateTime? dataprevista;
        private DateTime? datarealizada;
        private string numerodocumento;
        private string excluido;
        /// <summary>
        /// Type of entry as free text; no set of values is defined here.
        /// </summary>
        private string tipo;
        private string titulonegociado;
        /// <summary>
        /// Negotiation date, value and charges are nullable, so rows with no negotiation can leave
        /// all three null.
        /// </summary>
        private DateTime? datanegociacao;
        private decimal? valornegociacao;
        private decimal? valorencargosnegociacao;

        public string Empresa { get => empresa; set => empresa = value; }
        public int? CodigoEmpresa { get => codigoempresa; set => codigoempresa = value; }
        public string EmpresaColigada { get => empresacoligada; set => empresacoligada = value; }
        public int? CodigoEmpresaColigada { get => codigoempresacoligada; set => codigoempresacoligada = value; }
        public int? CodigoPedidoVenda { get => codigopedidovenda; set => codigopedidovenda = value; }
        public int? CodigoPedidoCompra { get => codigopedidocompra; set => codigopedidocompra = value; }
        public string DocumentoFiscal { get => documentofiscal; set => documentofiscal = value; }
        public string RazaoSocial { get => razaosocial; set => razaosocial = value; }
        public string NomeFantasia { get => nomefantasia; set => nomefantasia = value; }
        public string FormaPagamento { get => formapagamento; set => formapagamento = value; }
        public DateTime? DataDespesa { get => datadespesa; set => datadespesa = value; }
        public DateTime? DataEmissao { get => dataemissao; set => dataemissao = value; }
        public string CentroDeCusto { get => centrodecusto; set => centrodecusto = value; }
        public string ContaContabil { get => contacontabil; set => contacontabil = value; }
        public string BancoEfetivacao { get => bancoefetivacao; set => bancoefetivacao = value; }
        public decimal? ValorPrevisto { get => valorprevisto; set => valorprevisto = value; }
        public decimal? ValorRealizado { get => valorrealizado; set => valorrealizado = value; }
        public string Liquidado { get => liquidado; set => liquidado = value; }
        public DateTime? DataPrevista { get => dataprevista; set => dataprevista = value; }
        public DateTime? DataRealizada { get => datarealizada; set => datarealizada = value; }
        public string NumeroDocumento { get => numerodocumento; set => numerodocumento = value; }
        public string Excluido { get => excluido; set => excluido = value; }
        public string Tipo { get => tipo; set => tipo = value; }
        public string TituloNegociado { get => titulonegociado; set => titulonegociado = value; }
        public DateTime? DataNegociacao { get => datanegociacao; set => datanegociacao = value; }
        public decimal? ValorNegociacao { get => valornegociacao; set => valornegociacao = value; }
        public decimal? ValorEncargosNegociacao { get => valorencargosnegociacao; set => valorencargosnegociacao = value; }
    }
}
