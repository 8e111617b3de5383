/*
 * Holds a contact's name, CPF, CNPJ, e-mail, phone and dialing codes as plain settable properties.
 * Nothing here validates or formats these values.
 */
namespace WebApi.Models
{
    public class ContatoModel
    {
        private string nome;
        private string cpf;
        private string cnpj;
        private string email;
        private string telefone;
        private int ddd;
        private int ddi;

        /// <summary>
        /// Takes only the five text fields. DDD and DDI are not parameters, so they stay 0 until
        /// set through their properties.
        /// </summary>
        public ContatoModel(string nome, string cpf, string cnpj, string email, string telefone)
        {
            this.nome = nome;
            this.cpf = cpf;
            this.cnpj = cnpj;
            this.telefone = telefone;
            this.email = email;
        }

        /// <summary>
        /// Empty, so the object can be created first and filled through the setters.
        /// </summary>
        public ContatoModel()
        {
        }

        public string Nome { get => nome; set => nome = value; }
        public string Cpf { get => cpf; set => cpf = value; }
        public string Cnpj { get => cnpj; set => cnpj = value; }
        public string Telefone { get => telefone; set => telefone = value; }
        public string Email { get => email; set => email = value; }
        public int DDD { get => ddd; set => ddd = value; }
        public int DDI { get => ddi; set => ddi = value; }
    }
}
