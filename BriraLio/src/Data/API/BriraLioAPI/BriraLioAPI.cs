/*
 * Wraps a Refit-generated IBriraLioEndpoint client in an abstract repository that turns typed
 * argument objects into the endpoint's headers and bodies. Most methods take the Token from their
 * args and send it as the token header. The POST methods also serialize the whole args object with
 * Newtonsoft into a JSON string body. Results are passed through unchanged, except in GetPicture,
 * which reads the raw HTTP response into a PictureResponse. A nested DelegatingHandler can print
 * each request and response to the console, tagged with one id per exchange, but nothing in this
 * class installs it.
 */
using BriraLio.Data.API.BriraLioAPI.Args;
using BriraLio.Data.API.BriraLioAPI.Responses;
using BriraLio.Data.Base;
using Newtonsoft.Json;
using Refit;
using System;
using System.Net;
using System.Threading.Tasks;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using static BriraLio.Data.API.BriraLioAPI.Args.LoginUserArgs;
using System.Net.Http.Headers;

namespace BriraLio.Data.API.BriraLioAPI
{
    /// <summary>
    /// Concrete subclasses supply GetResource; the endpoint client is built once in the constructor
    /// and shared by every call on the instance.
    /// </summary>
    public abstract class BriraLioAPI : Repository<BriraLioAPI>, IBriraLioAPI
    {
        private readonly IBriraLioEndpoint briraLioEndpoint;

        /// <summary>
        /// Wraps an inner handler, or a new HttpClientHandler when none is passed, and writes a
        /// Start/End block for the request followed by one for the response.
        /// </summary>
        public class HttpLoggingHandler : DelegatingHandler
        {
            /// <summary>
            /// Substrings looked for in a lowercased Content-Type to decide whether a body is text
            /// and can be printed.
            /// </summary>
            private readonly string[] types = new[] { "html", "text", "xml", "json", "txt", "x-www-form-urlencoded" };

            public HttpLoggingHandler(HttpMessageHandler innerHandler = null)
                : base(innerHandler ?? new HttpClientHandler()) { }

            protected async override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, System.Threading.CancellationToken cancellationToken)
            {
                var req = request;
                // The same id appears in both the Request and Response tags, so the two blocks can
                // be matched when several calls print at once.
                var id = Guid.NewGuid().ToString();
                var msg = $"[{id} -   Request]";

                System.Console.WriteLine($"{msg}========Start==========");
                System.Console.WriteLine($"{msg} {req.Method} {req.RequestUri.PathAndQuery} {req.RequestUri.Scheme}/{req.Version}");
                System.Console.WriteLine($"{msg} Host: {req.RequestUri.Scheme}://{req.RequestUri.Host}");

                foreach (var header in req.Headers)
                    System.Console.WriteLine($"{msg} {header.Key}: {FormatHeaderValue(header)}");

                if (req.Content != null)
                {
                    foreach (var header in req.Content.Headers)
                        System.Console.WriteLine($"{msg} {header.Key}: {string.Join(", ", header.Value)}");

                    // A body is printed only for StringContent or a text-like Content-Type; for
                    // example, 'application/json; charset=utf-8' contains 'json' and is printed,
                    // while 'image/png' matches nothing and only its headers appear.
                    if (req.Content is StringContent || IsTextBasedContentType(req.Headers) || IsTextBasedContentType(req.Content.Headers))
                    {
                        var result = await req.Content.ReadAsStringAsync();

                        System.Console.WriteLine($"{msg} Content:");
                        System.Console.WriteLine($"{msg} {result}");
                    }
                }

                // This first Duration covers the whole downstream send, from before base.SendAsync
                // until the response returns.
                var start = DateTime.Now;

                var response = await base.SendAsync(request, cancellationToken);
                var end = DateTime.Now;
                System.Console.WriteLine($"{msg} Duration: {end - start}");
                System.Console.WriteLine($"{msg}==========End==========");

                msg = $"[{id} - Response]";
                System.Console.WriteLine($"{msg}=========Start=========");

                var resp = response;

                // The status line reuses the request's scheme, upper-cased, because the response
                // carries no URI of its own.
                System.Console.WriteLine($"{msg} {req.RequestUri.Scheme.ToUpper()}/{resp.Version} {(int)resp.StatusCode} {resp.ReasonPhrase}");

                foreach (var header in resp.Headers)
                    System.Console.WriteLine($"{msg} {header.Key}: {string.Join(", ", header.Value)}");

                if (resp.Content != null)
                {
                    foreach (var header in resp.Content.Headers)
                        System.Console.WriteLine($"{msg} {header.Key}: {string.Join(", ", header.Value)}");

                    if (resp.Content is StringContent || IsTextBasedContentType(resp.Headers) || IsTextBasedContentType(resp.Content.Headers))
                    {
                        // The second Duration measures only the reading of the response body, not
                        // the network call.
                        start = DateTime.Now;
                        var result = await resp.Content.ReadAsStringAsync();
                        end = DateTime.Now;

                        System.Console.WriteLine($"{msg} Content:");
                        System.Console.WriteLine($"{msg} {result}");
                        System.Console.WriteLine($"{msg} Duration: {end - start}");
                    }
                }

                System.Console.WriteLine($"{msg}==========End==========");
                return response;
            }

            private static string FormatHeaderValue(KeyValuePair<string, IEnumerable<string>> header)
            {
                // Only request headers go through this method, so a header named token in any
                // letter case is masked, while content and response headers are printed by a plain
                // join.
                if (string.Equals(header.Key, "token", StringComparison.OrdinalIgnoreCase))
                    return "***";

                return string.Join(", ", header.Value);
            }

            /// <summary>
            /// Returns false when the collection has no Content-Type entry; otherwise all values
            /// are joined with spaces and lowercased, so 'Text/HTML' still matches 'html'.
            /// </summary>
            private bool IsTextBasedContentType(HttpHeaders headers)
            {
                if (!headers.TryGetValues("Content-Type", out var values))
                    return false;

                var header = string.Join(" ", values).ToLowerInvariant();

                return types.Any(t => header.Contains(t));
            }
        }

        /// <summary>
        /// The logging handler is not wired in here; the Refit client uses its default handler. The
        /// responses carry Newtonsoft names, converters and date formats, so Newtonsoft reads them.
        /// Transport errors are thrown as they are (HttpRequestException), which the callers catch.
        /// </summary>
        public BriraLioAPI(string briraLioServerAddress)
        {
            // The address is the base for the relative paths declared in IBriraLioEndpoint, such
            // as /CardApp.dll.
            briraLioEndpoint = RestService.For<IBriraLioEndpoint>(briraLioServerAddress, new RefitSettings(new NewtonsoftJsonContentSerializer())
            {
                TransportExceptionFactory = (request, exception, cancellationToken) => exception
            });
        }

        public Task<ConfigResponse> GetConfiguration()
        {
            return briraLioEndpoint.GetConfiguration();
        }

        public Task<UserDataResponse> GetUserInfo(UserInfoArgs userInfoArgs)
        {
            // GET calls send only the token header, so no other member of the args object reaches
            // the server.
            return briraLioEndpoint.GetUserInfo(userInfoArgs.Token);
        }

        public Task<HttpResponseMessage> GetUserPicture(UserPictureArgs userPictureArgs)
        {
            return briraLioEndpoint.GetUserPicture(userPictureArgs.Token);
        }

        public Task<TokenResponse> LoginUser(ILoginUserArgs loginUserArgs)
        {
            // The args object builds the login body string itself, and the endpoint posts it
            // unchanged with a JSON content type.
            return briraLioEndpoint.LoginUser(loginUserArgs.GetLoginUserArgs());
        }

        public Task<object> LogoutUser(LogoutUserArgs logoutUserArgs)
        {
            return briraLioEndpoint.LogoutUser(logoutUserArgs.Token);
        }

        public Task<CardUsageHistoryResponse> GetCardUsageHistory(CardUsageHistoryArgs cardUsageHistoryArgs)
        {
            return briraLioEndpoint.GetCardUsageHistory(cardUsageHistoryArgs.Token);
        }

        public Task<MessageResponse> GetMessages(MessageArgs messageArgs)
        {
            // The whole args object is serialized here with Newtonsoft, and its Token is also sent
            // separately as the token header; the other POST methods below follow the same
            // pattern.
            var jsonBody = JsonConvert.SerializeObject(messageArgs);

            return briraLioEndpoint.GetMessages(messageArgs.Token, jsonBody);
        }

        public async Task<PictureResponse> GetPicture(PictureArgs pictureArgs)
        {
            var jsonBody = JsonConvert.SerializeObject(pictureArgs);
            // The raw response is disposed when the method returns, so its bytes have to be copied
            // out before then.
            using var ret = await briraLioEndpoint.GetPicture(pictureArgs.Token, jsonBody);

            // A missing Content-Length makes this comparison false, so a 200 reply that gives no
            // length goes to the error branch.
            if (ret.Content.Headers.ContentLength > 0 && ret.StatusCode == HttpStatusCode.OK)
            {
                byte[] imageData = await ret.Content.ReadAsByteArrayAsync();
                return new PictureResponse(imageData);
            }
            else
            {
                System.Console.WriteLine($"Error in get picture request{ret?.ToString()}");
            }

            // For any status other than 200, or an empty body, callers get an empty
            // PictureResponse rather than null or an exception.
            return new PictureResponse();
        }

        public async Task<SendMessageResponse> SendMessage(SendMessageArgs sendMessageArgs)
        {
            var jsonBody = JsonConvert.SerializeObject(sendMessageArgs);
            return await briraLioEndpoint.SendMessages(sendMessageArgs.Token, jsonBody);
        }

        public async Task<SendMessageResponse> SendPicture(SendPictureArgs sendPictureArgs)
        {
            byte[] pictureBytes = sendPictureArgs.GetPictureData();
            // The bytes are wrapped in a MemoryStream so that Refit sends them as a stream body,
            // while the token, file name and message type travel in headers.
            var picture = new MemoryStream(pictureBytes);

            return await briraLioEndpoint.SendPicture(sendPictureArgs.Token, sendPictureArgs.TypeAndFileName, sendPictureArgs.MessageTypeId, picture);
        }

        public async Task<SendMessageResponse> SendMessagesRead(SendMessageReadArgs sendMessageReadArgs)
        {
            var jsonBody = JsonConvert.SerializeObject(sendMessageReadArgs);
            return await briraLioEndpoint.SendMessagesRead(sendMessageReadArgs.Token, jsonBody);
        }

        public Task<PersonGroupsResponse> GetPersonGroups(PersonGroupsArgs personGroupsArgs)
        {
            var jsonBody = JsonConvert.SerializeObject(personGroupsArgs);
            return briraLioEndpoint.GetPersonGroups(personGroupsArgs.Token, jsonBody);
        }

        public Task<PersonGroupsResponse> SendPersonGroups(PersonGroupsMemberArgs personGroupsMemberArgs)
        {
            var jsonBody = JsonConvert.SerializeObject(personGroupsMemberArgs);
            return briraLioEndpoint.SendPersonGroups(personGroupsMemberArgs.Token, jsonBody);
        }

        public Task<GetBusRideRecordingResponse> GetBusRideRecording(BusRideRecordingArgs getBusRideRecordingArgs)
        {
            var jsonBody = JsonConvert.SerializeObject(getBusRideRecordingArgs);
            return briraLioEndpoint.GetBusRideRecording(getBusRideRecordingArgs.Token, jsonBody);
        }

        public Task<SendBusRideRecordingResponse> SendBusRideRecording(SendBusRideRecordingMemberArgs sendBusRideRecordingArgs)
        {
            var jsonBody = JsonConvert.SerializeObject(sendBusRideRecordingArgs);
            return briraLioEndpoint.SendBusRideRecording(sendBusRideRecordingArgs.Token, jsonBody);
        }
    }
}
