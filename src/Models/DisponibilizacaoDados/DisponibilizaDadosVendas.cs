/*
 * Carries the filters for a sales order query: document numbers, an order-date range, product
 * code, site sales order code, order status and paging values. Each public property reads and
 * writes its private field directly, with no checks. The constructor replaces the defaults with
 * sentinels, so a new instance holds empty strings, DateTime.MinValue dates and int.MinValue
 * paging values instead of nulls.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.DisponibilizacaoDados
{
    public class DisponibilizaDadosVendas
    {
        private string nr_cnpj;
        private string nr_cpf;

        private DateTime? dt_pedido_venda_de;
        private DateTime? dt_pedido_venda_ate;

        private string nr_codigo_produto;
        private string cd_pedido_venda_site;
        private string ind_status_pv;

        private int? page_number;
        private int? page_count;

        public string Cnpj { get => nr_cnpj; set => nr_cnpj = value; }
        public string Cpf { get => nr_cpf; set => nr_cpf = value; }

        /// <summary>
        /// DataType only marks the value as a date and time for formatting and binding; it rejects
        /// no date and does not require DataPedidoVendaDe to come before DataPedidoVendaAte.
        /// </summary>
        [DataType(DataType.DateTime)]
        public DateTime? DataPedidoVendaDe { get => dt_pedido_venda_de; set => dt_pedido_venda_de = value; }

        [DataType(DataType.DateTime)]
        public DateTime? DataPedidoVendaAte { get => dt_pedido_venda_ate; set => dt_pedido_venda_ate = value; }

        public string CodigoProduto { get => nr_codigo_produto; set => nr_codigo_produto = value; }
        public string CodigoPVSite { get => cd_pedido_venda_site; set => cd_pedido_venda_site = value; }

        public string StatusPV { get => ind_status_pv; set => ind_status_pv = value; }

        public int? PageNumber { get => page_number; set => page_number = value; }
        public int? PageCount { get => page_count; set => page_count = value; }

        public DisponibilizaDadosVendas()
        {
            nr_cnpj = string.Empty;
            nr_cpf = string.Empty;

            // The dates are nullable but start at DateTime.MinValue, so code reading them must
            // test for that value as well as for null to spot an unset date.
            dt_pedido_venda_de = DateTime.MinValue;
            dt_pedido_venda_ate = DateTime.MinValue;

            nr_codigo_produto = string.Empty;
            cd_pedido_venda_site = string.Empty;
            ind_status_pv = string.Empty;

            // Paging likewise starts at int.MinValue, not null or zero, so an unset page is a
            // large negative number.
            page_number = int.MinValue;
            page_count = int.MinValue;

        }
    }
}
