using System.Data;
using System.Text.RegularExpressions;

namespace egestao.Negocio
{
    public class clsRelatorios : clsBase
    {
        /// <summary>
        /// Executa um comando no banco da empresa. Um comando no formato "procedimento arg1, arg2" (chamada de procedimento)
        /// é executado como SELECT * FROM procedimento(arg1, arg2).
        /// </summary>
        public DataTable ExecutarComandoString(string comando)
        {
            Match chamada = Regex.Match(comando.Trim(), @"^(?:exec\s+)?([a-z_][a-z0-9_]*)\s+(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (chamada.Success && !Regex.IsMatch(chamada.Groups[1].Value, "^(select|with|insert|update|delete)$", RegexOptions.IgnoreCase))
                comando = "SELECT * FROM " + chamada.Groups[1].Value + "(" + chamada.Groups[2].Value + ")";
            return Consultar(comando).Tables[0];
        }

        /// <summary>Caixas (embalagens) do produto.</summary>
        public DataTable RetornaCaixasProduto(int cdProduto)
        {
            return Consultar("SELECT cd_embalagem, ds_embalagem, nr_capacidade, cd_produto, ds_codigo_barra_caixa FROM produto_embalagem WHERE cd_produto = @p0 ORDER BY cd_embalagem", cdProduto).Tables[0];
        }
    }
}
