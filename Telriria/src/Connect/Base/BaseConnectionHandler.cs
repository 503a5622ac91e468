/*
 * Sends requests described by ServiceDescriptor objects through Client and turns the replies into
 * typed results. Send builds the HttpRequestMessage from the descriptor and attaches a
 * cancellation token carrying the per-request or default timeout. It reads the body as bytes for
 * image content and as text otherwise, then logs the exchange. Failures are sorted into timeout,
 * transport, HTTP-status and deserialization cases, and each is rethrown as TelririaRestException.
 * Timeouts and bad statuses are also reported to the Dwh and Cloud failure trackers. RestException
 * exposes the response and a status code.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Telriria.Helpers;

namespace Telriria.Connect.Base
{
    public abstract class BaseConnectionHandler
    {
        public HttpClient Client { get; protected set; }
        /// <summary>
        /// Used for any descriptor whose Timeout is null.
        /// </summary>
        public TimeSpan DefaultTimeout { get; set; } = TimeSpan.FromSeconds(10);

        protected BaseConnectionHandler(HttpClient client)
        {
            Client = client;
        }

        /// <summary>
        /// Returns null when the effective timeout is infinite, so the caller falls back to its own
        /// token. Otherwise the source fires after the timeout and, when a caller token is given,
        /// is linked to it so either one cancels the request.
        /// </summary>
        private CancellationTokenSource GetCancellationTokenSource(IServiceDescriptor requestDescriptor, CancellationToken? cancellationToken)
        {
            TimeSpan timeout = requestDescriptor.Timeout.HasValue ? requestDescriptor.Timeout.Value : DefaultTimeout;
            //if timeout is infinite, we are creating a non cancellable token source
            if (timeout == Timeout.InfiniteTimeSpan)
            {
                return null;
            }

            //otherwise we set the cancellation token.
            CancellationTokenSource cts;
            if (cancellationToken != null)
            {
                cts = CancellationTokenSource.CreateLinkedTokenSource((CancellationToken)cancellationToken);
            }
            else
            {
                cts = new CancellationTokenSource();
            }
            cts.CancelAfter(timeout);
            return cts;
        }

        /// <summary>
        /// Every failure ends as a TelririaRestException: timeouts and transport errors carry no
        /// response, HTTP errors carry the response, and parse errors carry the inner exception.
        /// </summary>
        protected virtual async Task<RESPONSE> Send<REQUEST, RESPONSE>(ServiceDescriptor<REQUEST, RESPONSE> descriptor, CancellationToken? cancellationToken = default) where REQUEST : class where RESPONSE : class
        {
            Exception exception = null;
            HttpRequestMessage request = descriptor.Build();
            HttpResponseMessage response = null;
            string responseBodyString = null;
            byte[] responseBodyByte = null;
            int errorCase = 0; //0 => no error; 1 => timeout exception; 2 => other connection exception.

            try
            {
                this.Log($"Request: {descriptor.UrlKey} - Timeout: {descriptor.Timeout}");
                var cts = GetCancellationTokenSource(descriptor, cancellationToken);
                var token = cts != null ? cts.Token : (cancellationToken ?? CancellationToken.None);
                response = await Client.SendAsync(request, token);
                // A missing content type is read as text, matching the deserialization path below
                // that treats it as JSON.
                if (response.Content.Headers.ContentType == null)
                {
                    responseBodyString = await response.Content.ReadAsStringAsync();
                }
                else if (response.Content.Headers.ContentType?.MediaType.StartsWith("image/") ?? false)
                {
                    // Image bodies stay as raw bytes and responseBodyString stays null, so the
                    // success log shows an empty body.
                    responseBodyByte = await response.Content.ReadAsByteArrayAsync();
                }
                else
                {
                    responseBodyString = await response.Content.ReadAsStringAsync();
                }

            }
            catch (TaskCanceledException ex) { exception = ex; errorCase = 1; }
            catch (Exception ex) { exception = ex; errorCase = 2; }

            // Any TaskCanceledException becomes case 1, whether the timeout source or the caller's
            // token caused it. Other exceptions from sending or reading become case 2. Case 0
            // means a response and body were read.
            switch (errorCase)
            {
                case 1:
                    TaskCanceledException tcEx = (TaskCanceledException)exception;
                    await Log<REQUEST, RESPONSE>(descriptor, request, response, "TIMEOUT");
                    // Timeouts are reported by URL key to the Dwh tracker and by full request URI
                    // to the Cloud tracker, then rethrown without a response.
                    Telriria.LogTracker.Entities.Dwh.HttpFailure.LogTimeout(descriptor.UrlKey);
                    Telriria.LogTracker.Entities.Cloud.HttpFailure.LogTimeout(request.RequestUri.ToString());
                    throw new TelririaRestException($"Timeout while calling request with url: {request.Method} {request.RequestUri}", null, tcEx);
                case 2:
                    await Log<REQUEST, RESPONSE>(descriptor, request, response, "GENERIC ERROR");
                    // Transport errors keep the original exception as the inner exception and are
                    // not sent to the failure trackers.
                    throw new TelririaRestException($"Generic error while calling request with url: {request.Method} {request.RequestUri}", null, exception);
                default:
                    await Log<REQUEST, RESPONSE>(descriptor, request, response, responseBodyString);

                    // A non-2xx status is thrown with the response attached, so callers can read
                    // its status code and headers.
                    if (!response.IsSuccessStatusCode)
                    {
                        // GetHashCode on the HttpStatusCode enum gives its underlying integer, so
                        // a not-found reply is reported as 404.
                        Telriria.LogTracker.Entities.Dwh.HttpFailure.LogFailure(descriptor.UrlKey, response.StatusCode.GetHashCode());
                        Telriria.LogTracker.Entities.Cloud.HttpFailure.LogFailure(request.RequestUri.ToString(), response.StatusCode.GetHashCode());
                        throw new TelririaRestException($"Error while calling request with url: {request.Method} {request.RequestUri}", response);
                    }

                    RESPONSE responseModel = default(RESPONSE);
                    Type responseType = typeof(RESPONSE);
                    // Asking for HttpResponseMessage returns the raw response and skips body
                    // parsing.
                    if (responseType == typeof(HttpResponseMessage))
                    {
                        responseModel = response as RESPONSE;
                    }
                    else
                    {
                        try
                        {
                            // These content-type checks repeat the reading branches above, so each
                            // branch parses the body that was actually read.
                            if (response.Content.Headers.ContentType == null)
                            {
                                responseModel = descriptor.DeserializeAsync(responseBodyString);
                            }
                            else if (response.Content.Headers.ContentType.MediaType.StartsWith("image/"))
                            {
                                // The byte array is cast with as, so unless RESPONSE is byte[] the
                                // result is null.
                                responseModel = responseBodyByte as RESPONSE;
                            }
                            else if (responseType == typeof(String) || responseType == typeof(string))
                            {
                                // String and string are the same type; text responses are returned
                                // as read, without JSON parsing.
                                responseModel = responseBodyString as RESPONSE;
                            }
                            else
                            {
                                responseModel = descriptor.DeserializeAsync(responseBodyString);
                            }
                        }
                        catch (Exception ex)
                        {
                            await Log<REQUEST, RESPONSE>(descriptor, request, response, "DESERIALIZE ERROR");
                            // Parse errors are rethrown without the response, so StatusCode on the
                            // exception reports 408 even though the server answered.
                            throw new TelririaRestException($"Error while deserializing the response string: {request.Method} {request.RequestUri}", null, ex);
                        }
                    }

                    return responseModel;
            }
        }

        /// <summary>
        /// Writes one log block per exchange: method and URI, the request body for POST and PUT
        /// requests with content, the response's ToString text, and the supplied body or error
        /// label.
        /// </summary>
        private static async Task Log<REQUEST, RESPONSE>(ServiceDescriptor<REQUEST, RESPONSE> descriptor, HttpRequestMessage request, HttpResponseMessage response, string responseBody) where REQUEST : class where RESPONSE : class
        {
            var builder = new StringBuilder();
            builder.AppendLine("==========Start ConnectionHandler Logs for: " + descriptor.UrlKey);
            builder.AppendLine(request == null ? null : $"{request.Method} {request.RequestUri}");
            if (descriptor.HasPayload && request.Content != null)
            {
                var requestBody = await request.Content.ReadAsStringAsync();
                builder.AppendLine("Request Body:\n" + requestBody);
            }
            builder.AppendLine("Response Data:");
            builder.AppendLine(response?.ToString());
            builder.AppendLine("Response Body:\n" + responseBody);
            builder.AppendLine("==========End ConectionHandler Logs for: " + descriptor.UrlKey);
            request.Log(builder.ToString());
        }
    }

    public class RestException : Exception
    {
        public readonly HttpResponseMessage Response;

        public RestException(string message, HttpResponseMessage response) : base(message)
        {
            Response = response;
        }

        public RestException(string message, HttpResponseMessage response, Exception innerException) : base(message, innerException)
        {
            Response = response;
        }

        /// <summary>
        /// With no response, as for timeouts, transport errors and parse errors, the status falls
        /// back to RequestTimeout (408).
        /// </summary>
        public HttpStatusCode StatusCode => Response?.StatusCode ?? HttpStatusCode.RequestTimeout;
    }

}
