/*
 * Describes a person with the same contact fields as ContatoModel, plus a Cargo role taken from
 * the nested CargoPessoa enum. Every member is a plain stored value.
 */
namespace WebApi.Models
{
    public class PessoasModel
    {
        private string nome;
        private string cpf;
        private string cnpj;
        private CargoPessoa cargo;
        private string email;
        private string telefone;
        private int ddd;
        private int ddi;

        /// <summary>
        /// ResponsavelFinanceiro is the first member and has the value 0, so Cargo holds it when
        /// nothing sets it.
        /// </summary>
        public enum CargoPessoa
        {
            ResponsavelFinanceiro,
            ResponsavelLegal
        }

        /// <summary>
        /// Cargo, DDD and DDI are not parameters. After this constructor runs, Cargo is
        /// ResponsavelFinanceiro and both dialing codes are 0.
        /// </summary>
        public PessoasModel(string nome, string cpf, string cnpj, string email, string telefone)
        {
            this.nome = nome;
            this.cpf = cpf;
            this.cnpj = cnpj;
            this.telefone = telefone;
            this.email = email;
        }

        public PessoasModel()
        {
        }

        public string Nome { get => nome; set => nome = value; }
        public string Cpf { get => cpf; set => cpf = value; }
        public string Cnpj { get => cnpj; set => cnpj = value; }
        public CargoPessoa Cargo { get => cargo; set => cargo = value; }
        public string Telefone { get => telefone; set => telefone = value; }
        public string Email { get => email; set => email = value; }
        public int DDD { get => ddd; set => ddd = value; }
        public int DDI { get => ddi; set => ddi = value; }
    }
}
