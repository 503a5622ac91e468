using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace CyveZo.XPlatform.Helpers
{
    /// <summary>
    /// The HTTP verbs the cloud calls use.
    /// </summary>
    public enum HttpMethod
    {
        GET,
        POST,
        PUT
    }

    /// <summary>
    /// How a request proves who sends it: not at all, by the licence, by a refresh token, or by
    /// the access token (the user-token kinds all send it as a bearer token).
    /// </summary>
    public enum AuthenticationType
    {
        Unauthenticated,
        ClientOnly,
        License,
        RefreshToken,
        Bearer,
        BearerToken,
        OAuth,
        UserAccessToken,
        UserWithHIBeta
    }

    /// <summary>
    /// Sends the cloud requests: JSON to and from the base URI, with the configured headers and
    /// the caller's credentials. The state is static, so every agent shares one base URI, one
    /// token and the last service response.
    /// </summary>
    public static class HttpHelperMethods
    {
        private static readonly HttpClient Client = new HttpClient();

        private static IDictionary<string, string> _headers = new Dictionary<string, string>();

        /// <summary>
        /// Called before a token-authenticated request; a non-null answer is the token to send.
        /// </summary>
        public static Func<Task<string>> ValidateToken { get; set; }

        /// <summary>
        /// Told of every failed request before its exception is thrown.
        /// </summary>
        public static Action<ServiceException> ErrorHandler { get; set; }

        public static string BaseURI { get; private set; }

        public static string HttpAuthToken { get; set; }

        public static string License { get; set; }

        public static ServiceResponse LastServiceResponse { get; private set; }

        public static void ClearLastServiceResponse()
        {
            LastServiceResponse = null;
        }

        public static void SetBaseURI(string baseURI)
        {
            BaseURI = baseURI;
        }

        public static void SetBaseURI(string baseURI, IDictionary<string, string> headers)
        {
            BaseURI = baseURI;
            _headers = headers ?? new Dictionary<string, string>();
        }

        /// <summary>
        /// Sends a request of the older service calls and gives back the raw reply text, or null
        /// for an empty reply. With authenticate the helper's token is renewed through
        /// ValidateToken and sent; a refused token is renewed once more and the request repeated.
        /// sendLicense adds the licence header. Failures throw ServiceException unless ignoreErrors.
        /// </summary>
        public static async Task<string> InvokeHTTPServiceAsync(string serviceUrl, IDictionary<string, string> queryParameters = null, string content = null,
            bool authenticate = true, bool isRetry = false, bool ignoreErrors = false, HttpMethod method = HttpMethod.POST, bool sendLicense = false)
        {
            if (authenticate && ValidateToken != null)
            {
                var token = await ValidateToken();
                if (token != null)
                {
                    HttpAuthToken = token;
                }
            }

            var request = CreateRequest(method, serviceUrl, queryParameters, content);
            if (authenticate && HttpAuthToken != null)
            {
                request.Headers.TryAddWithoutValidation("Authorization", "Bearer " + HttpAuthToken);
            }
            if (sendLicense && License != null)
            {
                request.Headers.TryAddWithoutValidation("License", Convert.ToBase64String(Encoding.UTF8.GetBytes(License)));
            }

            using (var response = await Client.SendAsync(request))
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized && authenticate && !isRetry)
                {
                    HttpAuthToken = null;
                    return await InvokeHTTPServiceAsync(serviceUrl, queryParameters, content, authenticate, true, ignoreErrors, method, sendLicense);
                }
                var body = await ReadAsync(response, !ignoreErrors);
                return string.IsNullOrWhiteSpace(body) ? null : body;
            }
        }

        public static async Task<T> GetDataAsync<T>(string token, AuthenticationType authenticationType, string url, IDictionary<string, string> parameters = null)
        {
            return await SendAsync<T>(HttpMethod.GET, token, authenticationType, url, parameters, null, null);
        }

        public static async Task<TResponse> PostDataAsync<TRequest, TResponse>(string token, AuthenticationType authenticationType, string url, TRequest data, IDictionary<string, string> headers = null)
        {
            return await SendAsync<TResponse>(HttpMethod.POST, token, authenticationType, url, null, data.ToJson(), headers);
        }

        public static async Task<TResponse> PutDataAsync<TRequest, TResponse>(string token, AuthenticationType authenticationType, string url, TRequest data)
        {
            return await SendAsync<TResponse>(HttpMethod.PUT, token, authenticationType, url, null, data.ToJson(), null);
        }

        /// <summary>
        /// Gives the result back as it is, unless the last service response was a failure: that
        /// is thrown as a ServiceException.
        /// </summary>
        public static T ValidateAndThrow<T>(T result)
        {
            var last = LastServiceResponse;
            if (last != null && !last.IsSuccess())
            {
                throw new ServiceException(last.StatusCode, last.Message) { Errors = last.Errors ?? new Dictionary<string, string>() };
            }
            return result;
        }

        private static async Task<T> SendAsync<T>(HttpMethod method, string token, AuthenticationType authenticationType, string url,
            IDictionary<string, string> parameters, string content, IDictionary<string, string> headers)
        {
            var request = CreateRequest(method, url, parameters, content);
            switch (authenticationType)
            {
                case AuthenticationType.Unauthenticated:
                case AuthenticationType.ClientOnly:
                case AuthenticationType.RefreshToken:
                    break;
                case AuthenticationType.License:
                    request.Headers.TryAddWithoutValidation("Authorization", "License " + token);
                    break;
                default:
                    request.Headers.TryAddWithoutValidation("Authorization", "Bearer " + token);
                    break;
            }
            if (headers != null)
            {
                foreach (var header in headers)
                {
                    request.Headers.Remove(header.Key);
                    request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }

            using (var response = await Client.SendAsync(request))
            {
                return Serializer.Deserialize<T>(await ReadAsync(response, true));
            }
        }

        private static HttpRequestMessage CreateRequest(HttpMethod method, string url, IDictionary<string, string> parameters, string content)
        {
            if (string.IsNullOrWhiteSpace(BaseURI))
            {
                throw new InvalidOperationException("The base URI is not set.");
            }
            var address = url;
            if (parameters != null && parameters.Count > 0)
            {
                address += (url.Contains("?") ? "&" : "?") + string.Join("&", parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? "")));
            }
            var baseUri = new Uri(BaseURI.EndsWith("/") ? BaseURI : BaseURI + "/");
            var request = new HttpRequestMessage(new System.Net.Http.HttpMethod(method.ToString()), new Uri(baseUri, address));
            foreach (var header in _headers)
            {
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            if (content != null)
            {
                request.Content = new StringContent(content, Encoding.UTF8, "application/json");
            }
            return request;
        }

        /// <summary>
        /// Records the reply as the last service response. A failure, with the error codes its
        /// body names, goes to ErrorHandler and is thrown when throwOnError.
        /// </summary>
        private static async Task<string> ReadAsync(HttpResponseMessage response, bool throwOnError)
        {
            var body = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                LastServiceResponse = new ServiceResponse { StatusCode = response.StatusCode };
                return body;
            }

            ServiceResponse failure = null;
            try
            {
                failure = Serializer.Deserialize<ServiceResponse>(body);
            }
            catch (Exception)
            {
            }
            failure = failure ?? new ServiceResponse();
            failure.StatusCode = response.StatusCode;
            failure.Message = failure.Message ?? response.ReasonPhrase;
            LastServiceResponse = failure;

            var exception = new ServiceException(response.StatusCode, failure.Message) { Errors = failure.Errors ?? new Dictionary<string, string>() };
            ErrorHandler?.Invoke(exception);
            if (throwOnError)
            {
                throw exception;
            }
            return null;
        }
    }
}
