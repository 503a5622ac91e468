// Stand-in for Xamarin.Android.Net.AndroidClientHandler: Android's native HTTP stack is the
// host's, so it is .NET's own handler.
using System.Net.Http;

namespace Xamarin.Android.Net
{
    public class AndroidClientHandler : HttpClientHandler
    {
    }
}
