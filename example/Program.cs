// Sends one mail to the address given on the command line and posts one JSON body to the web API,
// both through the stand-ins in stubs/: dotnet run --project example -- someone@example.com
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using System;
using Elmevex.Apps.Framework.Core.Clients.Interfaces;
using Elmevex.Apps.Framework.Core.Extensions;
using Elmevex.Apps.Framework.Core.Repository.Impl;
using Elmevex.Apps.Framework.Core.Repository.Interfaces;

IConfiguration configuration = new ConfigurationBuilder().SetBasePath(AppContext.BaseDirectory).AddJsonFile("appsettings.json").Build();
ServiceCollection services = new ServiceCollection();
services.AddSingleton(configuration);
services.AddLogging();
services.RegisterDefaultSmtpClient();
services.AddHttpClient("SimpleWebApiRepository", c => c.BaseAddress = new Uri(configuration["WebApi:BaseAddress"]));
services.AddSingleton<IWebApiRepository, SimpleWebApiRepository>();
ServiceProvider provider = services.BuildServiceProvider();

provider.GetRequiredService<ISmtpClient>().Create()
    .From("example@example.com")
    .AddDestinataire(args[0])
    .Object("Hello from the example")
    .Body("<p>Sent through ISmtpClient.</p>")
    .IsHtml(true)
    .AddAttachement("hello.txt", System.Text.Encoding.UTF8.GetBytes("hello"))
    .Send();
Console.WriteLine("Mail sent to " + args[0]);

JObject answer = await provider.GetRequiredService<IWebApiRepository>().PostAsync<JObject>("orders", new { Item = "book", Quantity = 2 });
Console.WriteLine("Web API answered:" + Environment.NewLine + answer);
