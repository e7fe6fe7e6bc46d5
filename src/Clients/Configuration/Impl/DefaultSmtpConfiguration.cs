/*
 * Supplies SMTP settings from the SmtpConfiguration section, reading each key again on every
 * property access, so a reloadable source's later changes show through.
 */
using Microsoft.Extensions.Configuration;
using Elmevex.Apps.Framework.Core.Clients.Configuration.Interface;

namespace Elmevex.Apps.Framework.Core.Clients.Configuration.Impl
{
    public class DefaultSmtpConfiguration : ISmtpConfiguration
    {
        private IConfiguration _configuration;

        public string Host => _configuration.GetValue<string>("Host");
        /// <summary>
        /// A missing Port key yields 0, which SimpleSmtpClient treats as no port.
        /// </summary>
        public int Port => _configuration.GetValue<int>("Port");
        public string Username => _configuration.GetValue<string>("Username");
        public string Password => _configuration.GetValue<string>("Password");
        public int? Timeout => _configuration.GetValue<int?>("Timeout");
        /// <summary>
        /// A missing or empty EnableSsl key gives false.
        /// </summary>
        public bool EnableSsl => _configuration.GetValue<bool?>("EnableSsl") ?? false;

        public DefaultSmtpConfiguration(IConfiguration configuration)
        {
            _configuration = configuration.GetSection("SmtpConfiguration");
        }
    }
}
