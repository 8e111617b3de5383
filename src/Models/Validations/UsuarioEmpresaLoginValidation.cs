/*
 * MetadataType links ILoginEmpresaValidation as the metadata source for the inherited properties
 * of the company login.
 */
using System.ComponentModel.DataAnnotations;
using WebApi.Helpers.Interfaces;

namespace WebApi.Models.Validations
{
    [MetadataType(typeof(ILoginEmpresaValidation))]
    public class UsuarioEmpresaLoginValidation : UsuarioValidationModel { }
}
