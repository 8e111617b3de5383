/*
 * Reply for a company login. EmpresaInfo has no Order, so Newtonsoft places it by its default
 * member order.
 */
using WebApi.Models.Login;

namespace WebApi.Models.ResponseAPI
{
    public class ResponseLoginEmpresa : Response
    {
        private LoginEmpresaInfo _usuarioEmpresa;

        public LoginEmpresaInfo EmpresaInfo
        {
            get { return _usuarioEmpresa; }
            set { _usuarioEmpresa = value; }
        }
    }
}
