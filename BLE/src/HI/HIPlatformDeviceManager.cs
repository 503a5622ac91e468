/*
 * Maps each BLE device to the IHIPlatform that talks to it. It chooses the platform class and GATT
 * description by probing which services and characteristics the device exposes. Connect stores a
 * null placeholder and a ManualResetEvent before probing, so a second Connect for the same device
 * sees the placeholder, waits on the event, and then returns what Get finds. After probing, the
 * placeholder is replaced by the chosen platform and that platform is initialized. The event is
 * set and removed even when probing or initialization throws. Get and both Disconnect overloads
 * work on the same dictionary.
 */
using BLE.GATT;
using Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BLE.HI
{
    class HIPlatformDeviceManager : IHIPlatformDeviceManager, IManager
    {
        /// <summary>
        /// A null value means probing for that device is still running; a device whose probe
        /// matched nothing has no entry at all.
        /// </summary>
        private Dictionary<IBLEDevice, IHIPlatform> devices = new Dictionary<IBLEDevice, IHIPlatform>();
        /// <summary>
        /// Holds an event only while a device is being probed; waiting Connect calls block on it.
        /// </summary>
        private Dictionary<IBLEDevice, ManualResetEvent> deviceTokens = new Dictionary<IBLEDevice, ManualResetEvent>();

        public async Task<IHIPlatform> Connect(IBLEDevice device, CancellationToken token = default(CancellationToken))
        {
            // Selects the platform from which services exist, checked in this order: DFU, then the
            // DRANOZA service with three characteristics, then DRANOZA without the P5 service,
            // then DRANOZA with P5, and finally the Lea service alone.
            var descriptionManager = await Singleton.Get<IGATTDescriptionManager>();
            GATTServerDescription description = null;

            // Precondition: the device must already be connected; nothing is recorded otherwise.
            if (device.State != BLEDeviceState.Connected)
            {
                throw new BLEDeviceDisconnectedException(device);
            }

            // The MTU request runs on every call, including calls that only wait for or return an
            // existing platform.
            await device.RequestMTU(GNConstants.NormalMTU);

            IHIPlatform platform = null;
            // TryGetValue also succeeds on the null placeholder, which sends a concurrent caller
            // to the waiting branch.
            if (!devices.TryGetValue(device, out platform))
            {
                deviceTokens.Add(device, new ManualResetEvent(false));
                devices.Add(device, null);
                try
                {
                    //Do we have DFU?
                    if ((await device.DiscoverServices(new List<Guid> { GNConstants.DFUService }))
                        .Count == 1)
                    {
                        // The DFU service is discovered again to iterate it. A DFU platform is
                        // chosen only when both the command and the notify characteristics are
                        // found (count 2); otherwise platform stays null.
                        var services = await device.DiscoverServices(new List<Guid> { GNConstants.DFUService });
                        foreach (var s in services)
                        {
                            var chars = await s.DiscoverCharacteristics(new List<Guid> { GNConstants.DFUCommand, GNConstants.DFUNotify });
                            if (chars.Count == 2)
                            {
                                //This is a DFU Device, use it
                                description = await descriptionManager.GetDescription(GATTDescriptionPlatform.Palpatine6DFU);
                                platform = new HandleBasedPlatform(true)
                                {
                                    InterfaceType = HIInterfaceType.DFU
                                };
                            }
                        }
                    }
                    else
                    {
                        //Do we have GNService?
                        var services = await device.DiscoverServices(new List<Guid> { GNConstants.GNService });

                        // With no GN service, the only remaining option is exactly one Lea service
                        // on a device that is still connected; anything else leaves platform null.
                        if (services.Count == 0)
                        {
                            var service = await device.DiscoverServices(new List<Guid> { GNConstants.LeaService });
                            if (service.Count == 1 && device.State == BLEDeviceState.Connected)
                            {
                                description = await descriptionManager.GetDescription(GATTDescriptionPlatform.NonGN);
                                platform = new CharacteristicsBasedPlatform()
                                {
                                    InterfaceType = HIInterfaceType.ThirdParty,
                                };
                            }
                        }
                        else
                        {
                            //Do we have characts?
                            foreach (var s in services)
                            {
                                // Each GN service is probed for the command, notify and version
                                // characteristics. When several services match, the last one
                                // assigned wins.
                                var characteristics = await s.DiscoverCharacteristics(new List<Guid> { GNConstants.GNCommand, GNConstants.GNNotify, GNConstants.GNVersion });

                                // All three present means the handle-based platform. The first
                                // byte of the version characteristic selects the variant: 2 gives
                                // Palpatine5Handles for both description and interface type, and
                                // any other value, for example 1, gives Palpatine4Handles.
                                if (characteristics.Count == 3)
                                {
                                    //This is the Handle based system. Now which version
                                    if (device.State == BLEDeviceState.Connected)
                                    {
                                        var Impl = characteristics.First(e => e.UUID == GNConstants.GNVersion);
                                        await Impl.Read();
                                        description = await descriptionManager.GetDescription(Impl.Data[0] == 2 ? GATTDescriptionPlatform.Palpatine5Handles : GATTDescriptionPlatform.Palpatine4Handles);
                                        platform = new HandleBasedPlatform()
                                        {
                                            InterfaceType = Impl.Data[0] == 2 ? HIInterfaceType.Palpatine5Handles : HIInterfaceType.Palpatine4Handles
                                        };

                                    }
                                }
                                else
                                {
                                    //Do we have to create P5-service?
                                    var p5service = await device.DiscoverServices(new List<Guid> { GNConstants.P5Service });
                                    // Without the P5 service, the Palpatine4 description is used;
                                    // with it, Palpatine5. Each branch is skipped if the device
                                    // dropped the connection during probing.
                                    if (p5service.Count == 0)
                                    {
                                        if (device.State == BLEDeviceState.Connected)
                                        {
                                            description = await descriptionManager.GetDescription(GATTDescriptionPlatform.Palpatine4);
                                            platform = new CharacteristicsBasedPlatform()
                                            {
                                                InterfaceType = HIInterfaceType.Palpatine4
                                            };
                                        }
                                    }
                                    else
                                    {
                                        if (device.State == BLEDeviceState.Connected)
                                        {
                                            description = await descriptionManager.GetDescription(GATTDescriptionPlatform.Palpatine5);
                                            platform = new CharacteristicsBasedPlatform()
                                            {
                                                InterfaceType = HIInterfaceType.Palpatine5
                                            };
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
                finally
                {
                    try
                    {
                        // If the entry was removed meanwhile, for example by Disconnect, nothing
                        // is stored and the platform is not initialized.
                        if (devices.ContainsKey(device))
                        {
                            devices.Remove(device);
                            if (platform != null)
                            {
                                devices.Add(device, platform);
                                try
                                {
                                    // If initialization fails, the entry is dropped and the
                                    // exception propagates, so Get returns null for the device.
                                    await platform.InitializePlatform(device, description);
                                }
                                catch
                                {
                                    devices.Remove(device);
                                    throw;
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Setting the event before removing it releases every caller waiting in
                        // the other branch of Connect.
                        deviceTokens[device].Set();
                        deviceTokens.Remove(device);
                    }

                }
            }
            else
            {
                ManualResetEvent mre;
                if (deviceTokens.TryGetValue(device, out mre))
                {
                    // The blocking wait runs on a thread-pool thread so the awaiting caller's
                    // thread is not blocked.
                    await Task.Run(() => { mre.WaitOne(); });
                }
            }

            // Returns null when no platform matched the device's services.
            return Get(device);
        }

        /// <summary>
        /// Returns null both for unknown devices and while probing is in progress.
        /// </summary>
        public IHIPlatform Get(IBLEDevice device)
        {
            IHIPlatform platform = null;
            if (!devices.TryGetValue(device, out platform))
            {
                return null;
            }
            else
            {
                return platform;
            }
        }

        /// <summary>
        /// Only BasePlatform instances are handled; the entry is removed before the platform's own
        /// Disconnect runs.
        /// </summary>
        public void Disconnect(IHIPlatform platform)
        {
            if (platform is BasePlatform bp)
            {
                devices.Remove(bp.device);
                bp.Disconnect();
            }
        }

        /// <summary>
        /// The device link is disconnected whether or not a platform entry existed.
        /// </summary>
        public void Disconnect(IBLEDevice device)
        {
            if (devices.ContainsKey(device))
            {
                devices.Remove(device);
            }
            device.Disconnect();
        }

        public void OnManagerSystemShutdown()
        {
        }

        public void OnManagerSystemReady()
        {
        }
    }
}
