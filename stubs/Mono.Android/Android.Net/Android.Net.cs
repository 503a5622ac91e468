// Stand-in for Android.Net (Mono.Android): the connectivity service, reporting the host's network.
namespace Android.Net
{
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
