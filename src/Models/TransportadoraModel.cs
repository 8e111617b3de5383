/*
 * Describes a carrier with its identity, contact, cubage, plates, drivers and a truck flag. The
 * constructor that takes a code loads the carrier through clsTransportadora.Carregar and copies
 * its scalar values. It then builds a CubagemModel from the dimensions and maximum load, and turns
 * the plate and driver tables into lists with Methods.DataTableToList. The parameterless
 * constructor leaves everything unset, so Placas and Motoristas stay null there.
 */
using System.Collections.Generic;
using WebApi.Helpers;
using egestao.Negocio;

namespace WebApi.Models
{
    public class TransportadoraModel
    {
        private int? cd_transportadora;
        private string ds_razao_social_transportadora;
        private string ds_nome_fantasia_transportadora;
        private string nr_cnpj_transportadora;
        private string nr_cpf_transportadora;
        private string telefones_transportadora;
        private string ds_nome_contato_transportadora;
        private CubagemModel cubagem;
        private List<PlacaModel> placas;
        private List<MotoristaModel> motoristas;
        private bool fg_caminhao;

        public int? CodigoTransportadora
        {
            get { return cd_transportadora; }
            set { cd_transportadora = value; }
        }

        public string RazaoSocial
        {
            get { return ds_razao_social_transportadora; }
            set { ds_razao_social_transportadora = value; }
        }
        public string NomeFantasia
        {
            get { return ds_nome_fantasia_transportadora; }
            set { ds_nome_fantasia_transportadora = value; }
        }
        public string CNPJ
        {
            get { return nr_cnpj_transportadora; }
            set { nr_cnpj_transportadora = value; }
        }

        public string CPF
        {
            get { return nr_cpf_transportadora; }
            set { nr_cpf_transportadora = value; }
        }

        public string Telefone
        {
            get { return telefones_transportadora; }
            set { telefones_transportadora = value; }
        }
        public string Contato
        {
            get { return ds_nome_contato_transportadora; }
            set { ds_nome_contato_transportadora = value; }
        }
        public CubagemModel Cubagem
        {
            get { return cubagem; }
            set { cubagem = value; }
        }
        public List<PlacaModel> Placas
        {
            get { return placas; }
            set { placas = value; }
        }
        public List<MotoristaModel> Motoristas
        {
            get { return motoristas; }
            set { motoristas = value; }
        }

        public bool Caminhao
        {
            get { return fg_caminhao;}
            set { fg_caminhao = value; }
        }

        /// <summary>
        /// Loads data inside the constructor, so creating this object with a code always calls the
        /// business layer. Any exception from Carregar propagates to the caller.
        /// </summary>
        public TransportadoraModel(int codigoTransportadora)
        {
            var obj = new clsTransportadora();

            obj.Carregar(codigoTransportadora);

            this.nr_cnpj_transportadora = obj.CNPJ;
            this.nr_cpf_transportadora = obj.CPF;
            this.cd_transportadora = obj.Codigo;
            this.ds_razao_social_transportadora = obj.RazaoSocial;
            this.ds_nome_fantasia_transportadora = obj.NomeFantasia;
            // Only the first phone value of the loaded carrier is copied into Telefone.
            this.telefones_transportadora = obj.Telefone1;
            this.ds_nome_contato_transportadora = obj.Contato;

            this.cubagem = new CubagemModel() { 
                Altura = obj.NumeroCubagemAltura, 
                Largura = obj.NumeroCubagemLargura,
                Comprimento = obj.NumeroCubagemComprimento,
                CargaMaxima = obj.CargaMaxima
            };

            // Both lists start empty, so after this constructor they are non-null even when the
            // tables have no rows.
            this.Placas = new List<PlacaModel> ();
            this.Motoristas = new List<MotoristaModel>();
           
            // Conversion runs only when rows exist. Reading Rows.Count requires dtPlaca itself to
            // be non-null; otherwise this line throws NullReferenceException.
            if (obj.dtPlaca.Rows.Count > 0)
            {
               this.Placas = Methods.DataTableToList<PlacaModel>(obj.dtPlaca, true);
            }

            // Drivers follow the same pattern: the empty list stays unless rows are present.
            if (obj.Motoristas.Rows.Count > 0)
            {
                this.Motoristas = Methods.DataTableToList<MotoristaModel>(obj.Motoristas, true);
            }

            fg_caminhao = obj.Caminhao;
        }

        /// <summary>
        /// Leaves every field null or false, including the cubage and both lists, so callers must
        /// assign them before use.
        /// </summary>
        public TransportadoraModel()
        {
        }
    }
}
