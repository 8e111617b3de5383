/*
 * Pairs a clsConfiguracaoSistema with a PerfilUsuario; MemberSerialization.OptOut makes
 * Newtonsoft.Json write every public member not marked JsonIgnore, so both properties are
 * serialized.
 */
using egestao.Negocio;
using Newtonsoft.Json;

namespace WebApi.Models.Login
{
    [JsonObject(MemberSerialization.OptOut)]
    public class LoginEmpresaInfo
    {
        #region "Atributos"
            private clsConfiguracaoSistema _configuracaoEmpresa;
            private PerfilUsuario _perfilUsuario;
        #endregion

        #region "Propriedades"
        public clsConfiguracaoSistema Configuracao_Empresa { get => _configuracaoEmpresa; set => _configuracaoEmpresa = value; }
        public PerfilUsuario PerfilUsuario { get => _perfilUsuario; set => _perfilUsuario = value; }
        #endregion
    }
}
