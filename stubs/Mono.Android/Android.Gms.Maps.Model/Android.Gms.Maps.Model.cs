// Stand-in for the Google Maps model (Xamarin.GooglePlayServices.Maps): positions, bounds, markers
// and their icons, as values the map keeps. No tiles are drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude)
        {
            Latitude = Math.Max(-90, Math.Min(90, latitude));
            // The longitude is stored as given, whereas Android wraps it into the range from -180
            // up to 180.
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }

        public override string ToString() => "lat/lng: (" + Latitude + "," + Longitude + ")";
    }

    public class LatLngBounds : Java.Lang.Object
    {
        internal LatLngBounds(LatLng southwest, LatLng northeast)
        {
            Southwest = southwest;
            Northeast = northeast;
        }

        public LatLng Southwest { get; }
        public LatLng Northeast { get; }

        public LatLng Center => new LatLng((Southwest.Latitude + Northeast.Latitude) / 2, (Southwest.Longitude + Northeast.Longitude) / 2);

        public sealed class Builder : Java.Lang.Object
        {
            readonly List<LatLng> points = new List<LatLng>();

            public Builder Include(LatLng point)
            {
                points.Add(point);
                return this;
            }

            /// <summary>At least one point must have been included, as on Android.</summary>
            public LatLngBounds Build()
            {
                if (points.Count == 0)
                    throw new Java.Lang.IllegalStateException("no included points");
                // Plain minimum and maximum, so bounds never cross the antimeridian, unlike
                // Android's builder.
                return new LatLngBounds(new LatLng(points.Min(p => p.Latitude), points.Min(p => p.Longitude)),
                    new LatLng(points.Max(p => p.Latitude), points.Max(p => p.Longitude)));
            }
        }
    }

    /// <summary>An icon from a drawable resource.</summary>
    public sealed class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(int resourceId) { ResourceId = resourceId; }
        internal int ResourceId { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromResource(int resourceId) => new BitmapDescriptor(resourceId);
    }

    public class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }
        public string Title { get; private set; }
        public BitmapDescriptor Icon { get; private set; }

        public MarkerOptions SetPosition(LatLng latlng) { Position = latlng; return this; }
        public MarkerOptions SetTitle(string title) { Title = title; return this; }
        public MarkerOptions SetIcon(BitmapDescriptor iconDescriptor) { Icon = iconDescriptor; return this; }
    }

    public sealed class Marker : Java.Lang.Object
    {
        internal Marker(string id, MarkerOptions options)
        {
            Id = id;
            Position = options.Position ?? throw new Java.Lang.IllegalArgumentException("latlng cannot be null - a position is required.");
            Title = options.Title;
            Icon = options.Icon;
        }

        public string Id { get; }
        public LatLng Position { get; private set; }
        public string Title { get; set; }
        public BitmapDescriptor Icon { get; private set; }
        public bool IsRemoved { get; private set; }

        public void SetPosition(LatLng latlng) => Position = latlng;
        public void SetIcon(BitmapDescriptor iconDescriptor) => Icon = iconDescriptor;
        public void Remove() => IsRemoved = true;
    }
}
