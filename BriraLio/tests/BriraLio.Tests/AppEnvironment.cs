using BriraLio.Host;
using BriraLio.Presentation.Views;
using BriraLio.Server;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Rg.Plugins.Popup.Services;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xunit;

namespace BriraLio.Tests
{
    /// <summary>
    /// One server stand-in on a free loopback port, a data folder and the app started by the Host as
    /// the program starts it; shared by the tests of the "App" collection, which run one by one.
    /// </summary>
    public sealed class AppEnvironment
    {
        public static readonly AppEnvironment Instance = new AppEnvironment();

        public WebApplication Server { get; }
        public string DataFolder { get; }
        public HostSession Session { get; }

        private AppEnvironment()
        {
            DataFolder = Path.Combine(Path.GetTempPath(), "briralio-tests-" + Guid.NewGuid());
            Directory.CreateDirectory(DataFolder);
            Environment.SetEnvironmentVariable("BRIRALIO_DATA", DataFolder);
            Server = CardServer.StartAsync().GetAwaiter().GetResult();
            Environment.SetEnvironmentVariable("BRIRALIO_SERVER", CardServer.AddressOf(Server) + CardServer.API_PATH);
            Session = Program.Start();
        }

        /// <summary>
        /// Shows the splash page again with no popup open, as a new start of the program does, and
        /// returns the screen it leads to.
        /// </summary>
        public string Restart()
        {
            Session.UiThread.Invoke(() =>
            {
                while (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync(false);
                Session.Application.MainPage = new NavigationPage(new SplashPage());
            });
            Session.WaitUntilSettled();
            return Session.Render();
        }

        /// <summary>
        /// Runs the action with the app pointed at address, then at the server stand-in again.
        /// </summary>
        public static async Task<T> WithServerAt<T>(string address, Func<Task<T>> action)
        {
            var serverAddress = Environment.GetEnvironmentVariable("BRIRALIO_SERVER");
            Environment.SetEnvironmentVariable("BRIRALIO_SERVER", address);
            try
            {
                return await action();
            }
            finally
            {
                Environment.SetEnvironmentVariable("BRIRALIO_SERVER", serverAddress);
            }
        }

        /// <summary>
        /// The app's base address on a loopback port that nothing listens on.
        /// </summary>
        public static string NoServerAddress()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return $"http://127.0.0.1:{port}{CardServer.API_PATH}";
        }

        /// <summary>
        /// Runs the action with the app behind a gateway that passes every call on to the server
        /// stand-in but answers the calls of one action with its own error page (HTTP 502, HTML).
        /// </summary>
        public async Task<T> BehindAGatewayFailing<T>(string action, Func<Task<T>> run)
        {
            using var client = new HttpClient();
            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseUrls("http://127.0.0.1:0");
            await using var gateway = builder.Build();
            gateway.Run(async context =>
            {
                if (context.Request.Headers["action"] == action)
                {
                    context.Response.StatusCode = 502;
                    context.Response.ContentType = "text/html";
                    await context.Response.WriteAsync("<html><body><h1>502 Bad Gateway</h1></body></html>");
                    return;
                }
                using var body = new MemoryStream();
                await context.Request.Body.CopyToAsync(body);
                using var request = new HttpRequestMessage(new HttpMethod(context.Request.Method), CardServer.AddressOf(Server) + context.Request.Path + context.Request.QueryString)
                {
                    Content = new ByteArrayContent(body.ToArray()),
                };
                foreach (var header in context.Request.Headers.Where(header => header.Key != "Host" && header.Key != "Content-Length"))
                {
                    if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value.ToArray()))
                        request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value.ToArray());
                }
                using var answer = await client.SendAsync(request);
                context.Response.StatusCode = (int)answer.StatusCode;
                context.Response.ContentType = answer.Content.Headers.ContentType?.ToString();
                await context.Response.Body.WriteAsync(await answer.Content.ReadAsByteArrayAsync());
            });
            await gateway.StartAsync();
            return await WithServerAt(CardServer.AddressOf(gateway) + CardServer.API_PATH, run);
        }
    }

    [CollectionDefinition("App", DisableParallelization = true)]
    public sealed class AppCollection
    {
    }
}
