/*
 * Reply for an administrator login. It carries LoginAdminInfo under AdminInfo, placed after Status
 * and Message through Order 3.
 */
using Newtonsoft.Json;
using WebApi.Models.Login;

namespace WebApi.Models.ResponseAPI
{
    public class ResponseLoginAdmin : Response
    {
        private LoginAdminInfo _usuarioAdmin;

        [JsonProperty(Order = 3)]
        public LoginAdminInfo AdminInfo
        {
            get { return _usuarioAdmin; }
            set { _usuarioAdmin = value; }
        }
    }
}
