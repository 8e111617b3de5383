/*
 * Deserializes a string with Newtonsoft.Json and returns whether any error occurred, still handing
 * back whatever object was produced.
 */
using Newtonsoft.Json;

namespace WebApi.Helpers.Extensions
{
    public static class CheckValidJsonString
    {
        public static bool TryParseJson(this string @this, out object result)
        {
            bool success = true;
            // The callback clears the flag and marks each error handled, so bad input gives false
            // instead of throwing.
            var settings = new JsonSerializerSettings
            {
                Error = (sender, args) => { success = false; args.ErrorContext.Handled = true; },
                MissingMemberHandling = MissingMemberHandling.Error
            };
            result = JsonConvert.DeserializeObject(@this, settings);
            return success;
        }
    }
}
