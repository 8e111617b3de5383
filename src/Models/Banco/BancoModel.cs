/*
 * Bank record holding a nullable code and a description, each exposed through a property over its
 * own private field.
 */
namespace WebApi.Models.Banco
{
    public class BancoModel
    {
        private int? cd_banco;
        private string ds_banco;

        public int? CdBanco { get => cd_banco; set => cd_banco = value; }
        public string Banco { get => ds_banco; set => ds_banco = value; }
    }
}
