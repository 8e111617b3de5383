/*
 * Holds one attachment record, made of an integer identifier, a file path and a name. The values
 * are set together through the three-argument constructor or one at a time through the properties.
 */
namespace WebApi.Models
{
    public class AnexoModel
    {
        private int v_cd_identificador;
        private string v_caminho;
        private string v_nome;

        public AnexoModel(int identificador, string caminho, string nome)
        {
            v_cd_identificador = identificador;
            v_caminho = caminho;
            v_nome = nome;
        }

        /// <summary>
        /// Leaves the identifier at zero and both strings null until the properties are assigned.
        /// </summary>
        public AnexoModel()
        {
        }

        public int Codigo_Identificador_lancamento { get => v_cd_identificador; set => v_cd_identificador = value; }
        public string CaminhoArquivo { get => v_caminho; set => v_caminho = value; }
        public string Nome { get => v_nome; set => v_nome = value; }


    }
}
