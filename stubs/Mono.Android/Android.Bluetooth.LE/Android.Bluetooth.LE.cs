// Stand-in for Android.Bluetooth.LE (Mono.Android): LE scanning that reports the simulated
// peripherals in range to a ScanCallback on the main looper, as Android's scanner posts them, at
// once and then every second, until the scan stops or the radio goes off.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Runtime;

namespace Android.Bluetooth.LE
{
    public enum ScanCallbackType
    {
        AllMatches = 1,
        FirstMatch = 2,
        MatchLost = 4,
    }

    public enum ScanFailure
    {
        AlreadyStarted = 1,
        ApplicationRegistrationFailed = 2,
        InternalError = 3,
        FeatureUnsupported = 4,
    }

    public abstract class ScanCallback : Java.Lang.Object
    {
        protected ScanCallback() { }
        protected ScanCallback(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public virtual void OnBatchScanResults(IList<ScanResult> results) { }
        public virtual void OnScanFailed([GeneratedEnum] ScanFailure errorCode) { }
        public virtual void OnScanResult([GeneratedEnum] ScanCallbackType callbackType, ScanResult result) { }
    }

    public sealed class ScanRecord : Java.Lang.Object
    {
        readonly byte[] bytes;
        internal ScanRecord(byte[] bytes) { this.bytes = bytes; }
        public byte[] GetBytes() => bytes;
    }

    public sealed class ScanResult : Java.Lang.Object
    {
        internal ScanResult(BluetoothDevice device, int rssi, ScanRecord record)
        {
            Device = device;
            Rssi = rssi;
            ScanRecord = record;
        }

        public BluetoothDevice Device { get; }
        public int Rssi { get; }
        public ScanRecord ScanRecord { get; }
    }

    public sealed class BluetoothLeScanner : Java.Lang.Object
    {
        const int ReportMillis = 1000;
        static readonly Dictionary<ScanCallback, Timer> scans = new Dictionary<ScanCallback, Timer>();

        internal BluetoothLeScanner() { }

        /// <summary>
        /// This stub puts no limit on starts, while Android silently gives no results to an app
        /// that starts scans more than five times within 30 seconds.
        /// </summary>
        public void StartScan(ScanCallback callback)
        {
            lock (scans)
            {
                var main = new Android.OS.Handler(Android.OS.Looper.MainLooper);
                if (scans.ContainsKey(callback))
                {
                    main.Post(() => callback.OnScanFailed(ScanFailure.AlreadyStarted));
                    return;
                }
                scans[callback] = new Timer(_ => main.Post(() =>
                {
                    foreach (var p in Android.Host.SimulatedBluetooth.Peripherals.Where(p => p.InRange))
                    {
                        lock (scans)
                            if (!scans.ContainsKey(callback))
                                return;
                        callback.OnScanResult(ScanCallbackType.AllMatches, new ScanResult(new BluetoothDevice(p.Address), p.Rssi, new ScanRecord(p.ScanRecord)));
                    }
                }), null, 0, ReportMillis);
            }
        }

        public void StopScan(ScanCallback callback)
        {
            lock (scans)
            {
                if (scans.Remove(callback, out var timer))
                    timer.Dispose();
            }
        }

        internal static void StopAll()
        {
            lock (scans)
            {
                foreach (var timer in scans.Values)
                    timer.Dispose();
                scans.Clear();
            }
        }
    }
}
