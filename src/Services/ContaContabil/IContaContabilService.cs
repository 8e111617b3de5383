/*
 * Lists ledger accounts, optionally filtered by account type and by parent, and also lists the
 * account types.
 */
namespace WebApi.Services.ContaContabil
{
    public interface IContaContabilService
    {
        dynamic ConsultarContasContabeis(int cdEmpresa, int? cdTipoContaContabil, int? cdContaContabilPai);
        dynamic ConsultarTipoContaContabil(int cdEmpresa);
    }
}
