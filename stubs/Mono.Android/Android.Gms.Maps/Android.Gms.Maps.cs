// Stand-in for Google Maps (Xamarin.GooglePlayServices.Maps): a map fragment whose map is ready on
// the main looper once asked for, and the map keeping its markers, camera, padding and settings;
// it is loaded a moment after it is ready, as its tiles take to fetch and draw (none are drawn).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Views;

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback : Android.Runtime.IJavaObject
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public class SupportMapFragment : Android.Support.V4.App.Fragment
    {
        GoogleMap map;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            => new Android.Widget.FrameLayout(inflater.Context);

        public void GetMapAsync(IOnMapReadyCallback callback)
            => new Handler(Looper.MainLooper).Post(() => callback.OnMapReady(map ?? (map = new GoogleMap())));
    }

    public sealed class UiSettings : Java.Lang.Object
    {
        internal UiSettings() { }

        public bool MyLocationButtonEnabled { get; set; } = true;
        public bool AllGesturesEnabled { get; private set; } = true;

        public void SetAllGesturesEnabled(bool enabled) => AllGesturesEnabled = enabled;
    }

    public sealed class CameraUpdate : Java.Lang.Object
    {
        internal CameraUpdate(LatLng target, float? zoom)
        {
            Target = target;
            Zoom = zoom;
        }

        internal LatLng Target { get; }
        internal float? Zoom { get; }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) => new CameraUpdate(latLng, zoom);

        public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int padding) => new CameraUpdate(bounds.Center, null);
    }

    public sealed class GoogleMap : Java.Lang.Object
    {
        readonly List<Marker> markers = new List<Marker>();
        int nextMarker;

        internal GoogleMap() { }

        public UiSettings UiSettings { get; } = new UiSettings();
        public bool MyLocationEnabled { get; set; }
        public LatLng CameraTarget { get; private set; }
        public float CameraZoom { get; private set; }
        public float MaxZoomPreference { get; private set; } = 21;

        public IList<Marker> Markers => markers.Where(m => !m.IsRemoved).ToList();

        public event EventHandler<MapClickEventArgs> MapClick;
        public event EventHandler<MarkerClickEventArgs> MarkerClick;

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker("m" + nextMarker++, options);
            markers.Add(marker);
            return marker;
        }

        public void Clear()
        {
            foreach (var marker in markers)
                marker.Remove();
            markers.Clear();
        }

        public void MoveCamera(CameraUpdate update)
        {
            CameraTarget = update.Target;
            if (update.Zoom is float zoom)
                CameraZoom = Math.Min(zoom, MaxZoomPreference);
        }

        /// <summary>Animated, the camera arrives at once.</summary>
        public void AnimateCamera(CameraUpdate update) => MoveCamera(update);

        public void SetMaxZoomPreference(float maxZoomPreference) => MaxZoomPreference = maxZoomPreference;

        public void SetPadding(int left, int top, int right, int bottom) { }

        /// <summary>The tiles of a ready map take this long to fetch and draw.</summary>
        const long LoadMillis = 250;

        /// <summary>The map is loaded once its tiles are drawn: the callback comes on the main looper then.</summary>
        public void SetOnMapLoadedCallback(IOnMapLoadedCallback callback)
            => new Handler(Looper.MainLooper).PostDelayed(() => callback?.OnMapLoaded(), LoadMillis);

        public interface IOnMapLoadedCallback : Android.Runtime.IJavaObject
        {
            void OnMapLoaded();
        }

        public class MapClickEventArgs : EventArgs
        {
            public MapClickEventArgs(LatLng point) { Point = point; }
            public LatLng Point { get; }
        }

        public class MarkerClickEventArgs : EventArgs
        {
            public MarkerClickEventArgs(bool handled, Marker marker)
            {
                Handled = handled;
                Marker = marker;
            }

            public bool Handled { get; set; }
            public Marker Marker { get; }
        }
    }
}
