/*
 * User contract covering admin login, company login with an optional company code, password change
 * and password reminder lookup, each taking the validated models.
 */
using WebApi.Models.ResponseAPI;
using WebApi.Models.Validations;

namespace WebApi.Services.Usuario
{
    public interface IUsuarioService
    {
        ResponseLoginAdmin UserLoginAdmin(string email, string senha);
        ResponseLoginEmpresa LoginEmpresa(string email, int? cdEmpresa = null);
        Response TrocarSenha(UsuarioValidationModel model);
        object ConsultarLembreteSenha(EsqueciSenhaValidation model);
    }
}
