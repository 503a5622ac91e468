using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using Telriria.Providers;
using Newtonsoft.Json;
using Telriria.Helpers;

namespace Telriria.Connect.Base
{
    /// <summary>
    /// Wraps the necessary information to implement a request over an API.
    /// </summary>
    /// <typeparam name="REQUEST">A type used to describe the data to send over the request</typeparam>
    /// <typeparam name="RESPONSE">A type used to describe the data to retrieve from the request</typeparam>
    public class ServiceDescriptor<REQUEST, RESPONSE> : IServiceDescriptor
        where REQUEST : class
        where RESPONSE : class
    {
        public HttpMethod Method { get; set; }
        public string UrlKey { get; set; }
        public object[] RestfulParameter { get; set; }
        public REQUEST RequestModel { get; set; }
        public List<KeyValuePair<string, string>> Headers { get; set; }
        public string ContentType { get; set; }
        public TimeSpan? Timeout { get; set; }
        private Dictionary<string, string> _placeholders;
        /// <summary>
        /// Nothing in this class assigns the field, so the URL factory gets the value as it stands.
        /// </summary>
        public Dictionary<string, string> Placeholders => _placeholders;

        //Used to wrap behavior when the Descriptor is built.
        public virtual HttpRequestMessage Build()
        {
            //get correct url
            string url = App.UrlFactory.GetUrl(UrlKey, Placeholders, RestfulParameter);
            HttpRequestMessage result = new HttpRequestMessage(Method, url);
            PopulateHeaders(result);
            PopulateBody(result);
            return result;
        }

        /// <summary>
        /// Populate HttpRequestMessage headers based on the decriptor values
        /// </summary>
        /// <param name="message">The HttpRequestMessage to build</param>
        protected virtual void PopulateHeaders(HttpRequestMessage message)
        {
            if (Headers == null || !Headers.Any())
            {
                return;
            }

            foreach (var header in Headers)
            {
                // The value must hold a scheme and a parameter split by a space, for example
                // "Bearer abc"; a value with no space throws at splitValue[1].
                if (header.Key.ToLower() == "authorization")
                {
                    var splitValue = header.Value.Split(new[] { ' ' }, 2);
                    message.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue(splitValue[0], splitValue[1]);
                    continue;
                }
                // Headers.Add validates names and values and throws on a header that belongs on
                // the content.
                message.Headers.Add(header.Key, header.Value);
            }
        }

        /// <summary>
        /// Populate HttpRequestMessage body based on the specified descriptor.
        /// The body contents are used as query parameters if the Method is not a Payload Method.
        /// </summary>
        /// <param name="message">The HttpRequestMessage to build</param>
        protected virtual void PopulateBody(HttpRequestMessage message)
        {
            if (RequestModel == null)
            {
                return;
            }

            // POST and PUT send the model as a UTF-8 JSON body; other methods append each public
            // property to the query string.
            if (HasPayload)
            {
                var jsonString = JsonConvert.SerializeObject(RequestModel);
                message.Content = new StringContent(jsonString, Encoding.UTF8, "application/json");
            }
            else
            {
                var values = HttpUtility.ParseQueryString(message.RequestUri.Query);
                var reqProperties = typeof(REQUEST).GetProperties();
                foreach (var prop in reqProperties)
                {
                    // The query already on the URL is kept; a property with the same name is added
                    // again, not replaced.
                    values.Add(prop.Name, prop.GetValue(RequestModel)?.ToString());
                }
                var builder = new UriBuilder(message.RequestUri)
                {
                    Query = values.ToString()
                };
                message.RequestUri = builder.Uri;
            }

        }

        /// <summary>
        /// Only POST and PUT count as carrying a body; PATCH and DELETE have their models sent in
        /// the query.
        /// </summary>
        public bool HasPayload => Method.ToString() == HttpMethod.Post.ToString()
            || Method.ToString() == HttpMethod.Put.ToString();

        public event Action<string> OnPostDeserialize;

        /// <summary>
        /// <para>Custom deserialization is done within here. </para>
        /// <para> If you for some reason NEED to do a custom deserializiation due to a backend that does not follow the response model and you cannot inherit from ServiceDescriptor you can always override this call. </para>
        /// </summary>
        /// <param name="body"></param>
        /// <returns></returns>
        public virtual RESPONSE DeserializeAsync(string body)
        {
            var result = JsonConvert.DeserializeObject<RESPONSE>(body);
            OnPostDeserialize?.Invoke(body);
            return result;
        }
    }
}
