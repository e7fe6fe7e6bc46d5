/*
 * Registers the SMTP client and its settings as singletons, with either the section-backed
 * DefaultSmtpConfiguration or a caller-supplied configuration type.
 */
using Microsoft.Extensions.DependencyInjection;
using Elmevex.Apps.Framework.Core.Clients.Configuration.Impl;
using Elmevex.Apps.Framework.Core.Clients.Configuration.Interface;
using Elmevex.Apps.Framework.Core.Clients.Impl;
using Elmevex.Apps.Framework.Core.Clients.Interfaces;

namespace Elmevex.Apps.Framework.Core.Extensions
{
    public static class ServiceCollectionExtensions
    {
        public static void RegisterDefaultSmtpClient(this IServiceCollection services) {
            // DefaultSmtpConfiguration needs IConfiguration registered in the container to be
            // constructed.
            services.AddSingleton<ISmtpConfiguration, DefaultSmtpConfiguration>();
            services.AddSingleton<ISmtpClient, SimpleSmtpClient>();
        }
        
        public static void RegisteSmtpClient<TConfiguration>(this IServiceCollection services) where TConfiguration : class,ISmtpConfiguration
        {
            // Calling both methods adds two registrations; a single resolve of ISmtpConfiguration
            // returns the last one added.
            services.AddSingleton<ISmtpConfiguration, TConfiguration>();
            services.AddSingleton<ISmtpClient, SimpleSmtpClient>();
        }
    }
}
