// Stand-in for Picasso (Square.Picasso). Nothing is drawn here: a request shows its placeholder in
// the target view and opens its connection through the downloader, with the request properties
// the downloader sets, without reading an image.
using Android.Content;
using Android.Runtime;
using Android.Widget;
using Java.Net;

namespace Square.Picasso
{
    [Register("com/squareup/picasso/Picasso")]
    public class Picasso : Java.Lang.Object
    {
        readonly UrlConnectionDownloader downloader;

        Picasso(UrlConnectionDownloader downloader) { this.downloader = downloader; }

        public RequestCreator Load(string path) => new RequestCreator(this, path);

        /// <summary>Nothing is pending to cancel: a request's fetch is done when Into returns.</summary>
        public void CancelRequest(ImageView view) { }

        /// <summary>The connection a request opened; null for a request with no address.</summary>
        internal HttpURLConnection Fetch(string path) =>
            string.IsNullOrEmpty(path) ? null : downloader.Load(Android.Net.Uri.Parse(path));

        [Register("com/squareup/picasso/Picasso$Builder")]
        public class Builder : Java.Lang.Object
        {
            readonly Context context;
            UrlConnectionDownloader downloader;

            public Builder(Context context) { this.context = context; }

            public Builder Downloader(UrlConnectionDownloader downloader)
            {
                this.downloader = downloader;
                return this;
            }

            public Picasso Build() => new Picasso(downloader ?? new UrlConnectionDownloader(context));
        }
    }

    [Register("com/squareup/picasso/RequestCreator")]
    public class RequestCreator : Java.Lang.Object
    {
        readonly Picasso picasso;
        readonly string path;
        int placeholderResId;

        internal RequestCreator(Picasso picasso, string path)
        {
            this.picasso = picasso;
            this.path = path;
        }

        public RequestCreator Placeholder(int placeholderResId)
        {
            this.placeholderResId = placeholderResId;
            return this;
        }

        public RequestCreator CenterInside() => this;

        public RequestCreator Fit() => this;

        public void Into(ImageView target)
        {
            if (placeholderResId != 0)
                target.SetImageResource(placeholderResId);
            picasso.Fetch(path);
        }
    }

    [Register("com/squareup/picasso/UrlConnectionDownloader")]
    public class UrlConnectionDownloader : Java.Lang.Object
    {
        public UrlConnectionDownloader(Context context) { }

        protected virtual HttpURLConnection OpenConnection(Android.Net.Uri path) => new HttpURLConnection(path.ToString());

        internal HttpURLConnection Load(Android.Net.Uri uri) => OpenConnection(uri);
    }
}
