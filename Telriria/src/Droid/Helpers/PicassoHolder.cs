/*
 * Provides one process-wide Picasso instance, built on the first read of Picasso. Lazy's default
 * thread-safe mode means concurrent first reads still build it only once. Its downloader adds a
 * Basic Authorization header to each HTTP connection it opens.
 */
using System;
using Android.App;
using Telriria.Connect.Base;
using Java.Net;
using Square.Picasso;

namespace Telriria.Droid.Helpers
{
    public static class PicassoHolder
    {
        public static Picasso Picasso
        {
            get { return lazy.Value; }
        }

        static readonly Lazy<Picasso> lazy =
            new Lazy<Picasso>(() =>
                {
                    return new Picasso.Builder(Application.Context)
                        .Downloader(new MyUrlConnectionDownloader())
                        .Build();
                });
    }

    public class MyUrlConnectionDownloader : UrlConnectionDownloader
    {
        public MyUrlConnectionDownloader() : base(Android.App.Application.Context)
        {

        }

        protected override HttpURLConnection OpenConnection(Android.Net.Uri p0)
        {
            HttpURLConnection con = base.OpenConnection(p0);
            // Every request gets the same shared header constant.
            con.SetRequestProperty("Authorization", TelririaBasicAuthenticationConstant.BasicAuthorization);
            return con;
        }
    }
}
