/*
 * Holds the data of a client delinquency report as plain get/set properties, each backed
 * one-to-one by a private field with no logic, computed value or validation attribute. Most value
 * types are nullable, so null can mark a value that was not supplied, and the string fields also
 * default to null.
 */
using System;
using System.Web;

namespace WebApi.Models.Relatorios
{
    public class RelatorioClientesInadimplentes
    {
        private int? cd_cliente;

        /// <summary>
        /// Start and end dates are independent nullable values, and the setters accept any pair,
        /// including a start later than the end.
        /// </summary>
        private DateTime? dt_referencia_inicio;

        private DateTime? dt_referencia_fim;

        private int? cd_executivo_conta;

        /// <summary>
        /// Unlike the other codes, which are int?, this occurrence code is a string, so it carries
        /// no numeric range and defaults to null.
        /// </summary>
        private string cd_ocorrencia;

        /// <summary>
        /// Any integer or null is accepted, and this class attaches no meaning to particular
        /// values.
        /// </summary>
        private int? tipo_ordenacao;

        private int? cd_tipo_documento;

        private int? cd_banco;

        private DateTime? dt_fatura;

        private string ds_nome_fantasia;

        /// <summary>
        /// Bank name and bank number are strings kept apart from cd_banco, and nothing here keeps
        /// the three in agreement.
        /// </summary>
        private string ds_banco;

        private string nr_banco;

        private string nr_conta;

        private string fatura;

        /// <summary>
        /// This field is exposed as NumeroParcela, not under a name that matches it.
        /// </summary>
        private string nr_numero;

        /// <summary>
        /// This field is exposed as ValorParcela, so searches by either name must allow for both.
        /// </summary>
        private decimal? vlr_fatura;

        /// <summary>
        /// The total is stored on its own, and nothing derives it from ValorParcela or checks it
        /// against that value.
        /// </summary>
        private decimal? vlr_total;

        private string ds_executivo_conta;

        private string ds_ocorrencia;

        private string ds_razao_social;

        /// <summary>
        /// Each property reads and writes its field directly, so the next get returns exactly the
        /// value that was set.
        /// </summary>
        public int? CodigoCliente
        {
            get { return cd_cliente; }
            set { cd_cliente = value; }
        }

        public DateTime? DataReferenciaInicio
        {
            get { return dt_referencia_inicio; }
            set { dt_referencia_inicio = value; }
        }

        public DateTime? DataReferenciaFim
        {
            get { return dt_referencia_fim; }
            set { dt_referencia_fim = value; }
        }

        public int? CodigoExecutivoConta
        {
            get { return cd_executivo_conta; }
            set { cd_executivo_conta = value; }
        }

        public string CodigoOcorrencia
        {
            get { return cd_ocorrencia; }
            set { cd_ocorrencia = value; }
        }

        public int? TipoOrdenacao
        {
            get { return tipo_ordenacao; }
            set { tipo_ordenacao = value; }
        }

        public int? CodigoTipoDocumento
        {
            get { return cd_tipo_documento; }
            set { cd_tipo_documento = value; }
        }

        public int? CodigoBanco
        {
            get { return cd_banco; }
            set { cd_banco = value; }
        }

        public DateTime? DataFatura
        {
            get { return dt_fatura; }
            set { dt_fatura = value; }
        }

        public string NomeFantasia
        {
            get { return ds_nome_fantasia; }
            set { ds_nome_fantasia = value; }
        }

        public string Banco
        {
            get { return ds_banco; }
            set { ds_banco = value; }
        }

        public string NumeroBanco
        {
            get { return nr_banco; }
            set { nr_banco = value; }
        }

        public string NumeroConta
        {
            get { return nr_conta; }
            set { nr_conta = value; }
        }

        public string Fatura
        {
            get { return fatura; }
            set { fatura = value; }
        }

        public string NumeroParcela
        {
            get { return nr_numero; }
            set { nr_numero = value; }
        }

        public decimal? ValorParcela
        {
            get { return vlr_fatura; }
            set { vlr_fatura = value; }
        }

        public decimal? ValorTotal
        {
            get { return vlr_total; }
            set { vlr_total = value; }
        }

        public string ExecutivoConta
        {
            get { return ds_executivo_conta; }
            set { ds_executivo_conta = value; }
        }

        public string Ocorrencia
        {
            get { return ds_ocorrencia; }
            set { ds_ocorrencia = value; }
        }

        public string RazaoSocial
        {
            get { return ds_razao_social; }
            set { ds_razao_social = value; }
        }
    }
}
