/*
 * Writes one row into log_servico through the inherited Executar, with the eight arguments bound
 * in order to @p0 through @p7.
 */
using System;

namespace egestao.Negocio
{
    public class clsSystax : clsBase
    {
        /// <summary>Registra um log de serviço no banco da empresa.</summary>
        public void RegistraLog(string nomeServico, int tipo, DateTime dataRegistro, string tituloLog, string codigoRetorno, string descricaoRetorno, string descricaoDetalhada, string codigoItem)
        {
            Executar("INSERT INTO log_servico (ds_nome_servico, ind_tipo, dt_registro, ds_titulo, ds_codigo_retorno, ds_retorno, ds_detalhada, ds_codigo_item) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                nomeServico, tipo, dataRegistro, tituloLog, codigoRetorno, descricaoRetorno, descricaoDetalhada, codigoItem);
        }
    }
}
