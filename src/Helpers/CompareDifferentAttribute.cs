/*
 * Validation attribute that fails when the decorated property equals another property of the same
 * object, found by name through reflection. A null value passes unless canBeNull is false.
 */
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace WebApi.Helpers
{
    public class CompareDifferentAttribute : ValidationAttribute
    {
        string _errorMessage;
        string _propertyToCompare;
        bool _canBeNull;
        public CompareDifferentAttribute(string propertyName, string errorMessage = null, bool canBeNull = true)
        {
            this._propertyToCompare = propertyName;
            this._errorMessage = errorMessage;
            this._canBeNull = canBeNull;

        }
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {

            // The compared property is looked up on the runtime type of the object being
            // validated, so the name must match a public property there.
            var basePropertyValidation = validationContext.ObjectInstance.GetType().GetProperty(_propertyToCompare);

            object baseValidationValue = basePropertyValidation.GetValue(validationContext.ObjectInstance, null);
            string errorMessage;
            if (value == null && !this._canBeNull)
            {
                ErrorMessage = errorMessage = $"O campo {validationContext.DisplayName} não pode ser nulo para ser comparado com o campo {basePropertyValidation.Name}";
                return new ValidationResult(errorMessage);
            }
            // A null value never enters this branch. Equals compares boxed values by runtime type,
            // so an int 5 and a long 5 count as different.
            if (value?.Equals(baseValidationValue) == true)
            {
                ErrorMessage = errorMessage = _errorMessage ?? $"O campo {validationContext.DisplayName} não pode ser igual ao campo '{basePropertyValidation.Name}'";
                return new ValidationResult(errorMessage);
            }
            return ValidationResult.Success;

        }
    }
}
