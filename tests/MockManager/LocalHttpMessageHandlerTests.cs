/*
 * Sends requests through a LocalHttpMessageHandler loaded from a mock configuration file and
 * folder, and checks which requests are answered from a response file and which get 404.
 */
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using MockManager;
using Xunit;

namespace Tests.MockManager
{
    public class LocalHttpMessageHandlerTests
    {
        /// <summary>
        /// Static, so both tests share one handler and its loaded rules.
        /// </summary>
        private static readonly HttpClient Client =
            new HttpClient(LocalHttpMessageHandler.InitFromConfigFile("mock/config.mock.json", "mock"));

        private static Task<HttpResponseMessage> Post(string body) =>
            Client.PostAsync("http://127.0.0.1/api/v1/login", new StringContent(body));

        [Fact]
        public async Task ServesTheResponseFileOfTheFirstMatchingRule()
        {
            // The extra query parameter x=1 does not stop the lang=de request from matching.
            Assert.Equal("{\"hello\":\"Hallo\"}", await Client.GetStringAsync("http://127.0.0.1/api/labels?lang=de&x=1"));
            Assert.Equal("{\"token\":\"t1\"}", await (await Post("{\"user\":\"a\",\"pin\":12}")).Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task UnmatchedRequestsGetNotFound()
        {
            Assert.Equal(HttpStatusCode.NotFound, (await Client.GetAsync("http://127.0.0.1/api/labels?lang=fr")).StatusCode);
            // A longer path, a pin given as a string and a body without user all go unmatched.
            Assert.Equal(HttpStatusCode.NotFound, (await Client.GetAsync("http://127.0.0.1/api/labels/all?lang=de")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await Post("{\"user\":\"a\",\"pin\":\"x\"}")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await Post("{\"name\":\"a\",\"pin\":1}")).StatusCode);
        }
    }
}
