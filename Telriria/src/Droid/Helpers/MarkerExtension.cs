/*
 * Chooses map marker icons by store type. Type "P" gets one drawable resource, and any other
 * value, including null, gets another; the selected state has its own pair. The same choice is
 * applied to a live Marker and to MarkerOptions built before a marker is added. The comparison is
 * exact and case-sensitive.
 */
using Telriria.Models;
using Android.Gms.Maps.Model;

namespace Telriria.Droid.Helpers
{
    public static class MarkerExtension
    {
        public static void SetMarkerIcon(this Marker marker, Store store)
        {
            // The icon is reset first; a null store then throws NullReferenceException, after the
            // reset.
            marker.SetIcon(null);
            if (store.Type == "P")
            {
                marker.SetIcon(BitmapDescriptorFactory.FromResource(2131166680));
            }
            else
            {
                marker.SetIcon(BitmapDescriptorFactory.FromResource(2131166681));
            }
        }

        /// <summary>
        /// Same choice as SetMarkerIcon, but from the selected-state resources.
        /// </summary>
        public static void SetSelectedMarkerIcon(this Marker marker, Store store)
        {
            marker.SetIcon(null);
            if (store.Type == "P")
            {
                marker.SetIcon(BitmapDescriptorFactory.FromResource(2131166678));
            }
            else
            {
                marker.SetIcon(BitmapDescriptorFactory.FromResource(2131166679));
            }
        }

        public static void SetMarkerIcon(this MarkerOptions marker, Store store)
        {
            marker.SetIcon(null);
            if (store.Type == "P")
            {
                marker.SetIcon(BitmapDescriptorFactory.FromResource(2131166680));
            }
            else
            {
                marker.SetIcon(BitmapDescriptorFactory.FromResource(2131166681));
            }
        }

        public static void SetSelectedMarkerIcon(this MarkerOptions marker, Store store)
        {
            marker.SetIcon(null);
            if (store.Type == "P")
            {
                marker.SetIcon(BitmapDescriptorFactory.FromResource(2131166678));
            }
            else
            {
                marker.SetIcon(BitmapDescriptorFactory.FromResource(2131166679));
            }
        }
    }
}
