/*
 * Pairs an integer city code with its name, exposed as CdCidade and Cidade over private fields.
 */
namespace WebApi.Models.Endereco
{
    public class CidadeModel
    {
        private int cd_municipio;
        private string ds_municipio;

        public int CdCidade { get => cd_municipio; set => cd_municipio = value; }
        public string Cidade { get => ds_municipio; set => ds_municipio = value; }
    }
}
