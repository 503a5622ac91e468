/*
 * Specializes ServiceDescriptor for several backends by adding backend-specific headers to the
 * descriptor's Headers list. The base PopulateHeaders then copies that list onto the request.
 * Header values come at build time from the app configuration provider, the URL factory's
 * environment and the language provider. Added headers stay in the descriptor's list after each
 * build. The registered marketing-console descriptor chains through the plain marketing-console
 * one, so its requests carry the installation id plus the API key and country headers.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Telriria.Providers;
using UrlFactoryLib;

namespace Telriria.Connect.Base
{
    public class TelririaApiLayerDescriptor<REQUEST, RESPONSE> : ServiceDescriptor<REQUEST, RESPONSE>
        where REQUEST : class
        where RESPONSE : class
    {
        protected override void PopulateHeaders(HttpRequestMessage message)
        {
            if (Headers == null)
            {
                Headers = new List<KeyValuePair<string, string>>();
            }

            var oSOAClientAppKey = AppConfigurationProvider.Instance.Get(AppConfigurationItemKey.OSOAClientAppKey);
            var osOACountry = AppConfigurationProvider.Instance.Get(AppConfigurationItemKey.OSOACountry);

            // The client app key header is sent only when configured; the country and channel
            // headers are always added.
            if (oSOAClientAppKey != null)
            {
                Headers.Add(new KeyValuePair<string, string>("X-OnAir-ClientAppKey", oSOAClientAppKey));
            }

            Headers.Add(new KeyValuePair<string, string>("country", osOACountry));
            Headers.Add(new KeyValuePair<string, string>("channel", "TelririaMobileApp"));

            base.PopulateHeaders(message);
        }
    }


    public class TelririaCmsDescriptor<REQUEST, RESPONSE> : ServiceDescriptor<REQUEST , RESPONSE>
        where REQUEST : class
        where RESPONSE : class
    {
        protected override void PopulateHeaders(HttpRequestMessage message)
        {
            if (Headers == null)
            {
                Headers = new List<KeyValuePair<string, string>>();
            }
            // The base PopulateHeaders splits this value at its first space, so "basic <token>"
            // becomes the Authorization scheme "basic" with the token as its parameter.
            Headers.Add(new KeyValuePair<string, string>("Authorization", TelririaBasicAuthenticationConstant.BasicAuthorization));

           
            base.PopulateHeaders(message);
        }
    }

    public class TelririaBasicAuthenticationConstant
    {
        /// <summary>
        /// Static initializers run in textual order when the type is first used, so this field must
        /// stay above BasicAuthorization, which reads it. A missing cmsAuth value would make
        /// GetBytes throw during that initialization.
        /// </summary>
        public static string BasicAuthorizationUsernameAndPassword = App.UrlFactory.GetEnvironment().GetValueOrDefault("cmsAuth");
        public static string BasicAuthorization = Base64EncodedAuthorization(BasicAuthorizationUsernameAndPassword);

        private static string Base64EncodedAuthorization(string usernameAndPassword)
        {
            // The UTF-8 bytes are Base64-encoded and prefixed with the scheme. For example, the
            // pair a:b becomes "basic YTpi".
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(usernameAndPassword);
            string encoded = System.Convert.ToBase64String(bytes);
            return "basic " + encoded;
        }
    }

    /// <summary>
    /// Descriptor used to work with the marketing console api.
    /// Not requiring previous operations for sending data over an API.
    /// In the case the operation need previous operations use TelririaMarketinConsoleRegisteredDescriptor.
    /// </summary>
    /// <typeparam name="REQUEST"></typeparam>
    /// <typeparam name="RESPONSE"></typeparam>
    public class TelririaMarketingConsoleDescriptor<REQUEST, RESPONSE> : ServiceDescriptor<REQUEST, RESPONSE>
        where REQUEST : class
        where RESPONSE : class
    {
        /// <summary>
        /// Populate HttpRequestMessage headers based on the decriptor values
        /// </summary>
        /// <param name="message">The HttpRequestMessage to build</param>
        protected override void PopulateHeaders(HttpRequestMessage message)
        {
            if (Headers == null)
            {
                Headers = new List<KeyValuePair<string, string>>();
            }

            var environment = App.UrlFactory.GetEnvironment();
            var apiKey = environment["x-api-key"];

            var countryCode = App.LanguageCodeProvider.LanguageDescriptor.CountryCode;
            // The API key and the country header are both tied to the key being present; without
            // it, neither is sent.
            if (apiKey != null)
            {
                Headers.Add(new KeyValuePair<string, string>("x-api-key", apiKey));
                Headers.Add(new KeyValuePair<string, string>("x-telriria-country", countryCode));
            }

            base.PopulateHeaders(message);
        }
    }

    /// <summary>
    /// Descriptor used to work with the marketing console api.
    /// Requiring the installationId in the headers.
    /// </summary>
    /// <typeparam name="REQUEST"></typeparam>
    /// <typeparam name="RESPONSE"></typeparam>
    public class TelririaMarketingConsoleRegisteredDescriptor<REQUEST, RESPONSE> : TelririaMarketingConsoleDescriptor<REQUEST, RESPONSE>
        where REQUEST : class
        where RESPONSE : class
    {
        public string InstallationId { get; private set; }

        public TelririaMarketingConsoleRegisteredDescriptor(string installationId = null)
        {
            InstallationId = installationId;
        }

        /// <summary>
        /// Populate HttpRequestMessage headers based on the decriptor values
        /// </summary>
        /// <param name="message">The HttpRequestMessage to build</param>
        protected override void PopulateHeaders(HttpRequestMessage message)
        {
            if (Headers == null)
            {
                Headers = new List<KeyValuePair<string, string>>();
            }

            // The id replaces any earlier installation id header on every build.
            if (InstallationId != null)
            {
                Headers.RemoveAll(kvp => kvp.Key == "x-telriria-installation-id");
                Headers.Add(new KeyValuePair<string, string>("x-telriria-installation-id", InstallationId));
            }

            // The base call then adds the API key and country headers before the generic copy onto
            // the request.
            base.PopulateHeaders(message);
        }

        public void UpdateInstallationId(string installationId)
        {
            // Changes the id and rewrites the header list at once, so the new id is present even
            // before the next Build, which replaces it again.
            InstallationId = installationId;
            if (Headers == null)
            {
                Headers = new List<KeyValuePair<string, string>>();
            }
            //remove previous
            Headers.RemoveAll(kvp => kvp.Key == "x-telriria-installation-id");
            //add new
            Headers.Add(new KeyValuePair<string, string>("x-telriria-installation-id", InstallationId));
        }
    }

    public class AWSApiLayerDescriptor<REQUEST, RESPONSE> : ServiceDescriptor<REQUEST, RESPONSE>
        where REQUEST : class
        where RESPONSE : class
    {
        protected override void PopulateHeaders(HttpRequestMessage message)
        {
            if (Headers == null) Headers = new List<KeyValuePair<string, string>>();
            
            var xApiKey = AppConfigurationProvider.Instance.Get(AppConfigurationItemKey.AWSApiKey);
            // The API key header is skipped when the configuration has no AWS key.
            if (xApiKey != null)
            {
                Headers.Add(new KeyValuePair<string, string>("x-api-key", xApiKey));
            }

            base.PopulateHeaders(message);
        }
    }
}
