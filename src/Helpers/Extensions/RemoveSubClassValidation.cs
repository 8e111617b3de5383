using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http.ModelBinding;

namespace WebApi.Helpers.Extensions
{
    /// <summary>
    /// <list type="bullet|number">
    /// <item><term>Remove uma verificação de sub classes do modelo para caso seja necessário validar inline</term></item>
    ///  </list>
    /// </summary>
    internal static class RemoveSubClassValidation
    {
        public static void RemoveSubClass(this ModelStateDictionary modelstate, string subClassPropertyName)
        {
            // Copying the entries first allows removal while looping.
            foreach (var k in modelstate.ToArray())
            {
                // Contains matches the prefix anywhere in the key, so nested paths like
                // "x.Sub.Field" are removed too.
                if (k.Key.Contains(subClassPropertyName + "."))
                {
                    modelstate.Remove(k.Key);
                }
            }
        }
    }
}
