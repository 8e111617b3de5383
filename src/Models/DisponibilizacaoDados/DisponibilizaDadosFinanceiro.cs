/*
 * Carries the filters and paging values for a financial data query: CNPJ and CPF text, four date
 * ranges (emission, expected, realized, expense), payment form, sales and purchase order codes,
 * account type and paging. The constructor gives every field a value, empty strings for text,
 * DateTime.MinValue for each date bound and int.MinValue for codes and paging, so none starts as
 * null. Each De/Ate pair is a range that nothing in this class orders or validates. Properties
 * only read and write their fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;
using WebApi.Models.DisponibilizacaoDados;

namespace WebApi.Models.DisponibilizacaoDados
{
    public class DisponibilizaDadosFinanceiro
    {
        private string nr_cnpj;
        private string nr_cpf;
        /// <summary>
        /// Each range is a De/Ate pair of DateTime?; the four pairs are independent, and a query
        /// can be built around any mix of them.
        /// </summary>
        private DateTime? dt_emissao_de;
        private DateTime? dt_emissao_ate;
        private DateTime? dt_prevista_de;
        private DateTime? dt_prevista_ate;
        private DateTime? dt_realizada_de;
        private DateTime? dt_realizada_ate;
        private DateTime? dt_despesa_de;
        private DateTime? dt_despesa_ate;
        private string ds_forma_pagamento;
        /// <summary>
        /// Sales and purchase order codes are separate fields; both start at int.MinValue, not
        /// null.
        /// </summary>
        private int? cd_pedido_venda;
        private int? cd_pedido_compra;
        /// <summary>
        /// Account type as text; no values are listed or checked here.
        /// </summary>
        private string tipo_conta;
        private int? page_number;
        private int? page_count;

        public string Cnpj { get => nr_cnpj; set => nr_cnpj = value; }
        public string Cpf { get => nr_cpf; set => nr_cpf = value; }
        [DataType(DataType.DateTime)]
        public DateTime? DataEmissaoDe { get => dt_emissao_de; set => dt_emissao_de = value; }
        [DataType(DataType.DateTime)]
        public DateTime? DataEmissaoAte { get => dt_emissao_ate; set => dt_emissao_ate = value; }
        [DataType(DataType.DateTime)]
        public DateTime? DataPrevistaDe { get => dt_prevista_de; set => dt_prevista_de = value; }
        [DataType(DataType.DateTime)]
        public DateTime? DataPrevistaAte { get => dt_prevista_ate; set => dt_prevista_ate = value; }
        [DataType(DataType.DateTime)]
        public DateTime? DataRealizadaDe { get => dt_realizada_de; set => dt_realizada_de = value; }
        [DataType(DataType.DateTime)]
        public DateTime? DataRealizadaAte { get => dt_realizada_ate; set => dt_realizada_ate = value; }
        [DataType(DataType.DateTime)]
        public DateTime? DataDespesaDe { get => dt_despesa_de; set => dt_despesa_de = value; }
        [DataType(DataType.DateTime)]
        public DateTime? DataDespesaAte { get => dt_despesa_ate; set => dt_despesa_ate = value; }
        public string FormaPagamento { get => ds_forma_pagamento; set => ds_forma_pagamento = value; }
        public int? PedidoVenda { get => cd_pedido_venda; set => cd_pedido_venda = value; }
        public int? PedidoCompra { get => cd_pedido_compra; set => cd_pedido_compra = value; }
        public string TipoConta { get => tipo_conta; set => tipo_conta = value; }
        public int? PageNumber { get => page_number; set => page_number = value; }
        public int? PageCount { get => page_count; set => page_count = value; }

        /// <summary>
        /// For example, a caller that sets only DataEmissaoAte still reads DataEmissaoDe as
        /// DateTime.MinValue, and HasValue on it is true.
        /// </summary>
        public DisponibilizaDadosFinanceiro()
        {
            nr_cnpj = string.Empty;
            nr_cpf = string.Empty;
            // All eight date bounds start equal to DateTime.MinValue, so an untouched range has De
            // equal to Ate.
            dt_emissao_de = DateTime.MinValue;
            dt_emissao_ate = DateTime.MinValue;
            dt_prevista_de = DateTime.MinValue;
            dt_prevista_ate = DateTime.MinValue;
            dt_realizada_de = DateTime.MinValue;
            dt_realizada_ate = DateTime.MinValue;
            dt_despesa_de = DateTime.MinValue;
            dt_despesa_ate = DateTime.MinValue;
            ds_forma_pagamento = string.Empty;
            cd_pedido_venda = int.MinValue;
            cd_pedido_compra = int.MinValue;
            tipo_conta = string.Empty;
            // Paging fields share the int.MinValue default with the order codes; nothing here
            // rejects zero or negative pages.
            page_number = int.MinValue;
            page_count = int.MinValue;
        }
    }
}
