/*
 * Flattens a business-layer client object into an API response model. CarregarClasse copies the
 * code, name and CPF, then walks every address of the client, every person at each address and
 * every phone of each person, writing address fields, e-mail and contacts onto one ClienteModel.
 * Each loop pass overwrites the same flat fields, so the result carries the last address and only
 * the persons found at that address. It ends by setting CodigoRetorno to 1 with a success message.
 * The delivery-address fields, CNPJ and InscricaoEstadual are never filled by it.
 */
using System.Collections.Generic;
using System.Web;

namespace WebApi.Models
{
    public class ClienteModel
    {
        /// <summary>
        /// Leaves every field at its default: strings and DadosPessoa null, numbers 0.
        /// </summary>
        public ClienteModel()
        {
        }
        /// <summary>
        /// Builds a new model instead of filling an existing one. objCliente and its Endereco,
        /// Pessoas and Telefones collections must be non-null, because each is enumerated without a
        /// check.
        /// </summary>
        public static ClienteModel CarregarClasse(egestao.Negocio.clsCliente objCliente)
        {
            ClienteModel objModel = new ClienteModel();

            // Writes the backing field directly; the CodigoCliente property reads this same field.
            objModel.codigoCliente = objCliente.Codigo;
            objModel.Nome = objCliente.RazaoSocial;
            objModel.Cpf = objCliente.CPF;

            //Obter Endereco
            foreach (egestao.Negocio.clsEndereco clsEndereco in objCliente.Endereco)
            {
                // Each address overwrites these fields. With addresses A then B, the model ends
                // with B's bairro, CEP, city and so on; with no addresses they stay null.
                objModel.Bairro = clsEndereco.Bairro;
                objModel.Cep = clsEndereco.CEP;
                objModel.Cidade = clsEndereco.Cidade;
                objModel.Complemento = clsEndereco.Complemento;
                objModel.Endereco = clsEndereco.Endereco;
                objModel.NumeroEndereco = clsEndereco.Numero;
                objModel.Uf = clsEndereco.UF;
                // A new list for each address discards the contacts gathered from earlier
                // addresses; with no addresses, DadosPessoa stays null rather than empty.
                objModel.DadosPessoa = new List<ContatoModel>();

                //Pessoas
                foreach (egestao.Negocio.clsPessoa clsPessoa in clsEndereco.Pessoas)
                {
                    // One ContatoModel per person, appended to DadosPessoa in the order the
                    // persons are enumerated.
                    ContatoModel objContato = new ContatoModel();
                    objContato.Nome = clsPessoa.Nome;
                    objContato.Cpf = clsPessoa.CPF;
                    objContato.Email = clsPessoa.email;
                    // Every contact gets an empty string here, never null.
                    objContato.Cnpj = string.Empty;

                    //Telefones
                    foreach (egestao.Negocio.clsTelefone clsTelefone in clsPessoa.Telefones)
                    {
                        // Each phone overwrites the previous one, so a person with two phones
                        // keeps only the DDD and number of the second; with no phones both stay at
                        // their defaults.
                        objContato.Telefone = clsTelefone.Telefone;
                        objContato.DDD = clsTelefone.DDD;
                    }

                    // Both client e-mail fields take the e-mail of the last person processed, the
                    // same value stored on that person's contact entry.
                    objModel.Email = clsPessoa.email;
                    objModel.EmailDeContato = clsPessoa.email;

                    objModel.DadosPessoa.Add(objContato);
                }
            }

            // The success code is set unconditionally; an exception while reading objCliente
            // propagates to the caller and no failure code is set here.
            objModel.CodigoRetorno = 1;
            objModel.MensagemRetorno = "Requisição executada com sucesso";

            return objModel;
        }



        private int codigoCliente;
        public int CodigoCliente
        {
            get
            {
                return codigoCliente;
            }
            set
            {
                codigoCliente = value;
            }
        }
        private string nome;
        public string Nome
        {
            get
            {
                return nome;
            }
            set
            {
                nome = value;
            }
        }

        private string cpf;
        public string Cpf
        {
            get
            {
                return cpf;
            }
            set
            {
                cpf = value;
            }
        }

        /// <summary>
        /// CNPJ and InscricaoEstadual are not filled by CarregarClasse, so they are null unless a
        /// caller sets them.
        /// </summary>
        private string cnpj;
        public string CNPJ
        {
            get
            {
                return cnpj;
            }
            set
            {
                cnpj = value;
            }
        }

        private string inscricao;
        public string InscricaoEstadual
        {
            get
            {
                return inscricao;
            }
            set
            {
                inscricao = value;
            }
        }

        private string cep;
        public string Cep
        {
            get
            {
                return cep;
            }
            set
            {
                cep = value;
            }
        }

        private string endereco;
        public string Endereco
        {
            get
            {
                return endereco;
            }
            set
            {
                endereco = value;
            }
        }

        private string numeroEndereco;
        public string NumeroEndereco
        {
            get
            {
                return numeroEndereco;
            }
            set
            {
                numeroEndereco = value;
            }
        }

        private string complemento;
        public string Complemento
        {
            get
            {
                return complemento;
            }
            set
            {
                complemento = value;
            }
        }

        private string bairro;
        public string Bairro
        {
            get
            {
                return bairro;
            }
            set
            {
                bairro = value;
            }
        }

        private string cidade;
        public string Cidade
        {
            get
            {
                return cidade;
            }
            set
            {
                cidade = value;
            }
        }

        private string uf;
        public string Uf
        {
            get
            {
                return uf;
            }
            set
            {
                uf = value;
            }
        }

        /// <summary>
        /// The delivery-address fields are likewise untouched by CarregarClasse and read null by
        /// default.
        /// </summary>
        private string cepEntrega;
        public string CepEntrega
        {
            get
            {
                return cepEntrega;
            }
            set
            {
                cepEntrega = value;
            }
        }

        private string enderecoEntrega;
        public string EnderecoEntrega
        {
            get
            {
                return enderecoEntrega;
            }
            set
            {
                enderecoEntrega = value;
            }
        }

        private string numeroEnderecoEntrega;
        public string NumeroEnderecoEntrega
        {
            get
            {
                return numeroEnderecoEntrega;
            }
            set
            {
                numeroEnderecoEntrega = value;
            }
        }

        private string complementoEntrega;
        public string ComplementoEntrega
        {
            get
            {
                return complementoEntrega;
            }
            set
            {
                complementoEntrega = value;
            }
        }

        private string bairroEntrega;
        public string BairroEntrega
        {
            get
            {
                return bairroEntrega;
            }
            set
            {
                bairroEntrega = value;
            }
        }

        private string cidadeEntrega;
        public string CidadeEntrega
        {
            get
            {
                return cidadeEntrega;
            }
            set
            {
                cidadeEntrega = value;
            }
        }

        private string ufEntrega;
        public string UfEntrega
        {
            get
            {
                return ufEntrega;
            }
            set
            {
                ufEntrega = value;
            }
        }

        private string email;
        public string Email
        {
            get
            {
                return email;
            }
            set
            {
                email = value;
            }
        }

        private string emailContato;
        public string EmailDeContato
        {
            get
            {
                return emailContato;
            }
            set
            {
                emailContato = value;
            }
        }

        /// <summary>
        /// Backing list for DadosPessoa: the field and property names differ, but both refer to the
        /// ContatoModel list built in CarregarClasse.
        /// </summary>
        private List<ContatoModel> dadosContato;
        public List<ContatoModel> DadosPessoa
        {
            get
            {
                return dadosContato;
            }
            set
            {
                dadosContato = value;
            }
        }

        /// <summary>
        /// Set to 1 by CarregarClasse; a default-constructed instance reads 0.
        /// </summary>
        private short codigoRetorno;
        public short CodigoRetorno
        {
            get
            {
                return codigoRetorno;
            }
            set
            {
                codigoRetorno = value;
            }
        }

        private string mensagemRetorno;
        public string MensagemRetorno
        {
            get
            {
                return mensagemRetorno;
            }
            set
            {
                mensagemRetorno = value;
            }
        }
    }
}
