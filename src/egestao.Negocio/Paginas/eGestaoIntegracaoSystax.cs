using System;
using System.Web;

namespace egestao.Paginas.Externo
{
    /// <summary>Log dos serviços de integração.</summary>
    public class eGestaoIntegracaoSystax
    {
        /// <summary>
        /// Grava o log no banco da empresa (tipo: 0 sucesso, 1 bloqueio, 2 erro). A sessão passa a usar a conexão da empresa.
        /// Sem token, ou com uma empresa desconhecida, não grava e devolve false.
        /// </summary>
        public bool RegistroLogServico(string token, int codigoEmpresaAdmin, string nomeServico, int tipo, DateTime dataRegistro, string tituloLog,
            string codigoRetorno, string descricaoRetorno, string descricaoDetalhadaLog, string codigoItem)
        {
            if (string.IsNullOrEmpty(token))
                return false;

            var conexao = new Negocio.clsECommerce().PesquisarStringConexao(codigoEmpresaAdmin);
            if (conexao.Rows.Count == 0)
                return false;

            HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(conexao.Rows[0]["ds_banco"]);
            new Negocio.clsSystax().RegistraLog(nomeServico, tipo, dataRegistro, tituloLog, codigoRetorno, descricaoRetorno, descricaoDetalhadaLog, codigoItem);
            return true;
        }
    }
}
