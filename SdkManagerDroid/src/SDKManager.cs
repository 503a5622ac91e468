/*
 * Android singleton SDK manager plus a helper that runs code on the main looper. PlatformInit
 * creates and registers the bond-state receiver, so it must run before RemoveHaFromSettings uses
 * that receiver. RemoveHaFromSettings hooks the receiver's unpaired event to a countdown, asks
 * each bonded device to drop its bond, waits up to a second, then rechecks bond states through
 * AreHARemoved. A static lock makes removals take turns over the shared cde field. UiThreadRunner
 * runs work inline when already on the main looper; otherwise it posts the work to a main-looper
 * Handler and blocks a pool thread until it finishes.
 */
using Robotics.Mobile.Core.Bluetooth.LE;
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Bluetooth;
using Android.OS;
using System.Linq;
using System.Collections.Generic;
using Java.Lang;
using SdkManager.Android.Receiver;
using SdkManager.Android;
using Android.Content;

namespace SdkManager
{
    public class SDKManager : BaseSDKManager
    {
        private BluetoothBroadcastReceiver bluetoothBroadcastReceiver;

        /// <summary>
        /// Lazy builds the one instance on the first read of Instance.
        /// </summary>
        private static readonly Lazy<SDKManager> lazy = new Lazy<SDKManager>(() => new SDKManager());
        public static SDKManager Instance => lazy.Value;
        protected override IAdapter BleAdapter => Adapter.Current;
        private ManufacturerScanner _ManufacturerScanner;

        public override ManufacturerScanner ManufacturerScanner
        {
            get
            {
                // Built with the current BLE adapter on first read, then reused.
                if (_ManufacturerScanner == null)
                {
                    _ManufacturerScanner = new AndroidManufacturerScanner(BleAdapter);
                }
                return _ManufacturerScanner;
            }
        }
        /// <summary>
        /// The task yields true when no given address is still bonded afterwards; exceptions while
        /// unbonding are logged and the final check still runs.
        /// </summary>
        protected internal override Task<bool> RemoveHaFromSettings(List<string> BTaddress)
        {
            Java.Lang.Object objBondedDevice;
            Java.Lang.Reflect.Method methodUnBond;
            List<BluetoothDevice> bondedDevices;

            Console.WriteLine("RemoveHaFromSettings" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
            return Task.Run(() =>
            {
                lock (Lock)
                {
                    try
                    {
                        BluetoothAdapter adapter = BluetoothAdapter.DefaultAdapter;
                        // Addresses not currently bonded are dropped, so the countdown equals the
                        // number of unbonds to wait for; for example, three addresses with two
                        // bonded give a count of 2.
                        bondedDevices = BTaddress.Select(address => adapter.GetRemoteDevice(address)).Where(d => d != null && d.BondState == Bond.Bonded).ToList();
                        cde = new CountdownEvent(bondedDevices.Count);
                        if (bondedDevices != null && bondedDevices.Count > 0)
                        {
                            // Subscribed before any removeBond call so that a quick unbond
                            // broadcast is not missed.
                            bluetoothBroadcastReceiver.deviceUnpaired += DeviceUnpaired;
                            foreach (BluetoothDevice d in bondedDevices)
                            {
                                objBondedDevice = d;
                                // removeBond is looked up through Java reflection as a method
                                // taking no arguments, then invoked on the device.
                                methodUnBond = objBondedDevice.Class.GetMethod("removeBond", null);
                                methodUnBond.Invoke(objBondedDevice, null);

                            }
                            // Returns when every device has reported unpaired or after 1000 ms;
                            // the outcome is decided by AreHARemoved, not by this wait.
                            cde.Wait(1000);
                        }
                        cde?.Dispose();
                        // Cleared so that a later broadcast reaching DeviceUnpaired finds no
                        // countdown to signal.
                        cde = null;
                        bluetoothBroadcastReceiver.deviceUnpaired -= DeviceUnpaired;
                    }
                    catch (System.Exception ex)
                    {
                        Console.WriteLine(ex);
                    }
                    return AreHARemoved(BTaddress);
                }
            });
        }

        static object Lock = new object();
        private CountdownEvent cde;

        /// <summary>
        /// Returns false at the first address that is still bonded or whose lookup throws; an empty
        /// list gives true.
        /// </summary>
        private static bool AreHARemoved(List<string> BTaddress)
        {
            var removeState = true;
            foreach (var address in BTaddress)
            {
                try
                {
                    BluetoothAdapter adapter = BluetoothAdapter.DefaultAdapter;
                    BluetoothDevice d = adapter.GetRemoteDevice(address);
                    Console.WriteLine("Bounded Device in sdk manager " + d.BondState.ToString());
                    if (d.BondState == Bond.Bonded)
                    {
                        removeState = false;
                        break;
                    }
                }
                catch (System.Exception ex)
                {
                    Console.WriteLine(ex);
                    removeState = false;
                    break;
                }
            }
            return removeState;
        }
        private void DeviceUnpaired(string obj)
        {
            Console.WriteLine("forget device " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
            // Each unpair broadcast takes one count off the pending removals.
            cde?.Signal();
        }
        protected override Task PlatformInit()
        {
            bluetoothBroadcastReceiver = new BluetoothBroadcastReceiver();
            // Registered on the application context with the same bond-state filter the receiver
            // checks for.
            Application.Context.RegisterReceiver(bluetoothBroadcastReceiver, new IntentFilter(BluetoothDevice.ActionBondStateChanged));
            return Task.CompletedTask;
        }
    }

    public static class UiThreadRunner
    {
        /// <summary>
        /// True when the calling thread's looper is the main looper.
        /// </summary>
        public static bool OnUiThread => Looper.MyLooper() == Looper.MainLooper;

        /// <summary>
        /// The returned task completes only after the action has run on the main thread.
        /// </summary>
        public static Task Run(Action action)
        {
            if (OnUiThread)
            {
                action();
                return Task.CompletedTask;
            }
            return Task.Run(() =>
            {
                var mre = new ManualResetEvent(false);
                using (var h = new Handler(Looper.MainLooper))
                {
                    h.Post(() => { action(); mre.Set(); });
                }
                mre.WaitOne();
            });
        }

        /// <summary>
        /// On the main thread the function's own task is returned; otherwise the posted lambda sets
        /// the event only after the awaited task finishes.
        /// </summary>
        public static Task Run(Func<Task> function)
        {
            if (OnUiThread)
            {
                return function();
            }
            return Task.Run(() =>
            {
                var mre = new ManualResetEvent(false);
                using (var h = new Handler(Looper.MainLooper))
                {
                    h.Post(async () => { await function(); mre.Set(); });
                }
                mre.WaitOne();
            });
        }

        public static Task<TResult> Run<TResult>(Func<TResult> function)
        {
            if (OnUiThread)
            {
                TResult result = function();
                return Task.FromResult(result);
            }
            return Task.Run(() =>
            {
                TResult result = default(TResult);
                var mre = new ManualResetEvent(false);
                using (var h = new Handler(Looper.MainLooper))
                {
                    // The result is written on the main thread before the event is set, so the
                    // pool thread reads it only after WaitOne returns.
                    h.Post(() => { result = function(); mre.Set(); });
                }
                mre.WaitOne();
                return result;
            });
        }
    }
}
