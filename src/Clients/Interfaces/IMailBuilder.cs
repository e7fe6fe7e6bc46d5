/*
 * Declares a fluent mail builder: each setter returns an IMailBuilder so calls chain, and the
 * chain ends with SendAsync or the synchronous Send.
 */
using System.Threading.Tasks;

namespace Elmevex.Apps.Framework.Core.Clients.Interfaces
{
    public interface IMailBuilder
    {
        IMailBuilder Body(string body);

        IMailBuilder AddDestinataire(string destinataire);

        IMailBuilder AddCc(string address);

        IMailBuilder Object(string @object);

        IMailBuilder AddAttachement(string fileName);

        /// <summary>
        /// Overload that takes the attachment content as bytes along with its name.
        /// </summary>
        IMailBuilder AddAttachement(string fileName, byte[] bytes);

        IMailBuilder From(string from);

        IMailBuilder IsHtml(bool isHtml);

        Task SendAsync();

        void Send();
    }
}
