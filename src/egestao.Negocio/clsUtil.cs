using System;

namespace egestao.Negocio
{
    public class clsUtil : clsBase
    {
        /// <summary>Grava um registro na tabela de log de erros do banco central.</summary>
        public static void GravaLogErro(string dataHora, string titulo, string mensagem, int codigo, string usuario, string ip, string excecao, string queryString)
        {
            ExecutarCentral("INSERT INTO log_erro (ds_data_hora, ds_titulo, ds_mensagem, cd_codigo, ds_usuario, ds_ip, ds_excecao, ds_query_string) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                dataHora, titulo, mensagem, codigo, usuario, ip, excecao, queryString);
        }
    }
}
