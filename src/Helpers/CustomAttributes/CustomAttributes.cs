using System;
using System.Collections;
using System.ComponentModel.DataAnnotations;

namespace WebApi.Helpers.CustomAttributes
{
    /// <summary>
    /// <list type="bullet|number">
    /// <item><term>Atributo de validação de campo "enum", valida se o valor no campo é existente dentro do enum atribuido</term></item>
    ///  </list>
    /// </summary>
    public class EnumDefinedAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // The property type is resolved from the declaring type and member name, so the
            // attribute relies on MemberName being set by the validation context.
            Type enumType = validationContext.ObjectType.GetProperty(validationContext.MemberName).PropertyType;
            // Properties that are not enums always pass.
            if (enumType.IsEnum)
            {
                // Flag combinations not declared as members are rejected: with flags 1 and 2
                // defined, the value 3 fails.
                bool isDefined = Enum.IsDefined(enumType, value);
                if (isDefined)
                    return ValidationResult.Success;
                else
                    return new ValidationResult(ErrorMessage = $"O valor do campo { validationContext.DisplayName } não se encaixa nas opções disponíveis");
            }
            else
                return ValidationResult.Success;
        }
    }

    /// <summary>
    /// <list type="bullet|number">
    /// <item><term>Atributo de validação para listas que valida se não é nulo e nem vazio</term></item>
    ///  </list>
    /// </summary>
    public class ListRequired : ValidationAttribute
    {
        bool checkNull;

        /// <summary>
        /// With checkNull false, null passes but an empty list still fails.
        /// </summary>
        public ListRequired(bool checkNull = true)
        {
            this.checkNull = checkNull;
        }

        protected override ValidationResult IsValid(object value, ValidationContext contextValidation)
        {
            // Any value that is not an IList, including null, counts as missing.
            if (!(value is IList propertyValue))
                return !checkNull ? ValidationResult.Success : new ValidationResult(ErrorMessage = $"A propriedade { contextValidation.DisplayName } não pode ser nula");

            return (propertyValue.Count > 0) ? ValidationResult.Success : new ValidationResult(ErrorMessage = $"A propriedade { contextValidation.DisplayName } possui uma quantidade inválida de objetos");
        }
    }
}
