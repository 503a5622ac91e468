/*
 * Answers HttpClient requests from local files by matching them against rules read from a JSON
 * config. InitFromConfigFile loads the config through a FileManager with no base path, while
 * response files are later read relative to basePath. SendAsync asks GetResponseBody for the first
 * matching rule; a hit returns 200 with the file's text, and a miss either goes to the real
 * network when Forward is set or returns 404.
 */
using System;
using System.Net;
using System.Net.Http;
using MockManager.FileManagerNamespace;
using MockManager.Settings;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace MockManager
{
    public class LocalHttpMessageHandler : HttpClientHandler
    {
        MockSettings Config;
        IFileManager FileManager;


        public static LocalHttpMessageHandler InitFromConfigFile(string configFileName, string basePath)
        {
            IFileManager FileManager = new FileManager();
            var configFile = FileManager.LoadFile(configFileName);
            return new LocalHttpMessageHandler(configFile, basePath);
        }

        private LocalHttpMessageHandler(string configFile, string basePath)
        {
            Config = JsonConvert.DeserializeObject<MockSettings>(configFile);
            FileManager = new FileManager(basePath);
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, System.Threading.CancellationToken cancellationToken)
        {
            return Task.Run(async () =>
            {
                string responseBody = await GetResponseBody(request);
                // Null means no rule matched. A matching rule whose file fails to load throws
                // an IOException from FileManager.LoadFile.
                if (responseBody == null)
                {
                    if (Config.Forward)
                    {
                        return await base.SendAsync(request, cancellationToken);
                    }
                    else
                    {
                        return new HttpResponseMessage(HttpStatusCode.NotFound);
                    }
                }

                var response = new HttpResponseMessage(HttpStatusCode.OK);
                // Matched rules get 200 with no extra headers, since a rule carries no status or
                // headers.
                response.Content = new StringContent(responseBody);
                return response;
            });

        }

        /// <summary>
        /// Rules are tried in config order and the first match wins, so a broad rule placed earlier
        /// hides later, narrower ones. Returns null when none match.
        /// </summary>
        protected async Task<string> GetResponseBody(HttpRequestMessage request)
        {
            foreach (var requestDescriptor in Config.Requests)
            {
                bool descriptorMatches = await requestDescriptor.Matches(request);
                if (!descriptorMatches)
                {
                    continue;
                }

                string responseFilePath = requestDescriptor.ResponseFile;
                return FileManager.LoadFile(responseFilePath);
            }

            return null;
        }

    }

}
