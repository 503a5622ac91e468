// Stand-in for Xamarin.Android.Net.AndroidClientHandler: Android's native HTTP stack is the
// host's, so it is .NET's own handler.
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Android.Net
{
    public class AndroidClientHandler : HttpClientHandler
    {
        /// <summary>Android's stack connects on a thread of its own: the caller's await does not end in place,
        /// even where the connection is refused at once, and no thread of the caller is needed.</summary>
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            => Task.Run(() => base.SendAsync(request, cancellationToken), cancellationToken);
    }
}
