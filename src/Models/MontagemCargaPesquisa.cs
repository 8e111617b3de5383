/*
 * Extends the load-assembly model with search criteria: inclusion and delivery date ranges, an
 * order code and a carrier code. These are all marked JsonIgnore, so System.Text.Json neither
 * writes nor reads them. The situation, which starts as Pendente, is serialized with the rest.
 */
using System;
using System.Text.Json.Serialization;

namespace WebApi.Models
{
    public class MontagemCargaPesquisa : MontagemCargaModel
    {
        public MontagemCargaPesquisa()
        {
        }

        private eSituacaoMontagemCarga ind_situacao_montagem_carga = eSituacaoMontagemCarga.Pendente;

        [JsonIgnore]
        public DateTime DataEntregaDe { get; set; }
        
        [JsonIgnore]
        public DateTime DataEntregaAte { get; set; }
        
        [JsonIgnore]
        public DateTime DataInclusaoDe { get; set; }
        
        [JsonIgnore]
        public DateTime DataInclusaoAte { get; set; }
        
        [JsonIgnore]
        public int CodigoPV { get; set; }

        public eSituacaoMontagemCarga IndSituacao
        {
            get { return ind_situacao_montagem_carga;}
            set { ind_situacao_montagem_carga = value;}
        }

        [JsonIgnore]
        public int CodigoTransportadora { get; set; }
        
        /// <summary>
        /// Explicit values 0 and 1, written as numbers by System.Text.Json unless an enum-to-string
        /// converter is registered.
        /// </summary>
        public enum eSituacaoMontagemCarga
        {
            Pendente = 0,
            Finalizado = 1
        }
    }

}
