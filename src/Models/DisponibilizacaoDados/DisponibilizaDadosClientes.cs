/*
 * Carries the filters and paging values for a client data query. The constructor fills every field
 * so that nothing starts as null: strings become empty, both registration-date bounds become
 * DateTime.MinValue, the client code and paging values become int.MinValue, and Ativo becomes
 * false. A caller can therefore tell an unset filter only by comparing with these values, not by
 * testing for null. Properties just read and write their fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;
using WebApi.Models.DisponibilizacaoDados;

namespace WebApi.Models.DisponibilizacaoDados
{
    public class DisponibilizaDadosClientes
    {
        private string ds_razao_social;
        private string ds_nome_fantasia;
        private string nr_cpf;
        private string nr_cnpj;
        private DateTime? dt_inclusao_de;
        private DateTime? dt_inclusao_ate;
        private string ds_tipo_cliente;
        private string ds_grupo_cliente;
        private string pais;
        /// <summary>
        /// A plain bool, so Ativo is always true or false and cannot be left unset the way the
        /// nullable filters can be made null.
        /// </summary>
        private bool fg_ativo;
        private int? cd_cliente;
        /// <summary>
        /// Paging values start at int.MinValue through the constructor; nothing here enforces that
        /// they are positive.
        /// </summary>
        private int? page_number;
        private int? page_count;
        private string ds_apuracao_fiscal;
        private string ds_regiao;

        public string RazaoSocial { get => ds_razao_social; set => ds_razao_social = value; }
        public string NomeFantasia { get => ds_nome_fantasia; set => ds_nome_fantasia = value; }
        public string Cpf { get => nr_cpf; set => nr_cpf = value; }
        public string Cnpj { get => nr_cnpj; set => nr_cnpj = value; }
        public string ApuracaoFiscal { get => ds_apuracao_fiscal; set => ds_apuracao_fiscal = value; }
        public string RegiaoCliente { get => ds_regiao; set => ds_regiao = value; }
        /// <summary>
        /// DataCadastroDe and DataCadastroAte form a range; nothing here checks that De is on or
        /// before Ate.
        /// </summary>
        [DataType(DataType.DateTime)]
        public DateTime? DataCadastroDe { get => dt_inclusao_de; set => dt_inclusao_de = value; }
        [DataType(DataType.DateTime)]
        public DateTime? DataCadastroAte { get => dt_inclusao_ate; set => dt_inclusao_ate = value; }
        [DataType(DataType.DateTime)]
        public string TipoCliente { get => ds_tipo_cliente; set => ds_tipo_cliente = value; }
        public string GrupoCliente { get => ds_grupo_cliente; set => ds_grupo_cliente = value; }
        public string Pais { get => pais; set => pais = value; }
        public bool Ativo { get => fg_ativo; set => fg_ativo = value; }
        public int? CodigoCliente { get => cd_cliente; set => cd_cliente = value; }
        public int? PageNumber { get => page_number; set => page_number = value; }
        public int? PageCount { get => page_count; set => page_count = value; }

        /// <summary>
        /// For example, new DisponibilizaDadosClientes().CodigoCliente has a value of -2147483648
        /// (int.MinValue), so HasValue is true and a null test will not detect that it was never
        /// set.
        /// </summary>
        public DisponibilizaDadosClientes()
        {
            ds_apuracao_fiscal = string.Empty;
            ds_regiao = string.Empty;
            ds_razao_social = string.Empty;
            ds_nome_fantasia = string.Empty;
            nr_cpf = string.Empty;
            nr_cnpj = string.Empty;
            // Both bounds start equal, at DateTime.MinValue; a deserializer that calls this
            // constructor and sets only the supplied properties leaves the rest at these values.
            dt_inclusao_de = DateTime.MinValue;
            dt_inclusao_ate = DateTime.MinValue;
            ds_tipo_cliente = string.Empty;
            ds_grupo_cliente = string.Empty;
            pais = string.Empty;
            fg_ativo = false;
            cd_cliente = int.MinValue;
            page_number = int.MinValue;
            page_count = int.MinValue;
        }
    }
}
