// Stand-in for Android.Net (Mono.Android): the connectivity service, reporting the host's network,
// and Uri, an address kept as its text.
namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string text;

        Uri(string text) { this.text = text; }

        public static Uri Parse(string uriString) => new Uri(uriString ?? throw new Java.Lang.NullPointerException("uriString"));

        public static Uri FromFile(Java.IO.File file) => new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri);

        public override string ToString() => text;
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public enum State
        {
            Connecting,
            Connected,
            Suspended,
            Disconnecting,
            Disconnected,
            Unknown,
        }

        readonly State state;

        internal NetworkInfo(State state) { this.state = state; }

        public State GetState() => state;
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        /// <summary>The host has one network, connected or not.</summary>
        public NetworkInfo[] GetAllNetworkInfo()
            => new[] { new NetworkInfo(Android.Host.HostEnvironment.NetworkConnected ? NetworkInfo.State.Connected : NetworkInfo.State.Disconnected) };
    }
}
