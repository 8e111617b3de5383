/*
 * Contact person record with a name, e-mail, optional RG and CPF, a role and a list of phone
 * contacts, checked through data annotations.
 */
using WebApi.Helpers.CustomAttributes;
using WebApi.Models.Tipos;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.Cliente
{
    public class Pessoa
    {
        private int? cd_pessoa;
        private string ds_nome;
        private string ds_email;
        private string ds_rg;
        private string ds_cpf;
        private CargoModel cargo;
        private List<Contato> contatos;

        public int? CdPessoa { get => cd_pessoa; set => cd_pessoa = value; }
        [Required(ErrorMessage = "É necessário informar nome")]
        public string Nome { get => ds_nome; set => ds_nome = value; }
        [Required(ErrorMessage = "É necessário informar o E-mail")]
        public string Email { get => ds_email; set => ds_email = value; }
        /// <summary>
        /// Rg and Cpf carry no annotation, so null or empty values pass validation.
        /// </summary>
        public string Rg { get => ds_rg; set => ds_rg = value; }
        public string Cpf { get => ds_cpf; set => ds_cpf = value; }
        /// <summary>
        /// Required only checks that a role object was sent.
        /// </summary>
        [Required(ErrorMessage = "É necessário informar o Cargo")]
        public CargoModel Cargo { get => cargo; set => cargo = value;}
        [ListRequired(true)]
        public List<Contato> Contatos { get => contatos; set => contatos = value; }
    }
}
