/*
 * Encrypts a batch of strings with the business layer's encryption routine and returns them in
 * input order, together with a status and a message. On any failure the error is logged with no
 * company or user, and a plain Response holding the error text is returned.
 */
using System;
using System.Linq;
using System.Reflection;
using WebApi.Helpers;
using WebApi.Models.ResponseAPI;
using static WebApi.Helpers.Methods;

namespace WebApi.Services.Tools
{
    public class ToolsService : IToolsService
    {
        private const string SERVICO = "Tools";
        public object Encrypt(string[] values)
        {
            var response = new Models.ResponseAPI.Response();

            try
            {
                // Every value uses the same fixed key and flag. Select keeps order, so result i
                // belongs to values[i]. A null array throws here and ends in the catch.
                var encryptedValues = values.Select(value => { return egestao.Negocio.clsBase.Encrypt(value, "ENCRYPTION_KEY_PLACEHOLDER", true); }).ToList();
                response.Status = true;
                response.Message = "Valores criptografados";
                return new { response.Status, response.Message, EncryptedValues = encryptedValues };
            }
            catch (Exception ex)
            {
                var msg = $"Um erro ocorreu durante criptografia do(s) valor(res)";
                RegistraExecption(SERVICO, msg, MethodBase.GetCurrentMethod().Name, ex, null, null);
                response.Message = $"{msg} - {ex.Message}";
            }

            return response;
        }
    }
}
