/*
 * Reports whether any network is connected, using Android's connectivity service, and fetches a
 * URL's body as a string, turning any failure into null.
 */
using System;
using Android.Net;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.Utilities;

namespace Foundation.Droid.ApplicationLayer.Utilities
{
    public class NetworkAdapter : INetworkAdapter
    {
        public bool IsInternetConnected()
        {
            var connectivityManager = (ConnectivityManager)AppData.ApplicationContext.GetSystemService("connectivity");

            // A missing service or a null list counts as offline; otherwise one network in the
            // Connected state is enough to return true.
            NetworkInfo[] networkInfos = connectivityManager?.GetAllNetworkInfo();
            if (networkInfos == null)
                return false;
            foreach (var author in networkInfos)
            {
                if (author.GetState() == NetworkInfo.State.Connected)
                {
                    return true;
                }
            }
            return false;
        }

        public string DownloadString(System.Uri uri)
        {
            try
            {
                var webClient = new System.Net.WebClient();
                return webClient.DownloadString(uri);
            }
            catch (Exception)
            {
                // Every exception, network errors included, ends here, so null means the download
                // failed.
                return null;
            }

        }
    }
}
