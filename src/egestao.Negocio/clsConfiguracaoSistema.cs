/*
 * Loads the one row read from configuracao_sistema into clsConfiguracaoSistema. Carregar fills the
 * company, integration, bank and maps settings, and CarregarParametrosNFe fills only the two NF-e
 * version fields; both go through Linha, which throws when the table is empty.
 * clsStaticConfiguracaoSistema.objConfig builds a new instance and calls Carregar on every read,
 * so each access runs the query again and returns a separate object.
 */
using System;
using System.Data;

namespace egestao.Negocio
{
    /// <summary>Configuração do sistema da empresa da sessão (tabela configuracao_sistema).</summary>
    public class clsConfiguracaoSistema : clsBase
    {
        public string NumeroCnpj { get; set; }
        public string RazaoSocialEmpresa { get; set; }
        public string TokenIntegracaoAPIeGestao { get; set; }
        public string PastaEmpresa { get; set; } = string.Empty;
        /// <summary>Banco padrão das contas a receber.</summary>
        public int Banco { get; set; } = int.MinValue;
        public bool UtilizaLiberacaoAutomaticaPedidoVenda { get; set; }
        public string VersaoNFe { get; set; }
        /// <summary>Chave da API de mapas do roteirizador de logística.</summary>
        public string ChaveGoogleMaps { get; set; }
        public string Versao310 { get; set; }

        public void Carregar()
        {
            DataRow dr = Linha();
            // Convert.ToString turns a NULL column into an empty string, while Field<string> below
            // keeps null, so ChaveGoogleMaps can be null where these text fields become "".
            NumeroCnpj = Convert.ToString(dr["nr_cnpj"]);
            RazaoSocialEmpresa = Convert.ToString(dr["ds_razao_social"]);
            TokenIntegracaoAPIeGestao = Convert.ToString(dr["ds_token_integracao_api"]);
            PastaEmpresa = Convert.ToString(dr["ds_pasta_empresa"]);
            // Field<bool> throws InvalidCastException when the column is NULL, so this flag has to
            // be filled in the row.
            UtilizaLiberacaoAutomaticaPedidoVenda = dr.Field<bool>("fg_liberacao_automatica_pedido_venda");
            // A NULL bank falls back to int.MinValue, the same value the property starts with.
            Banco = dr.Field<int?>("cd_banco") ?? int.MinValue;
            ChaveGoogleMaps = dr.Field<string>("ds_chave_google_maps");
        }

        public void CarregarParametrosNFe(int codigoEmpresa)
        {
            DataRow dr = Linha();
            VersaoNFe = Convert.ToString(dr["ds_versao_nfe"]);
            Versao310 = Convert.ToString(dr["ds_versao_310"]);
        }

        private static DataRow Linha()
        {
            DataTable dt = Consultar("SELECT * FROM configuracao_sistema LIMIT 1").Tables[0];
            if (dt.Rows.Count == 0)
                throw new Exception("Configuração do sistema não cadastrada");
            return dt.Rows[0];
        }
    }

    public static class clsStaticConfiguracaoSistema
    {
        /// <summary>Configuração carregada da empresa da sessão atual.</summary>
        public static clsConfiguracaoSistema objConfig
        {
            get
            {
                var config = new clsConfiguracaoSistema();
                config.Carregar();
                return config;
            }
        }
    }
}
