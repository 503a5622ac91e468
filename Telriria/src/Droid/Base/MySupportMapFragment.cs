/*
 * Wraps a map fragment so callers can await the GoogleMap and defer camera moves or other actions
 * until the map has finished loading. GetMapAsyncAwaitable requests the map on the UI thread from
 * a worker task, then blocks that worker on a shared reset event until OnMapReady stores the map
 * and signals it. OnMapLoaded sets the loaded flag and runs each queued action once.
 */
using System;
using Android.App;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using System.Threading;
using System.Threading.Tasks;

namespace Telriria.Droid.Base
{
    public class MySupportMapFragment : SupportMapFragment, IOnMapReadyCallback, GoogleMap.IOnMapLoadedCallback
    {
        GoogleMap Map;
        ManualResetEvent Mre;
        bool IsMapLoaded;

        event Action MapLoaded;

        public async Task<GoogleMap> GetMapAsyncAwaitable()
        {
            // After the first successful wait the stored map is returned without starting a task.
            if (Map != null)
            {
                return Map;
            }

            GoogleMap m = await Task.Run(() =>
            {
                // The event is created only when none exists yet, so concurrent callers share and
                // wait on the same one.
                Interlocked.CompareExchange(ref Mre, new ManualResetEvent(false), null);
                Console.WriteLine("Getting map: Task Start");

                Activity.RunOnUiThread(() => { GetMapAsync(this); });

                Console.WriteLine("Getting map: Task Wait");
                Mre.WaitOne();
                return Map;
            });

            return m;
        }

        public void OnMapReady(GoogleMap googleMap)
        {
            Map = googleMap;
            Map.SetOnMapLoadedCallback(this);
            Console.WriteLine("Getting Map: Task Restored");
            Mre.Set();
        }

        public void OnMapLoaded()
        {
            IsMapLoaded = true;

            // Each handler is invoked and then unsubscribed, so a queued action runs only once.
            if (MapLoaded != null)
            {
                Delegate[] delegates = MapLoaded.GetInvocationList();
                foreach (Delegate d in delegates)
                {
                    Action ac = d as Action;
                    ac?.Invoke();

                    MapLoaded -= ac;
                }
            }
        }

        public void MoveCameraOnLoaded(CameraUpdate camera)
        {
            if (IsMapLoaded)
            {
                Map.MoveCamera(camera);
            }
            else
            {
                // A move queued before loading is applied as an animated camera move rather than
                // an instant one.
                MapLoaded += () => { Map.AnimateCamera(camera); };
            }
        }

        public void ExecuteWhenLoaded(Action action)
        {
            if (IsMapLoaded)
            {
                action();
            }
            else
            {
                MapLoaded += action;
            }
        }
    }
}
