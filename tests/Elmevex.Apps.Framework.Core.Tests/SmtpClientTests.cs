/*
 * Each test instance starts a netDumbster SMTP server on loopback at a random port, and Dispose
 * stops it. Resolve builds a container whose in-memory SmtpConfiguration section points at that
 * server, lets the test register the client in its own way, and returns ISmtpClient. Received
 * parses the single mail the server got with MimeKit, so the assertions read back what was
 * actually sent. The tests cover sync and async sending, checks the builder makes as values are
 * set, and creating a client without a port key.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MimeKit;
using netDumbster.smtp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Elmevex.Apps.Framework.Core.Clients.Configuration.Interface;
using Elmevex.Apps.Framework.Core.Clients.Interfaces;
using Elmevex.Apps.Framework.Core.Extensions;
using Xunit;

namespace Elmevex.Apps.Framework.Core.Tests
{
    public class SmtpClientTests : IDisposable
    {
        /// <summary>
        /// The port is picked when the server starts and is read back through Configuration.Port.
        /// </summary>
        private readonly SimpleSmtpServer _server = Configuration.Configure().WithAddress(IPAddress.Loopback).WithRandomPort().Build();

        public void Dispose() => _server.Dispose();

        /// <summary>
        /// Used with RegisteSmtpClient in place of the configuration section. It takes its port
        /// from the server instance.
        /// </summary>
        public class ServerSmtpConfiguration : ISmtpConfiguration
        {
            public ServerSmtpConfiguration(SimpleSmtpServer server) => Port = server.Configuration.Port;
            public string Host => "127.0.0.1";
            public int Port { get; }
            public string Username => null;
            public string Password => null;
            public int? Timeout => 10000;
            public bool EnableSsl => false;
        }

        private ISmtpClient Resolve(Action<IServiceCollection> register, bool withPort = true)
        {
            // With withPort false the Port key is present but null, which is the case
            // CreatesWithoutPortKey needs.
            IConfiguration configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                { "SmtpConfiguration:Host", "127.0.0.1" },
                { "SmtpConfiguration:Port", withPort ? _server.Configuration.Port.ToString() : null }
            }).Build();
            ServiceCollection services = new ServiceCollection();
            services.AddLogging();
            services.AddSingleton(configuration);
            // The server is registered so the container can build ServerSmtpConfiguration, whose
            // constructor takes the server.
            services.AddSingleton(_server);
            register(services);
            return services.BuildServiceProvider().GetRequiredService<ISmtpClient>();
        }

        /// <summary>
        /// Single makes the test fail if no mail or more than one mail arrived. The raw data is
        /// parsed again as MIME.
        /// </summary>
        private MimeMessage Received() => MimeMessage.Load(new MemoryStream(Encoding.UTF8.GetBytes(_server.ReceivedEmail.Single().Data)));

        [Fact]
        public void SendsMailWithRecipientsCcAndAttachments()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            File.WriteAllText(path, "from a file");

            Resolve(s => s.RegisterDefaultSmtpClient()).Create()
                .From("sender@example.com")
                .AddDestinataire("first@example.com,second@example.com")
                .AddCc("copy@example.com")
                .Object("Report")
                .Body("<p>Hello</p>")
                .IsHtml(true)
                .AddAttachement("data.bin", new byte[] { 1, 2, 3 })
                .AddAttachement(path)
                .Send();
            // Opening with FileShare.None throws while any handle on the file is still open, so
            // this checks that sending released the attachment file.
            File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
            File.Delete(path);

            MimeMessage message = Received();
            Assert.Equal("sender@example.com", message.From.Mailboxes.Single().Address);
            Assert.Equal(new[] { "first@example.com", "second@example.com" }, message.To.Mailboxes.Select(m => m.Address));
            Assert.Equal("copy@example.com", message.Cc.Mailboxes.Single().Address);
            Assert.Equal("Report", message.Subject);
            // Trim allows for the line break the body can carry after transport.
            Assert.Equal("<p>Hello</p>", message.HtmlBody.Trim());
            List<MimePart> attachments = message.Attachments.Cast<MimePart>().ToList();
            // Attachments keep the order they were added in, and a file attachment takes its name
            // from the path.
            Assert.Equal(new[] { "data.bin", Path.GetFileName(path) }, attachments.Select(a => a.FileName));
            MemoryStream bytes = new MemoryStream();
            attachments[0].Content.DecodeTo(bytes);
            Assert.Equal(new byte[] { 1, 2, 3 }, bytes.ToArray());
            MemoryStream text = new MemoryStream();
            attachments[1].Content.DecodeTo(text);
            Assert.Equal("from a file", Encoding.UTF8.GetString(text.ToArray()));
        }

        [Fact]
        public async Task SendsAsyncThroughOwnConfiguration()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            File.WriteAllText(path, "from a file");
            await Resolve(s => s.RegisteSmtpClient<ServerSmtpConfiguration>()).Create()
                .From("sender@example.com").AddDestinataire("to@example.com").Object("Async").Body("plain").AddAttachement(path).SendAsync();
            File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
            File.Delete(path);

            MimeMessage message = Received();
            Assert.Equal("to@example.com", message.To.Mailboxes.Single().Address);
            Assert.Equal("Async", message.Subject);
            // IsHtml was never called, so the body arrives as a text part rather than HTML.
            Assert.Equal("plain", message.TextBody.Trim());
        }

        [Fact]
        public void MalformedAddressAndMissingFileFailWhenSet()
        {
            IMailBuilder builder = Resolve(s => s.RegisterDefaultSmtpClient()).Create();
            // Each value is checked when it is set, so errors show before Send. One bad address in
            // a comma list fails the whole call.
            Assert.Throws<FormatException>(() => builder.From("not an address"));
            Assert.Throws<FormatException>(() => builder.AddDestinataire("ok@example.com,bad@"));
            Assert.Throws<FormatException>(() => builder.AddCc("bad"));
            Assert.Throws<FileNotFoundException>(() => builder.AddAttachement(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".none")));
        }

        [Fact]
        public void CreatesWithoutPortKey()
        {
            // This only checks that Create succeeds without a port; nothing is sent.
            Assert.NotNull(Resolve(s => s.RegisterDefaultSmtpClient(), false).Create());
        }
    }
}
