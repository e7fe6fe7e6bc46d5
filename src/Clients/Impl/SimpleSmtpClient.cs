/*
 * Builds and sends mail over SMTP in two steps: Create turns the current ISmtpConfiguration into a
 * new System.Net.Mail.SmtpClient and wraps it in a MailBuilder, whose chained calls each return
 * the same builder while filling one MailMessage. Send or SendAsync then delivers that message and
 * disposes both client and message, so each builder serves one mail and Create is called again for
 * the next.
 */
using Microsoft.Extensions.Logging;
using System.Net;
using System.Net.Mail;
using System.Threading.Tasks;
using Elmevex.Apps.Framework.Core.Clients.Configuration.Interface;
using Elmevex.Apps.Framework.Core.Clients.Interfaces;

namespace Elmevex.Apps.Framework.Core.Clients.Impl
{
    public class SimpleSmtpClient : ISmtpClient
    {
        public ILogger<SimpleSmtpClient> Logger { get; private set; }
        public ISmtpConfiguration Configuration { get; private set; }

        public SimpleSmtpClient(ILogger<SimpleSmtpClient> logger, ISmtpConfiguration configuration)
        {
            Logger = logger;
            Configuration = configuration;
        }

        public IMailBuilder Create()
        {
            // Each call builds its own SmtpClient, so builders share no connection.
            var client = new SmtpClient();
            client.Host = Configuration.Host;
            // When no port is configured (0), the SmtpClient default is kept.
            if (Configuration.Port != 0) {
                client.Port = Configuration.Port;
            }
            client.EnableSsl = Configuration.EnableSsl;
            // Timeout is in milliseconds; when unset the SmtpClient default applies.
            if (Configuration.Timeout.HasValue) {
                client.Timeout = Configuration.Timeout.Value;
            }

            // With only one of the two set, no credentials are attached.
            if (!string.IsNullOrEmpty(Configuration.Username) && !string.IsNullOrEmpty(Configuration.Password))
            {
                client.Credentials = new NetworkCredential(Configuration.Username, Configuration.Password);
            }

            
            return new MailBuilder(client);
        }
    }

    internal class MailBuilder : IMailBuilder
    {
        private SmtpClient _client;
        private MailMessage _message;

        internal MailBuilder(SmtpClient client)
        {
            _client = client;
            _message = new MailMessage();
        }

        public IMailBuilder AddAttachement(string fileName)
        {
            // The file is opened from this path for the attachment.
            _message.Attachments.Add(new System.Net.Mail.Attachment(fileName));
            return this;
        }

        public IMailBuilder AddAttachement(string fileName, byte[] bytes)
        {
            // fileName only names the attachment; the content comes entirely from bytes.
            var stream = new System.IO.MemoryStream(bytes);
            _message.Attachments.Add(new System.Net.Mail.Attachment(stream, fileName));
            return this;
        }

        public IMailBuilder Body(string body)
        {
            _message.Body = body;
            return this;
        }

        public IMailBuilder IsHtml(bool isHtml)
        {
            _message.IsBodyHtml = isHtml;
            return this;
        }

        public IMailBuilder AddDestinataire(string destinataire)
        {
            // MailAddressCollection.Add also accepts several comma-separated addresses in one
            // string.
            _message.To.Add(destinataire);
            return this;
        }

        public IMailBuilder Object(string @object)
        {
            _message.Subject = @object;
            return this;
        }

        public IMailBuilder From(string from)
        {
            // Replaces any earlier sender; a malformed address throws FormatException here rather
            // than at send time.
            _message.From = new System.Net.Mail.MailAddress(from);
            return this;
        }

        public IMailBuilder AddCc(string address)
        {
            _message.CC.Add(address);
            return this;
        }

        // Sending releases the client's connections and the message's attachment streams.
        public void Send()
        {
            using (_client)
            using (_message)
            {
                _client.Send(_message);
            }
        }

        public async Task SendAsync()
        {
            using (_client)
            using (_message)
            {
                // The using blocks dispose client and message only after the awaited send
                // completes.
                await _client.SendMailAsync(_message);
            }
        }
    }
}
