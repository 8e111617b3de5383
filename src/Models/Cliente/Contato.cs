/*
 * Phone contact record checked with data annotations: a nullable id, a phone type, DDD, DDI and
 * the number.
 */
using WebApi.Models.Tipos;
using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.Cliente
{
    public class Contato
    {
        private int? cd_contato;
        private TipoTelefoneModel tipo;
        private int ddd;
        private int ddi;
        private string ds_telefone;

        public int? CdContato { get => cd_contato; set => cd_contato = value; }
        [Required(ErrorMessage = "É necessário informar o tipo de telefone")]
        public TipoTelefoneModel Tipo { get => tipo; set => tipo = value; }
        /// <summary>
        /// Required on a non-nullable int never fails, because the value cannot be null, so an
        /// omitted DDD or DDI binds as 0 and passes.
        /// </summary>
        [Required(ErrorMessage = "É necessário informar o DDD")]
        public int Ddd { get => ddd; set => ddd = value; }
        [Required(ErrorMessage = "É necessário informar o DDI")]
        public int Ddi { get => ddi; set => ddi = value; }
        [Required(ErrorMessage = "É necessário informar o número de telefone")]
        public string Telefone { get => ds_telefone; set => ds_telefone = value; }
    }
}
