using System.Data;

namespace egestao.Negocio
{
    public class clsECommerce : clsBase
    {
        /// <summary>String de conexão (criptografada) da empresa, no banco central.</summary>
        public DataTable PesquisarStringConexao(int cdEmpresaAdmin)
        {
            return ConsultarCentral("SELECT ds_banco FROM empresa_admin WHERE cd_empresa_admin = @p0", cdEmpresaAdmin).Tables[0];
        }
    }
}
