/*
 * Connects the Android Bluetooth LE stack to the shared IBLEManager interface. BLEDroidManager
 * registers a broadcast receiver for adapter and bond changes and runs unfiltered LE scans through
 * BLEDroidScanCallback, filtering results itself. It turns each BluetoothDevice into one cached
 * BLEDroidDevice per Guid. It is also the single BluetoothGattCallback for every connection it
 * opens. GATT operations are wrapped as BLEDroidAction items in a per-device ListQueue and, with
 * useSingleQueue set, in one shared queue, so one action runs at a time. Most completion callbacks
 * post to the main looper and call PopAction, which completes the head action and starts the next
 * one.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Bluetooth;
using Android.OS;
using Android.App;
using System.Diagnostics;
using Android.Bluetooth.LE;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;


using Android.Content;
using Android.Runtime;

using System.Runtime;
using Java.Lang.Reflect;

namespace BLE.Droid
{
    /// <summary>
    /// List subclass whose insert and reorder methods are hidden with new and throw, so code that
    /// holds a ListQueue can only append through Enqueue. Hiding is not overriding, so calls made
    /// through a List&lt;T&gt; reference still reach the base methods, and Remove, RemoveAt and
    /// RemoveAll stay usable.
    /// </summary>
    internal class ListQueue<T> : List<T>
    {
        public new void Add(T item)
        {
            throw new NotSupportedException();
        }

        public new void AddRange(IEnumerable<T> collection)
        {
            throw new NotSupportedException();
        }

        public new void Insert(int index, T item)
        {
            throw new NotSupportedException();
        }

        public new void InsertRange(int index, IEnumerable<T> collection)
        {
            throw new NotSupportedException();
        }

        public new void Reverse()
        {
            throw new NotSupportedException();
        }

        public new void Reverse(int index, int count)
        {
            throw new NotSupportedException();
        }

        public new void Sort()
        {
            throw new NotSupportedException();
        }

        public new void Sort(Comparison<T> comparison)
        {
            throw new NotSupportedException();

        }
        public new void Sort(IComparer<T> comparer)
        {
            throw new NotSupportedException();
        }

        public new void Sort(int index, int count, IComparer<T> comparer)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Goes through base.Add because the hiding Add above throws.
        /// </summary>
        public void Enqueue(T item)
        {
            base.Add(item);
        }

        /// <summary>
        /// Returns default(T) on an empty list instead of throwing, and PopAction relies on that
        /// null.
        /// </summary>
        public T Dequeue()
        {
            if (Count > 0)
            {
                T result = this[0];
                RemoveAt(0);
                return result;
            }
            else
                return default(T);
        }

        /// <summary>
        /// Throws when the list is empty; every call in this class follows either an enqueue or a
        /// Count check.
        /// </summary>
        public T Peek()
        {
            return this[0];
        }
    }



    /// <summary>
    /// Receiver registered by BLEDroidManager; it forwards every intent it gets to the manager's
    /// OnReceive.
    /// </summary>
    class BluetoothStateListener : BroadcastReceiver
    {
        BLEDroidManager destination;

        /// <summary>
        /// The IntPtr and JniHandleOwnership constructor is the form the Xamarin runtime uses when
        /// it wraps an existing Java object.
        /// </summary>
        public BluetoothStateListener(BLEDroidManager destination, IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            this.destination = destination;
        }

        public BluetoothStateListener(BLEDroidManager destination)
        {
            this.destination = destination;
        }
        public override void OnReceive(Context context, Intent intent)
        {
            destination.OnReceive(context, intent);
        }
    }

    /// <summary>
    /// Passes scan results to BLEDroidManager.OnLeScan as device, RSSI and raw advertisement bytes;
    /// scan failures are ignored.
    /// </summary>
    class BLEDroidScanCallback : ScanCallback
    {
        BLEDroidManager callback;

        public BLEDroidScanCallback(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public BLEDroidScanCallback(BLEDroidManager callback)
        {
            this.callback = callback;
        }


        public override void OnBatchScanResults(IList<ScanResult> results)
        {

            // Batched results are delivered one at a time, in list order, as if each had arrived
            // alone.
            foreach (ScanResult scanResult in results)
            {
                callback.OnLeScan(scanResult.Device, scanResult.Rssi, scanResult.ScanRecord.GetBytes());
            }
        }

        public override void OnScanFailed([GeneratedEnum] ScanFailure errorCode)
        {
        }

        public override void OnScanResult([GeneratedEnum] ScanCallbackType callbackType, ScanResult result)
        {
            callback.OnLeScan(result.Device, result.Rssi, result.ScanRecord.GetBytes());
        }
    }
    /// <summary>
    /// One instance serves as the GATT callback for every connection opened by Connect, so each
    /// callback finds its device through gatt.Device and Wrap.
    /// </summary>
    class BLEDroidManager : BluetoothGattCallback, IBLEManager
    {
        internal Context context;
        internal BluetoothManager bluetoothManager;
        internal BluetoothAdapter bluetoothAdapter;
        FoundScannedDevice foundScanCallback;
        BLEDroidScanCallback scanBack;



        /// <summary>
        /// One wrapper per Guid from DeviceToUUID, so scans, callbacks and CreateDevice all share
        /// the same BLEDroidDevice object; access goes through the lock in Wrap.
        /// </summary>
        Dictionary<Guid, BLEDroidDevice> deviceCache = new Dictionary<Guid, BLEDroidDevice>();
        /// <summary>
        /// One advertisement package per device, reused across scan results, so each new record is
        /// parsed into the same object.
        /// </summary>
        Dictionary<Guid, BLEAdvertisementPackage> advertisementScanCache = new Dictionary<Guid, BLEAdvertisementPackage>();

        /// <summary>
        /// The scan callback is created before the adapter lookup. Without a Bluetooth service or
        /// adapter, bluetoothAdapter stays null, no receiver is registered, and State reports Off.
        /// </summary>
        internal BLEDroidManager(Context context)
        {
            this.context = context;
            CreateScanCallback();
            InitBluetoothAdapter();
        }
        private void CreateScanCallback()
        {
            scanBack = new BLEDroidScanCallback(this);
        }

        public HI.PlatformOS Platform { get { return HI.PlatformOS.Android; } }

        private void InitBluetoothAdapter()
        {
            bluetoothManager = (BluetoothManager)context.GetSystemService(global::Android.Content.Context.BluetoothService);
            if (bluetoothManager != null)
            {
                bluetoothAdapter = bluetoothManager.Adapter;
                if (bluetoothAdapter != null)
                {
                    RegisterBroadcastReceivers();
                }
            }
        }

        /// <summary>
        /// Listens for adapter state, adapter connection state and bond state changes; the receiver
        /// instance is not kept anywhere.
        /// </summary>
        private void RegisterBroadcastReceivers()
        {
            var intentFilter = new IntentFilter();
            intentFilter.AddAction(BluetoothAdapter.ActionStateChanged);
            intentFilter.AddAction(BluetoothAdapter.ActionConnectionStateChanged);
            intentFilter.AddAction(BluetoothDevice.ActionBondStateChanged);
            context.RegisterReceiver(new BluetoothStateListener(this), intentFilter);
        }


        /// <summary>
        /// Runs on the receiver's call. Adapter changes may tear down connections, connection-state
        /// intents are ignored, and bond changes are passed to the device wrapper.
        /// </summary>
        internal async void OnReceive(Context context, Intent intent)
        {
            Tracer.Trace("Intent from Bluetooth " + intent.Action);

            if (BluetoothAdapter.ActionStateChanged.Equals(intent.Action))
            {
                // State is On only for an adapter that is fully on, so turning-on and turning-off
                // broadcasts also clear the scan callback and disconnect every cached device.
                if (this.State != BLEState.On)
                {
                    foundScanCallback = null;
                    // Iterates over a copy so that changes to deviceCache during the awaits cannot
                    // break the enumeration.
                    foreach (BLEDroidDevice device in new List<BLEDroidDevice>(deviceCache.Values))
                        await device.Disconnect();
                }
                // Raised for every adapter state broadcast, after the disconnects have been
                // awaited.
                if (OnStateChanged != null) OnStateChanged(this.State);
            }
            else if (BluetoothAdapter.ActionConnectionStateChanged.Equals(intent.Action))
            {

            }
            else if (BluetoothDevice.ActionBondStateChanged.Equals(intent.Action))
            {
                BLEDroidManager destination = this;
                BluetoothDevice device = (BluetoothDevice)intent.GetParcelableExtra(BluetoothDevice.ExtraDevice);
                Tracer.Trace($"{device.Address} Changed bonding state to {device.BondState}");
                // Bond handling is posted to the main looper; Wrap creates a wrapper if the bonded
                // device was not cached yet.
                using (var h = new Handler(global::Android.OS.Looper.MainLooper))
                    h.Post(() =>
                    {
                        destination.Wrap(device).BondedStateUpdated();
                    });
            }
        }

        /// <summary>
        /// Opens a GATT connection with autoConnect true and this manager as callback, choosing the
        /// overload by API level. For example, SdkInt 19 takes the three-argument call, 22 takes
        /// the reflection path, and 23 or higher uses the public transport overload with
        /// BluetoothTransports.Le.
        /// </summary>
        internal BluetoothGatt Connect(BLEDroidDevice device)
        {
            if ((int)Build.VERSION.SdkInt < 21)   ///lollipop
            {
                return device.device.ConnectGatt(context, true, this);
            }
            else
                if ((int)Build.VERSION.SdkInt < 23)
            {
                Java.Lang.Class deviceClass = device.device.Class;

                // Looks up connectGatt(Context, boolean, BluetoothGattCallback, int) by
                // reflection, since this path calls the transport form through reflection rather
                // than directly.
                var m = deviceClass.GetDeclaredMethod("connectGatt",
                         new Java.Lang.Class[] { Java.Lang.Class.FromType(typeof(Android.Content.Context)),
                                            Java.Lang.Boolean.Type,
                                            Java.Lang.Class.FromType(typeof(BluetoothGattCallback)),
                                            Java.Lang.Integer.Type });
                // GetInt(null) reads the static field, so the transport value comes from the
                // device class itself rather than a constant here.
                int TRANSPORT_LE = device.device.Class.GetDeclaredField("TRANSPORT_LE").GetInt(null);

                return (Android.Bluetooth.BluetoothGatt)m.Invoke(device.device, context, true, this, TRANSPORT_LE);
            }
            else
                return device.device.ConnectGatt(context, true, this, BluetoothTransports.Le);



        }

        /// <summary>
        /// Queued, so discovery starts only when this action reaches the head. When the device is
        /// connected, OnServicesDiscovered later ends the action.
        /// </summary>
        internal void DiscoverServices(BLEDroidDevice device)
        {
            AddToQueue(device, () =>
            {
                if (device.State == BLEDeviceState.Connected)
                {
                    Tracer.Trace("Start discover services");

                    device.gattDevice.DiscoverServices();
                }
                else
                {
                    device.DiscoveryFailed();
                    // No callback ends a discovery that never started, so it leaves the queue here.
                    PopAction(device);
                }
            });

        }









        public event BLEStateChanged OnStateChanged;

        /// <summary>
        /// Returns, without any async work, the GATT devices known to BluetoothManager in all four
        /// profile states. With a non-empty filter, a device with cached UUIDs is kept only if one
        /// of them is in the list. A device with no cached UUIDs is kept only if its name is "GN".
        /// For example, with filter [A], UUIDs [B] is dropped and null UUIDs with name "GN" is
        /// kept.
        /// </summary>
        public Task<List<IBLEDevice>> RetrieveDevices(List<Guid> serviceUUIDs)
        {
            List<IBLEDevice> foundDevices = new List<IBLEDevice>();

            foreach (var knowDevice in bluetoothManager.GetDevicesMatchingConnectionStates(ProfileType.Gatt, new int[] { (int)ProfileState.Disconnected, (int)ProfileState.Connecting, (int)ProfileState.Connected, (int)ProfileState.Disconnecting }))
            {
                if (serviceUUIDs != null && serviceUUIDs.Count > 0)
                {
                    var uuids = knowDevice.GetUuids();
                    bool foundOne = false;
                    if (uuids != null)
                    {
                        foreach (var uuid in uuids)
                        {
                            // ParcelUuid is turned into a string and parsed so it can be compared
                            // against the Guid filter.
                            if (serviceUUIDs.Contains(Guid.Parse(uuid.Uuid.ToString())))
                            {
                                foundDevices.Add(Wrap(knowDevice));
                                foundOne = true;
                                break;
                            }
                        }
                    }
                    else if (!foundOne && knowDevice.Name != null && knowDevice.Name.Equals("GN"))
                    {
                        foundDevices.Add(Wrap(knowDevice));
                    }
                }
                else
                {
                    foundDevices.Add(Wrap(knowDevice));
                }
            }
            return Task.FromResult(foundDevices);
        }


        /// <summary>
        /// Any running scan is stopped first. A null callback leaves scanning stopped. The scanner
        /// is started without filters, so every advertisement reaches OnLeScan, and scanForServices
        /// is applied there.
        /// </summary>
        public void StartScanning(FoundScannedDevice callback, List<Guid> serviceUUIDs)
        {
            if (bluetoothAdapter != null)
            {

                if (foundScanCallback != null)
                    StopScanning();

                foundScanCallback = callback;

                if (foundScanCallback != null && bluetoothAdapter.BluetoothLeScanner != null)
                {
                    scanForServices = serviceUUIDs;
                    bluetoothAdapter.BluetoothLeScanner.StartScan(scanBack);

                }
            }
        }
        /// <summary>
        /// Service filter for the current scan; null or empty means every result is delivered.
        /// </summary>
        List<Guid> scanForServices;

        /// <summary>
        /// foundScanCallback is cleared only when a scanner is available; otherwise IsScanning
        /// keeps reporting true.
        /// </summary>
        public void StopScanning()
        {
            if (bluetoothAdapter.BluetoothLeScanner != null)
            {
                bluetoothAdapter.BluetoothLeScanner.StopScan(scanBack);

                foundScanCallback = null;
            }
        }
        /// <summary>
        /// The device is wrapped and its cached package updated for every result, even one the
        /// filter then rejects. The callback is read last, so results that arrive after
        /// StopScanning only update the cache.
        /// </summary>
        public void OnLeScan(BluetoothDevice device, int rssi, byte[] scanRecord)
        {

            var wrappedDevice = Wrap(device);
            Tracer.Trace($"OnLeScan {wrappedDevice.UUID} {rssi} record={BitConverter.ToString(scanRecord)}");

            var advertisementPackage = GetAdvertismentPackageForDevice(wrappedDevice.UUID);

            advertisementPackage.ParseCompleteAdvertismentPackage(scanRecord);

            if (ShouldScanResultBeDeliveredToCallback(advertisementPackage))
            {
                if (foundScanCallback != null)
                    foundScanCallback(wrappedDevice, advertisementPackage, rssi);
            }

        }

        /// <summary>
        /// True when there is no filter, or when any advertised service is in it. For example,
        /// filter [A, B] with services [C, B] returns true at B, and services [C] returns false.
        /// </summary>
        private bool ShouldScanResultBeDeliveredToCallback(BLEAdvertisementPackage package)
        {
            if (scanForServices == null || scanForServices.Count == 0)
            {
                return true;
            }

            foreach (var service in package.Services)
            {
                if (scanForServices.Contains(service))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Creates the package on first sight of a device and reuses it afterwards; this dictionary
        /// has no lock.
        /// </summary>
        private BLEAdvertisementPackage GetAdvertismentPackageForDevice(Guid deviceUUID)
        {
            BLEAdvertisementPackage package;
            if (!advertisementScanCache.TryGetValue(deviceUUID, out package))
            {
                package = new BLEAdvertisementPackage();
                advertisementScanCache.Add(deviceUUID, package);
            }
            return package;
        }

        public void OnManagerSystemShutdown()
        {

        }

        public void OnManagerSystemReady()
        {

        }

        /// <summary>
        /// Derived from the presence of a callback, not from the scanner itself.
        /// </summary>
        public bool IsScanning { get { return foundScanCallback != null; } }
        /// <summary>
        /// Off covers a missing adapter and every adapter state except On, including the
        /// transitional ones.
        /// </summary>
        public BLEState State
        {
            get
            {


                if (bluetoothAdapter != null && bluetoothAdapter.State == global::Android.Bluetooth.State.On)
                    return BLEState.On;
                return BLEState.Off;
            }
        }

        /// <summary>
        /// The Guid is turned back into a hardware address with GuidToAddress, then wrapped, so it
        /// shares the cache with scanned devices.
        /// </summary>
        public IBLEDevice CreateDevice(Guid uuid)
        {
            BluetoothDevice d = bluetoothAdapter.GetRemoteDevice(BLEDroidDevice.GuidToAddress(uuid));
            return Wrap(d);
        }



        /// <summary>
        /// Locked because GATT callbacks, scans and posted main-thread work all call it. An
        /// existing Guid returns the cached wrapper even when a different BluetoothDevice object is
        /// passed in.
        /// </summary>
        private BLEDroidDevice Wrap(BluetoothDevice device)
        {
            lock (deviceCache)
            {
                Guid guid = BLEDroidDevice.DeviceToUUID(device);
                if (!deviceCache.ContainsKey(guid))
                    deviceCache.Add(guid, new BLEDroidDevice(this, device));
                return deviceCache[guid];
            }
        }

        /// <summary>
        /// Filled from android.os.Build; Codename becomes OSBuild and the radio firmware version
        /// becomes Version.
        /// </summary>
        public Task<BLEHostInformation> GetHostInformation()
        {

            return Task.FromResult(new BLEHostInformation()
            {
                HostName = Build.Model,
                OSVersion = Build.VERSION.Release,
                OSSDKVersion = Build.VERSION.Sdk,
                OSBuild = Build.VERSION.Codename,
                Version = Build.RadioVersion
            });
        }



        /// <summary>
        /// When true, actions of all devices share singleQueue, so only one GATT operation runs
        /// across every device. When false, each device's queue runs its head on its own.
        /// </summary>
        bool useSingleQueue = true;
        /// <summary>
        /// Keyed by wrapper reference, which stays stable per device because Wrap caches wrappers.
        /// </summary>
        Dictionary<BLEDroidDevice, ListQueue<BLEDroidAction>> queues = new Dictionary<BLEDroidDevice, ListQueue<BLEDroidAction>>();
        ListQueue<BLEDroidAction> singleQueue = new ListQueue<BLEDroidAction>();
        /// <summary>
        /// Each action goes into its device queue and, in single mode, into singleQueue too, as the
        /// same object. The head is started when it is the only entry or has not been started yet.
        /// For example, on an empty queue a read starts at once, while a second request waits until
        /// PopAction.
        /// </summary>
        internal void AddToQueue(BLEDroidDevice device, Action action)
        {
            lock (queues)
            {
                BLEDroidAction da = new BLEDroidAction(device, action);
                ListQueue<BLEDroidAction> queue;
                if (!queues.TryGetValue(device, out queue))
                {
                    queue = new ListQueue<BLEDroidAction>();
                    queues.Add(device, queue);
                }

                queue.Enqueue(da);
                if (useSingleQueue)
                {
                    singleQueue.Enqueue(da);

                    if (singleQueue.Count == 1 || singleQueue.Peek().start == false)
                        singleQueue.Peek().Start();
                }
                else
                    if (queue.Count == 1)
                    queue.Peek().Start();
            }



        }

        /// <summary>
        /// Shared by every device and characteristic, and reset to 3 by any successful read, write
        /// or discovery. For example, two failed reads on one device leave only one retry for a
        /// failure on another device.
        /// </summary>
        int retryCount = 3;
        /// <summary>
        /// Must be called only from the completion of the running action: in single mode the head
        /// of singleQueue is dropped without checking which device it belongs to. A device with no
        /// queue gets an empty one, so Dequeue returns null and Completed is skipped.
        /// </summary>
        internal void PopAction(BLEDroidDevice device)
        {
            lock (queues)
            {
                ListQueue<BLEDroidAction> queue;
                if (!queues.TryGetValue(device, out queue))
                {
                    queue = new ListQueue<BLEDroidAction>();
                    queues.Add(device, queue);
                }

                var action = queue.Dequeue();
                if (action != null)
                    action.Completed();

                if (useSingleQueue)
                {
                    singleQueue.Dequeue();
                    if (singleQueue.Count > 0)
                        singleQueue.Peek().Start();
                }
                else
                if (queue.Count > 0)
                    queue.Peek().Start();
            }
        }
        /// <summary>
        /// In single mode, removes every action of the device from singleQueue and starts the new
        /// head if it has not started. The per-device queue in queues is left as it is, and nothing
        /// happens when useSingleQueue is false.
        /// </summary>
        internal void EmptyQueue(BLEDroidDevice device)
        {
            lock (queues)
            {
                if (useSingleQueue)
                {
                    Tracer.Trace("Will empty queue for " + device.UUID);
                    var list = singleQueue.Where((e) => { return e.device == device; });
                    Tracer.Trace("Got " + list + " on from queue");
                    singleQueue.RemoveAll((e) => { return e.device == device; });
                    if (singleQueue.Count > 0)
                    {
                        var da = singleQueue.Peek();
                        Tracer.Trace("Top of queue is " + da.start + " == started");
                        if (da.start == false)
                            da.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Matches the service and then the characteristic by UUID parsed from their Java strings;
        /// List.Find returns the first match. Null results when either is missing or the
        /// characteristic is not a BLEDroidCharacteristics.
        /// </summary>
        private BLEDroidCharacteristics FindCharacteristics(BLEDroidDevice device, BluetoothGattCharacteristic characteristic)
        {
            Guid serviceUUID = Guid.Parse(characteristic.Service.Uuid.ToString());
            Guid chUUID = Guid.Parse(characteristic.Uuid.ToString());
            var service = device.Services.Find((e) => e.UUID.Equals(serviceUUID));
            if (service != null)
            {
                var ch = service.Characteristics.Find((e) => e.UUID.Equals(chUUID));
                return ch as BLEDroidCharacteristics;
            }
            return null;
        }
        /// <summary>
        /// The bytes are captured on the callback thread, so the posted code sets this
        /// notification's value rather than whatever the characteristic holds later. Notifications
        /// are not queued actions, so nothing is popped.
        /// </summary>
        public override void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
        {
            byte[] data = (byte[])characteristic.GetValue().Clone();
            Tracer.Trace($"{gatt.Device.Address} OnCharacteristicChanged {characteristic.Uuid} {BitConverter.ToString(data)}");
            using (var handler = new Handler(global::Android.OS.Looper.MainLooper))
                handler.Post(() =>
                {
                    BLEDroidCharacteristics ch = FindCharacteristics(Wrap(gatt.Device), characteristic);
                    if (ch != null)
                        ch.Data = data;
                });


        }

        /// <summary>
        /// A failure on a disconnected device only reports ReadFailed, without popping. Otherwise,
        /// on the main looper: status 130 fails without retry, Success resets retries and
        /// completes, and other failures reissue the read. Once retries run out, the read fails and
        /// the device disconnects and reconnects. For example, from retryCount 3 the reads are
        /// reissued three times (3→2→1→0), and the fourth failure takes the reconnect branch.
        /// </summary>
        public override void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, [GeneratedEnum] GattStatus status)
        {
            Tracer.Trace($"{gatt.Device.Address} OnCharacteristicRead  {characteristic.Uuid} {status}");
            // A null value is delivered as an empty array.
            byte[] data = characteristic.GetValue() != null ? (byte[])characteristic.GetValue().Clone() : new byte[0];
            BLEDroidDevice d = Wrap(gatt.Device);
            BLEDroidCharacteristics ch = FindCharacteristics(d, characteristic);
            if (d.State == BLEDeviceState.Disconnected && status != GattStatus.Success)
            {
                if (ch != null)
                    using (var handler = new Handler(global::Android.OS.Looper.MainLooper))
                        handler.Post(ch.ReadFailed);
                return;
            }
            using (var handler = new Handler(global::Android.OS.Looper.MainLooper))
                handler.Post(async () =>
                {

                    if (ch != null)
                    {
                        if ((int)status == 130)
                        {
                            ch.ReadFailed();
                        }
                        else
                        if (status == GattStatus.Success)
                        {
                            retryCount = 3;
                            ch.ReadCompleted(data);
                        }
                        else if (retryCount > 0)
                        {

                            retryCount--;

                            // A retry issues the same read again and leaves the queue as it is,
                            // so the retried read's completion pops this action.
                            if (gatt.ReadCharacteristic(characteristic))
                                return;
                            // A reissue that Android refuses fails the read at once and falls
                            // through to PopAction.
                            ch.ReadFailed();
                        }
                        else
                        {
                            ch.ReadFailed();
                            await d.Disconnect();
                            d.Connect(-1, true);
                        }

                    }
                    // Reached after success, failure or reconnect, and also when no matching
                    // characteristic was found, so the queue keeps moving.
                    this.PopAction(Wrap(gatt.Device));
                });
        }

        /// <summary>
        /// Same shape as OnCharacteristicRead without the status 130 case. Failures reissue the
        /// write while retryCount is above zero; after that, WriteFailed is followed by disconnect
        /// and reconnect, and every path that does not return pops the action.
        /// </summary>
        public override void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, [GeneratedEnum] GattStatus status)
        {
            Tracer.Trace($"{gatt.Device.Address} OnCharacteristicWrite  {characteristic.Uuid} {status}");
            BLEDroidDevice d = Wrap(gatt.Device);
            BLEDroidCharacteristics ch = FindCharacteristics(d, characteristic);

            if (d.State == BLEDeviceState.Disconnected && status != GattStatus.Success)
            {
                if (ch != null)
                    using (var handler = new Handler(global::Android.OS.Looper.MainLooper))
                        handler.Post(ch.WriteFailed);
                return;
            }

            using (var handler = new Handler(global::Android.OS.Looper.MainLooper))
                handler.Post(async () =>
                {

                    if (ch != null)
                    {
                        if (status == GattStatus.Success)
                        {
                            retryCount = 3;
                            ch.WriteCompleted();
                        }
                        else if (retryCount > 0)
                        {

                            retryCount--;

                            if (gatt.WriteCharacteristic(characteristic))
                                return;
                            ch.WriteFailed();

                        }
                        else
                        {
                            ch.WriteFailed();
                            await d.Disconnect();
                            d.Connect(-1, true);

                        }
                    }
                    this.PopAction(Wrap(gatt.Device));
                });
        }

        /// <summary>
        /// Invokes a no-argument method named refresh on the BluetoothGatt object through
        /// reflection. Any failure in the lookup or the call is caught and ignored, so the error
        /// path goes on to disconnect.
        /// </summary>
        private void RefreshDeviceCache(BluetoothGatt gatt)
        {
            try
            {
                Method m = gatt.Class.GetMethod("refresh", new Java.Lang.Class[0]);

                if (m != null)
                {

                    m.Invoke(gatt);
                }
            }
            catch (Exception localException)
            {
            }
        }
        /// <summary>
        /// Status 133, 22, 62 or RequestNotSupported starts a recovery, unless one is already
        /// pending. Other statuses are handled only while WillReconnect is Normal, so state changes
        /// during a pending recovery are ignored. A disconnect clears the device's queued actions
        /// and, if the running head was one of them, starts the next device's action.
        /// </summary>
        public override void OnConnectionStateChange(BluetoothGatt gatt, [GeneratedEnum] GattStatus status, [GeneratedEnum] ProfileState newState)
        {

            using (var handler = new Handler(global::Android.OS.Looper.MainLooper))
                handler.Post(() =>
                {
                    BLEDroidDevice device = Wrap(gatt.Device);
                    var willReconnect = device.WillReconnect;
                    if ((int)status == 133 || (int)status == 22 || (int)status == 62 || status == GattStatus.RequestNotSupported)
                    {
                        device.StateChanged(false);

                        // The first test uses the value read before StateChanged(false), and the
                        // second reads WillReconnect afterwards, so an InError set by StateChanged
                        // is also seen.
                        if (willReconnect == BLEDroidDevice.FailedReconnectState.Normal || device.WillReconnect == BLEDroidDevice.FailedReconnectState.InError)
                        {

                            Tracer.Trace($"Error {status} {willReconnect}");
                            // Marking WaitingForReconnect makes further error callbacks for this
                            // device skip recovery until it is reset.
                            device.WillReconnect = BLEDroidDevice.FailedReconnectState.WaitingForReconnect;
                            new Handler(global::Android.OS.Looper.MainLooper).Post(async () =>
                            {
                                if ((int)status == 133 || (int)status == 22)
                                {

                                    Tracer.Trace($"{gatt.Device.Address} Error {status} Refresh");
                                    RefreshDeviceCache(gatt);

                                    Tracer.Trace($"{gatt.Device.Address} Error {status} Disconnect");
                                    gatt.Disconnect();


                                }
                                // For a non-62 error the old GATT is closed and a new one created.
                                // For example, status 133 refreshes and disconnects, waits 500 ms,
                                // closes, waits 1500 ms, then resets WillReconnect to Normal and
                                // calls RecreateGatt, about 2 s in total.
                                if ((int)status != 62)
                                {

                                    await Task.Delay(500);
                                    Tracer.Trace($"{gatt.Device.Address} Error {status} Close");
                                    gatt.Close();

                                    await Task.Delay(1500);
                                    Tracer.Trace($"{gatt.Device.Address} Error {status} Recreate");
                                    device.WillReconnect = BLEDroidDevice.FailedReconnectState.Normal;
                                    device.RecreateGatt();
                                }
                                else
                                {
                                    // For status 62 the same GATT object is disconnected and
                                    // connected again instead of being recreated.
                                    gatt.Disconnect();
                                    gatt.Connect();

                                }

                            });
                            return;
                        }
                    }
                    else if (willReconnect == BLEDroidDevice.FailedReconnectState.Normal)
                    {
                        Tracer.Trace($"{gatt.Device.Address} Connection Changed {newState}");
                        if (newState != ProfileState.Connected)
                        {
                            //Clear queue


                            bool start = false;
                            if (queues.ContainsKey(Wrap(gatt.Device)))
                            {
                                ListQueue<BLEDroidAction> q = queues[Wrap(gatt.Device)];
                                if (useSingleQueue && q.Count > 0 && singleQueue.Count > 0)
                                {
                                    // Reference comparison of action objects: the next action is
                                    // started only if the running head belonged to this device.
                                    start = singleQueue.Peek() == q.Peek();
                                    foreach (BLEDroidAction da in q)
                                        singleQueue.Remove(da);

                                }
                                queues.Remove(Wrap(gatt.Device));
                            }
                            if (start && singleQueue.Count > 0)
                            {
                                singleQueue.Peek().Start();
                            }



                        }

                        Wrap(gatt.Device).StateChanged(false);
                    }
                });
        }

        /// <summary>
        /// Pops regardless of status; the descriptor result is not passed on.
        /// </summary>
        public override void OnDescriptorRead(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, [GeneratedEnum] GattStatus status)
        {
            Tracer.Trace($"{gatt.Device.Address} OnDescriptorRead {status}");
            using (var handler = new Handler(global::Android.OS.Looper.MainLooper))
                handler.Post(() =>
                {
                    this.PopAction(Wrap(gatt.Device));
                });
        }

        /// <summary>
        /// Pops regardless of status, so a failed descriptor write still lets the next action run.
        /// </summary>
        public override void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, [GeneratedEnum] GattStatus status)
        {
            Tracer.Trace($"{gatt.Device.Address} OnDescriptorWrite {status}");
            using (var handler = new Handler(global::Android.OS.Looper.MainLooper))
                handler.Post(() =>
                {
                    this.PopAction(Wrap(gatt.Device));
                });
        }

        /// <summary>
        /// The wrapper decides whether this response ends the queued MTU action; when OnMTUResponse
        /// returns false the action stays at the head.
        /// </summary>
        public override void OnMtuChanged(BluetoothGatt gatt, int mtu, [GeneratedEnum] GattStatus status)
        {
            Tracer.Trace($"{gatt.Device.Address} OnMtuChanged {mtu} {status}");
            using (var handler = new Handler(global::Android.OS.Looper.MainLooper))
                handler.Post(() =>
                {
                    if (Wrap(gatt.Device).OnMTUResponse(mtu))
                        this.PopAction(Wrap(gatt.Device));

                });
        }

        /// <summary>
        /// Status is ignored; the value is passed to the device before the action is popped.
        /// </summary>
        public override void OnReadRemoteRssi(BluetoothGatt gatt, int rssi, [GeneratedEnum] GattStatus status)
        {

            Tracer.Trace($"{gatt.Device.Address} OnReadRemoteRssi {rssi} {status}");
            using (var handler = new Handler(global::Android.OS.Looper.MainLooper))
                handler.Post(() =>
                {
                    Wrap(gatt.Device).OnRSSI(rssi);
                    PopAction(Wrap(gatt.Device));
                });
        }

        /// <summary>
        /// Only traces; no queued action is popped here.
        /// </summary>
        public override void OnReliableWriteCompleted(BluetoothGatt gatt, [GeneratedEnum] GattStatus status)
        {
            Tracer.Trace($"{gatt.Device.Address} OnReliableWriteCompleted {status}");
        }

        /// <summary>
        /// Success resets retryCount and pops the action. On failure retryCount is decremented
        /// before the test, so from 3 discovery is retried twice (3→2, 2→1), and the third failure
        /// (1→0) calls DiscoveryFailed. A count already at 0 goes negative and fails at once.
        /// </summary>
        public override void OnServicesDiscovered(BluetoothGatt gatt, [GeneratedEnum] GattStatus status)
        {
            Tracer.Trace($"{gatt.Device.Address} OnServicesDiscovered {status}");
            using (var handler = new Handler(global::Android.OS.Looper.MainLooper))
                handler.Post(() =>
                {
                    if (status == GattStatus.Success)
                    {
                        retryCount = 3;
                        Wrap(gatt.Device).DiscoveryDone();
                        PopAction(Wrap(gatt.Device));
                    }
                    else
                    {
                        retryCount--;
                        if (retryCount > 0)
                        {
                            gatt.DiscoverServices();
                        }
                        else
                            Wrap(gatt.Device).DiscoveryFailed();
                    }
                });
        }



    }
}
