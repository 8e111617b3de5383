/*
 * MetadataType links IEsqueciSenhaValidation as the metadata source for the inherited properties.
 */
using System.ComponentModel.DataAnnotations;
using WebApi.Helpers.Interfaces;

namespace WebApi.Models.Validations
{
    [MetadataType(typeof(IEsqueciSenhaValidation))]
    public class EsqueciSenhaValidation : UsuarioValidationModel { }
}
