// Stand-in for Google Analytics' hit builders (Xamarin.GooglePlayServices.Analytics): a screen view
// hit as the parameters it builds.
using System.Collections.Generic;

namespace Android.Gms.Analytics.HitBuilders
{
    public class ScreenViewBuilder : Java.Lang.Object
    {
        public IDictionary<string, string> Build() => new Dictionary<string, string> { ["&t"] = "screenview" };
    }
}
