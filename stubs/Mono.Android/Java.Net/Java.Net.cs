// Stand-in for Java.Net (Mono.Android): an HTTP connection as an image downloader opens it, keeping
// the request properties set on it.
using System.Collections.Generic;

namespace Java.Net
{
    public class HttpURLConnection : Java.Lang.Object
    {
        public HttpURLConnection(string url) { Url = url; }

        public string Url { get; }

        public IDictionary<string, string> RequestProperties { get; } = new Dictionary<string, string>();

        public void SetRequestProperty(string field, string newValue) => RequestProperties[field] = newValue;
    }
}
