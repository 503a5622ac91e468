using System.Net.Http;

namespace Telriria.Connect
{
    /// <summary>
    /// The app's HTTP client: the platform handler, or the one given (the mock handler).
    /// </summary>
    public class AHttpClient : HttpClient
    {
        public AHttpClient()
        {
        }

        public AHttpClient(HttpMessageHandler handler) : base(handler)
        {
        }
    }
}
