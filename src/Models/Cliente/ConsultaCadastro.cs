/*
 * Holds one company's registration data as a plain get/set model: text identifiers and names, a
 * founding date, an integer regime code and a nested EnderecoModel. Each property only reads or
 * writes its private backing field, with no validation, conversion or defaults beyond the
 * language's own.
 */
using System;
using System.Web;
using WebApi.Models.Endereco;

namespace WebApi.Models.Cliente
{
    public class ConsultaCadastroModel
    {
        private string nr_cnpj;
        private string nr_inscricao_estadual;
        private string ds_razao_social;
        private string ds_nome_fantasia;
        /// <summary>
        /// Non-nullable, so a model whose DataEmpresa is never assigned reports DateTime.MinValue
        /// instead of null.
        /// </summary>
        private DateTime dt_data_empresa;
        private int ind_apuracao_fiscal;
        /// <summary>
        /// Stays null until a caller assigns an EnderecoModel; nothing in this class creates one.
        /// </summary>
        private EnderecoModel endereco;
        public string Cnpj { get => nr_cnpj; set => nr_cnpj = value; }
        public string InscricaoEstadual { get => nr_inscricao_estadual; set => nr_inscricao_estadual = value; }
        public string RazaoSocial { get => ds_razao_social; set => ds_razao_social = value; }
        public string NomeFantasia { get => ds_nome_fantasia; set => ds_nome_fantasia = value; }
        public DateTime DataEmpresa { get => dt_data_empresa; set => dt_data_empresa = value; }
        public EnderecoModel Endereco { get => endereco; set => endereco = value; }
        public int RegimeApuracaoFiscal { get => ind_apuracao_fiscal; set => ind_apuracao_fiscal = value; }
    }
}
