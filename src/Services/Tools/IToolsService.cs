/*
 * Encrypts a batch of strings in one call.
 */
namespace WebApi.Services.Tools
{
    public interface IToolsService
    {
        object Encrypt(string[] values);
    }
}
