/*
 * MetadataType links ILoginValidation as the metadata source for the inherited properties of the
 * admin login.
 */
using System.ComponentModel.DataAnnotations;
using WebApi.Helpers.Interfaces;

namespace WebApi.Models.Validations
{
    [MetadataType(typeof(ILoginValidation))]
    public class UsuarioAdminLoginValidation : UsuarioValidationModel { }
}
