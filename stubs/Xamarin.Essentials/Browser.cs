// Stand-in for Xamarin.Essentials.Browser: there is no browser on the host, so each opened URI is
// recorded for the host to show.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        SystemPreferred = 0,
    }

    public static class Browser
    {
        /// <summary>The URIs opened, oldest first.</summary>
        public static IList<Uri> Opened { get; } = new List<Uri>();

        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode)
        {
            if (uri == null)
                throw new ArgumentNullException(nameof(uri));
            lock (Opened)
                Opened.Add(uri);
            return Task.CompletedTask;
        }
    }
}
