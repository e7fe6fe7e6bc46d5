// Starts the stand-ins for the outside hosts that the library talks to, neither of them a real
// server: the web API of WebApiStandIn.cs, and an SMTP server on 127.0.0.1 that prints each
// message it receives.
// dotnet run --project stubs [-- --WebApiPort=5080 --SmtpPort=2525]
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using MimeKit;
using netDumbster.smtp;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Elmevex.Apps.Framework.Core.Stubs;

IConfiguration configuration = new ConfigurationBuilder().AddCommandLine(args).Build();
WebApplication webApi = WebApiStandIn.Start(configuration.GetValue("WebApiPort", 5080));
Console.WriteLine("Web API stand-in on " + string.Join(", ", webApi.Urls));

int smtpPort = configuration.GetValue("SmtpPort", 2525);
using SimpleSmtpServer smtp = netDumbster.smtp.Configuration.Configure().WithAddress(IPAddress.Loopback).WithPort(smtpPort).Build();
smtp.MessageReceived += (sender, e) =>
{
    MimeMessage mail = MimeMessage.Load(new MemoryStream(Encoding.UTF8.GetBytes(e.Message.Data)));
    Console.WriteLine($"Mail from {mail.From}{Environment.NewLine}  To: {mail.To}{Environment.NewLine}  Cc: {mail.Cc}"
        + $"{Environment.NewLine}  Subject: {mail.Subject}{Environment.NewLine}  Body: {mail.HtmlBody ?? mail.TextBody}"
        + $"{Environment.NewLine}  Attachments: {string.Join(", ", mail.Attachments.OfType<MimePart>().Select(a => a.FileName))}");
};
Console.WriteLine("SMTP stand-in on 127.0.0.1:" + smtpPort);
webApi.WaitForShutdown();
