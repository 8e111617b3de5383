/*
 * Region reference whose nullable code is marked Required, so validating it rejects a region sent
 * without a code, while the description stays optional.
 */
using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.Cliente
{
    public class RegiaoModel
    {
        private int? cd_regiao;
        private string ds_regiao;

        [Required]
        public int? CdRegiao { get => cd_regiao; set => cd_regiao = value; }
        public string Regiao { get => ds_regiao; set => ds_regiao = value; }
    }
}
