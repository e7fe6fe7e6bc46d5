/*
 * Supplies mail builders: Create returns an IMailBuilder to chain.
 */
namespace Elmevex.Apps.Framework.Core.Clients.Interfaces
{
    public interface ISmtpClient
    {
        IMailBuilder Create();
    }
}
