/*
 * Defines two data carriers: LoginAdminInfo, which bundles a token string, a text filter value, a
 * numeric user code, two flags, a list of EmpresaInfo and a nested ControleVersaoApp, and
 * ControleVersaoApp, which holds four nullable integers named ForcaVenda, Fair, DashBoard and Wms.
 * Both use plain pass-through properties with no logic. Unlike most models here, the user code and
 * the two flags are non-nullable, so an unset instance reads 0 and false rather than null.
 */
using System.Collections.Generic;
namespace WebApi.Models.Login
{
    public class LoginAdminInfo
    {
        #region "Atributos"
            private string nr_filtro_mac;
            private string _admin_usuario_token;
            /// <summary>
            /// admin_usuario_codigo, bln_carrega_sistema and bln_troca_senha default to 0 and
            /// false, so a reader cannot tell an unset value from one explicitly set to those
            /// values.
            /// </summary>
            private int admin_usuario_codigo;
            private int? codigo_cliente_selecionado;
			private bool bln_carrega_sistema;
			private bool bln_troca_senha;
            /// <summary>
            /// The list and the ControleVersaoApp start null, so code reading Lista_Empresas or
            /// Controle_Versao_APP must handle null when nothing was assigned.
            /// </summary>
            private List<EmpresaInfo> _lista_Empresas;
            private ControleVersaoApp controle_versao_app;

        #endregion

        #region "Propriedades"
            public ControleVersaoApp Controle_Versao_APP
            {
                get => controle_versao_app;
                set => controle_versao_app = value;
            }
        public string Admin_usuario_token { get => _admin_usuario_token; set => _admin_usuario_token = value; }
        public string Nr_filtro_mac { get => nr_filtro_mac; set => nr_filtro_mac = value; }
        public int Admin_usuario_codigo { get => admin_usuario_codigo; set => admin_usuario_codigo = value; }
		public bool Carrega_sistema { get => bln_carrega_sistema ; set => bln_carrega_sistema = value; }
		public bool Troca_senha { get => bln_troca_senha; set => bln_troca_senha = value; }
        public List<EmpresaInfo> Lista_Empresas { get => _lista_Empresas; set => _lista_Empresas = value; }
       

        #endregion
    }

    public class ControleVersaoApp
    {
        #region "Atributos"

        private int? nr_forca_venda;
        private int? nr_fair;
        private int? nr_dashboard;
        private int? nr_wms;

        #endregion

        #region "Propriedades"

        public int? ForcaVenda { get => nr_forca_venda; set => nr_forca_venda = value; }
        public int? Fair { get => nr_fair; set => nr_fair = value; }
        public int? DashBoard { get => nr_dashboard; set => nr_dashboard = value; }
        public int? Wms { get => nr_wms; set => nr_wms = value; }
        #endregion
    }
}
