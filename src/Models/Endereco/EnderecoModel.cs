/*
 * Represents an address with its type, street data, UF, city and linked people, and declares input
 * rules through data annotations on each required property. BindClsEndereco turns the model into
 * an egestao.Negocio clsEndereco and builds a clsPessoa for every person and a clsTelefone for
 * every contact. In that conversion, nullable codes become int.MinValue and the UF enum becomes
 * its member name.
 */
using egestao.Negocio;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using WebApi.Models.Tipos;
using WebApi.Helpers.CustomAttributes;
using WebApi.Models.Cliente;


namespace WebApi.Models.Endereco
{
    public class EnderecoModel
    {
        private int? cd_endereco;
        private TipoEnderecoModel tipo;
        private string ds_endereco;
        private string nr_numero;
        private string ds_bairro;
        private string ds_complemento;
        private string nr_cep;
        private UF ds_uf;
        private string ds_cidade;
        private string ds_endereco_completo;
        private List<Pessoa> pessoas;

        public int? CdEndereco { get => cd_endereco; set => cd_endereco = value; }

        [Required(ErrorMessage = "É necessário informar o tipo de endereço")]
        public TipoEnderecoModel Tipo { get => tipo; set => tipo = value; }

        [Required(ErrorMessage = "É necessário informar o endereço")]
        public string Endereco { get => ds_endereco; set => ds_endereco = value; }

        [Required(ErrorMessage = "É necessário informar o número do endereço")]
        public string Numero { get => nr_numero; set => nr_numero = value; }

        public string Complemento { get => ds_complemento; set => ds_complemento = value; }

        [Required(ErrorMessage = "É necessário informar o bairro")]
        public string Bairro { get => ds_bairro; set => ds_bairro = value; }

        /// <summary>
        /// The length rule accepts exactly eight characters, so a nine-character CEP that includes
        /// a separator fails validation; the attribute does not check for digits.
        /// </summary>
        [Required(ErrorMessage = "É necessário informar o CEP")]
        [StringLength(8, MinimumLength = 8)]
        public string Cep { get => nr_cep; set => nr_cep = value; }

        [Required(ErrorMessage = "É necessário informar a UF")]
        public UF UF { get => ds_uf; set => ds_uf = value; }
        /// <summary>
        /// Read-only, and derived from the stored enum on every read, so it always gives the
        /// current UF member name.
        /// </summary>
        public string NomeUF { get => ds_uf.ToString(); }

        [Required(ErrorMessage = "É necessário informar a Cidade")]
        public string Cidade { get => ds_cidade; set => ds_cidade = value; }

        public string EnderecoCompleto { get => ds_endereco_completo; set => ds_endereco_completo = value; }

        [ListRequired(true)]
        public List<Cliente.Pessoa> Pessoas { get => pessoas; set => pessoas = value; }

        /// <summary>
        /// Tipo, Pessoas, each person's Cargo and Contatos, and each contact's Tipo must be
        /// non-null; if any of them is null, the call throws.
        /// </summary>
        public clsEndereco BindClsEndereco()
        {
            // A non-generic ArrayList is built because it is assigned to clsEndereco.Pessoas; each
            // person's phone list is also wrapped in an ArrayList.
            ArrayList pessoas = new ArrayList();
            // A missing CdPessoa or CdContato maps to int.MinValue, so a new person with a null
            // CdPessoa is sent with CodigoPessoa -2147483648.
            pessoas.AddRange(
                Pessoas.Select(p => 
                new clsPessoa
                {
                    CodigoPessoa = p.CdPessoa ?? int.MinValue,
                    Nome = p.Nome,
                    email = p.Email,
                    RG = p.Rg,
                    CPF = p.Cpf,
                    Cargo = p.Cargo.CdCargo,
                    Telefones = new ArrayList(p.Contatos.Select(c =>
                    new clsTelefone
                    {
                        CodigoTelefone = c.CdContato ?? int.MinValue,
                        TipoTelefone = c.Tipo.CdTipoTelefone,
                        DDD = c.Ddd,
                        DDI = c.Ddi,
                        Telefone = c.Telefone
                    }
                    ).ToList())
                    
                }
                ).ToList()
                );

            // UF.ToString() sends the enum member name, not its number. EnderecoCompleto and
            // NomeUF are not copied into the result.
            var endereco = new clsEndereco
            {
                Codigo = CdEndereco ?? int.MinValue,
                TipoEndereco = Tipo.CdTipoEndereco,
                Endereco = Endereco,
                Numero = Numero,
                Bairro = Bairro,
                Complemento = Complemento,
                CEP = Cep,
                UF = UF.ToString(),
                Cidade = Cidade,
                Pessoas = pessoas
            };

            return endereco;
        }
    }
}
