// Stands in for the city card server: the web app. A path ending in /MobiConfig.dll gives the
// configuration, one ending in /CardApp.dll runs the call its "action" header names.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BriraLio.Server
{
    /// <summary>
    /// Builds and starts the server; tests start it in-process with StartAsync.
    /// </summary>
    public static class CardServer
    {
        public const string DEFAULT_URL = "http://127.0.0.1:5080";

        /// <summary>
        /// The path of the app's base address; any other prefix is served the same.
        /// </summary>
        public const string API_PATH = "/mobileapp/api/003";

        /// <summary>
        /// The web app, its CardStore among its services. Seed from seedPath, else --seed, else
        /// BRIRALIO_SEED, else seed.json beside the program; urls from --urls or ASPNETCORE_URLS,
        /// else DEFAULT_URL.
        /// </summary>
        public static WebApplication Build(string[] args, string seedPath = null)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            if (string.IsNullOrEmpty(builder.Configuration["urls"]))
            {
                builder.WebHost.UseUrls(DEFAULT_URL);
            }
            var store = CardStore.Load(seedPath ?? builder.Configuration["seed"] ?? Environment.GetEnvironmentVariable("BRIRALIO_SEED") ??
                Path.Combine(AppContext.BaseDirectory, "seed.json"));
            builder.Services.AddSingleton(store);
            var app = builder.Build();
            app.MapMethods("/{**path}", new[] { "GET", "POST" }, (HttpContext context) => Handle(context, store, app.Logger));
            return app;
        }

        /// <summary>
        /// Starts a server on url (port 0: a free one); AddressOf tells where, StopAsync and
        /// DisposeAsync end it.
        /// </summary>
        public static async Task<WebApplication> StartAsync(string url = "http://127.0.0.1:0", string seedPath = null)
        {
            var app = Build(new[] { "--urls", url }, seedPath);
            await app.StartAsync();
            return app;
        }

        /// <summary>
        /// The bound address, e.g. "http://127.0.0.1:41234"; the app's base address adds API_PATH.
        /// </summary>
        public static string AddressOf(WebApplication app) => app.Urls.First().TrimEnd('/');

        public static CardStore StoreOf(WebApplication app) => app.Services.GetRequiredService<CardStore>();

        private static async Task Handle(HttpContext context, CardStore store, ILogger logger)
        {
            var request = context.Request;
            var path = request.Path.Value ?? "";
            var action = request.Headers["action"].ToString();
            int status = 200;
            object result;
            try
            {
                using var body = new MemoryStream();
                await request.Body.CopyToAsync(body);
                lock (store)
                {
                    result = path.EndsWith("/MobiConfig.dll", StringComparison.OrdinalIgnoreCase) ? store.Config()
                        : path.EndsWith("/CardApp.dll", StringComparison.OrdinalIgnoreCase) ? Dispatch(store, action, request.Headers, body.ToArray())
                        : throw new CardError(404, CardError.NOT_FOUND, $"No such path: {path}");
                }
            }
            catch (Exception error) when (error is CardError || error is FormatException || error is InvalidCastException || error is OverflowException)
            {
                var refusal = error as CardError ?? new CardError(400, CardError.WRONG_DATA, "Wrong request data: " + error.Message);
                status = refusal.Http;
                result = new { HttpErrorCode = refusal.Http, APIErrorCode = refusal.Api, description = refusal.Message };
            }
            logger.LogInformation("{Method} {Path} {Action} -> {Status}", request.Method, path, action, status);
            var bytes = result as byte[] ?? Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(result, CardStore.Json));
            context.Response.StatusCode = status;
            context.Response.ContentType = result is byte[] picture ? Pictures.ContentType(picture) : "application/json; charset=utf-8";
            context.Response.ContentLength = bytes.Length;
            await context.Response.Body.WriteAsync(bytes);
        }

        private static object Dispatch(CardStore store, string action, IHeaderDictionary headers, byte[] body)
        {
            if (action == "LoginUser")
            {
                return store.Login(Parse(body));
            }
            var token = headers["token"].ToString();
            var user = store.Auth(token);
            return action switch
            {
                "LogoutUser" => store.Logout(token),
                "GetUserInfo" => store.UserInfo(user),
                "GetUserPicture" => store.UserPicture(user),
                "GetCardUsageHistory" => store.CardUsageHistory(user),
                "GetMessages" => store.Messages(user, Parse(body)),
                "SendMessages" => store.SendMessage(user, Parse(body)),
                "GetPicture" => store.Picture(user, Parse(body)),
                "SendPicture" => store.SendPicture(user, body, headers["message_type_id"].ToString()),
                "SendMessagesRead" => store.MessagesRead(user, Parse(body)),
                "GetPersonGroups" => store.PersonGroups(user, Parse(body)),
                "SendPersonGroups" => store.SendPersonGroups(user, Parse(body)),
                "GetBusRideRecording" => store.BusRides(user, Parse(body)),
                "SendBusRideRecording" => store.SendBusRide(user, Parse(body)),
                _ => throw new CardError(400, CardError.WRONG_DATA, $"Unknown action '{action}'")
            };
        }

        /// <summary>
        /// The JSON body, dates left as text; an empty body is an empty object.
        /// </summary>
        private static JObject Parse(byte[] body)
        {
            try
            {
                using var reader = new JsonTextReader(new StreamReader(new MemoryStream(body))) { DateParseHandling = DateParseHandling.None };
                return body.Length == 0 ? new JObject() : JObject.Load(reader);
            }
            catch (JsonException error)
            {
                throw new CardError(400, CardError.WRONG_DATA, "Body is not a JSON object: " + error.Message);
            }
        }
    }
}
