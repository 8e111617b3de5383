/*
 * MetadataType links ITrocaSenhaValidation as the metadata source for the inherited properties.
 */
using System.ComponentModel.DataAnnotations;
using WebApi.Helpers.Interfaces;

namespace WebApi.Models.Validations
{
    [MetadataType(typeof(ITrocaSenhaValidation))]
    public class TrocaSenhaValidation : UsuarioValidationModel { }
}
