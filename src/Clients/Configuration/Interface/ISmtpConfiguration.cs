/*
 * Describes the SMTP settings SimpleSmtpClient reads to build each client; Timeout is null when
 * unset.
 */
namespace Elmevex.Apps.Framework.Core.Clients.Configuration.Interface
{
    public interface ISmtpConfiguration
    {
        public string Host { get; }
        public int Port { get; }
        public string Username { get; }
        public string Password { get; }
        public int? Timeout { get; }
        public bool EnableSsl { get; }
    }
}
