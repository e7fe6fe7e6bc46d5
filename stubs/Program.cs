// Starts the stand-ins for the outside hosts that the library talks to (see WebApiStandIn.cs):
// dotnet run --project stubs [-- --WebApiPort=5080]
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using System;
using Elmevex.Apps.Framework.Core.Stubs;

IConfiguration configuration = new ConfigurationBuilder().AddCommandLine(args).Build();
WebApplication webApi = WebApiStandIn.Start(configuration.GetValue("WebApiPort", 5080));
Console.WriteLine("Web API stand-in on " + string.Join(", ", webApi.Urls));
webApi.WaitForShutdown();
