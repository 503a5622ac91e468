/*
 * Reaches a device's properties through GATT characteristics that are discovered on demand and
 * cached by UUID. GetData and SetData resolve a UUID through serverDescription, let
 * InitializePropertyFromCharacteristics discover and cache the matching characteristic, and then
 * read or write it. Initialization also builds and initializes IHIProperty objects in the
 * inherited properties table, while characteristic notifications go to the inherited
 * CharacteristicChanged handler. Disconnect and Disconnected empty the cache.
 * ReInitializeAfterReconnect rebuilds it for the existing property names, so handlers get attached
 * to the new characteristic objects.
 */
using BLE.GATT;
using Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BLE.HI
{
    class CharacteristicsBasedPlatform : BasePlatform
    {
        /// <summary>
        /// Keyed by characteristic UUID. Filled only by InitializePropertyFromCharacteristics and
        /// emptied by Disconnect and Disconnected, so after either of those every UUID goes through
        /// discovery again.
        /// </summary>
        private Dictionary<Guid, IBLECharacteristics> characteristics = new Dictionary<Guid, IBLECharacteristics>();

        /// <summary>
        /// Attaches only to a characteristic already in the cache; an uncached UUID is silently
        /// ignored. The else branch of InitializePropertyFromCharacteristics later attaches the
        /// handler when the UUID is in listeners.
        /// </summary>
        internal override void AddDeviceListener(Guid uuid)
        {
            IBLECharacteristics value;
            if (characteristics.TryGetValue(uuid, out value))
            {
                value.OnCharacteristicChanged += CharacteristicChanged;
            }
        }

        internal override void RemoveDeviceListener(Guid uuid)
        {
            IBLECharacteristics value;
            if (characteristics.TryGetValue(uuid, out value))
            {
                value.OnCharacteristicChanged -= CharacteristicChanged;
            }
        }

        /// <summary>
        /// Returns null when the read reports anything but SUCCESS. It throws
        /// HIUnsupportedException when no cached characteristic exists, even after a discovery
        /// attempt.
        /// </summary>
        public override async Task<byte[]> GetData(Guid uuid)
        {
            var ch = serverDescription.LookupCharacteristicsByUUID(uuid);
            // Discovery is attempted only when the description knows the UUID and it is not cached
            // yet, so a cached UUID skips discovery completely.
            if (!characteristics.ContainsKey(uuid) && ch != null)
            {
                await InitializePropertyFromCharacteristics(ch.RefName);
            }
            if (characteristics.ContainsKey(uuid))
            {
                var cs = characteristics[uuid];
                if (await cs.Read() == BLEStatusCode.SUCCESS)
                {
                    return cs.Data;
                }
                return null;
            }
            else
            {
                throw new HIUnsupportedException(device);
            }
        }

        /// <summary>
        /// Follows the same lookup-then-discover path as GetData. A cached UUID with no description
        /// entry is still written, but always without the safe-write flag.
        /// </summary>
        public override async Task SetData(Guid uuid, byte[] data)
        {
            var ch = serverDescription.LookupCharacteristicsByUUID(uuid);
            if (!characteristics.ContainsKey(uuid) && ch != null)
            {
                await InitializePropertyFromCharacteristics(ch.RefName);
            }
            if (characteristics.ContainsKey(uuid))
            {
                // Safe write is requested only when the description entry exists and has SafeWrite
                // set.
                await characteristics[uuid].Write(data, ch != null && ch.SafeWrite);
            }
            else
            {
                throw new HIUnsupportedException(device);
            }
        }


        internal override Task InitializeProperty(string name, bool create = true, bool force = false)
        {
            return InitializePropertyFromCharacteristics(name, create, force);
        }

        /// <summary>
        /// Uses the description's service UUID and characteristic UUID to discover the
        /// characteristic. If the service or characteristic is not found, nothing is cached or
        /// created.
        /// </summary>
        internal async Task InitializePropertyFromCharacteristics(string name, bool create = true, bool force = false)
        {
            var gc = serverDescription.LookupCharacteristicsByRefName(name);
            if ((gc != null) | force)
            {
                // Only the first discovered service, and below it only the first characteristic,
                // are used.
                var allservices = await device.DiscoverServices(new List<Guid> { new Guid(gc.Service.UUID) });
                if (allservices != null && allservices.Count > 0)
                {
                    var chars = await allservices[0].DiscoverCharacteristics(new List<Guid> { new Guid(gc.UUID) });
                    if (chars != null && chars.Count > 0)
                    {
                        var Impl = chars[0];
                        //Is this property supported
                        if (Type.GetType(gc.AssemblyName) != null)
                        {
                            // Removing first lets a re-initialization after reconnect replace the
                            // characteristic object from the earlier connection, because Add would
                            // throw on an existing key.
                            if (characteristics.ContainsKey(Impl.UUID))
                            {
                                characteristics.Remove(Impl.UUID);
                            }
                            characteristics.Add(Impl.UUID, Impl);

                            IHIProperty p;
                            // A new property is built only when none exists under this name and
                            // create is true; ReInitializeAfterReconnect passes create false, so
                            // it never builds properties.
                            if (!properties.TryGetValue(name, out p) && create)
                            {
                                //Here create property if none exists.
                                p = CreateProperty(gc);
                                if (p != null)
                                {
                                    // The property is initialized before it is stored and
                                    // subscribed, so a failure in Initialize leaves no entry under
                                    // the name.
                                    await p.Initialize(this, gc.Name, Impl.UUID);
                                    properties.Add(name, p);
                                    if (gc.AutoUpdated)
                                    {
                                        p.OnPropertyChanged += AutoListener;
                                    }
                                }
                            }
                            else
                            {
                                // This branch covers an existing property or create false. The new
                                // characteristic object gets the CharacteristicChanged handler
                                // again only when its UUID is in listeners.
                                if (listeners.ContainsKey(Impl.UUID))
                                {
                                    Impl.OnCharacteristicChanged += CharacteristicChanged;
                                }
                            }


                        }
                    }
                }
            }
            else
            {
                // With no description entry and no force, a null value is stored under the name.
                properties.Add(name, null);
            }
        }

        /// <summary>
        /// Properties are read one after another. Progress is reported after every slot, null slots
        /// included, so completed reaches total; for three entries the calls are (1,3), (2,3),
        /// (3,3).
        /// </summary>
        public override async Task Read(IHIProperty[] properties, HIProgressReading progress = null)
        {
            if (properties != null && properties.Length > 0)
            {
                int total = properties.Length;
                int completed = 0;
                foreach (var p in properties)
                {
                    if (p != null)
                    {
                        await p.Read();
                    }
                    completed++;
                    progress?.Invoke(this, completed, total);
                }
                return;
            }
            else
            {
                // A null or empty array still reports 1 of 1, so a progress consumer sees
                // completion.
                progress?.Invoke(this, 1, 1);
            }
        }

        /// <summary>
        /// Subscribes synchronously and returns an already finished task.
        /// </summary>
        public override Task AddChangeListeners(IHIProperty[] properties, PropertyChanged changeListeners)
        {
            foreach (var p in properties)
            {
                p.OnPropertyChanged += changeListeners;
            }
            return Task.FromResult<object>(null);
        }

        private void AutoListener(IHIProperty e)
        {
        }


        /// <summary>
        /// Detaches CharacteristicChanged only from characteristics whose properties include
        /// Notify, and empties the cache before the base class runs its own disconnect.
        /// </summary>
        internal override void Disconnect()
        {
            foreach (var p in this.characteristics.Values)
            {
                if (p.Properties.HasFlag(BLEProperty.Notify))
                {
                    p.OnCharacteristicChanged -= CharacteristicChanged;
                }
            }
            this.characteristics.Clear();
            base.Disconnect();
        }

        /// <summary>
        /// For each stored name that the description knows, it calls InitializeProperty with create
        /// false and force true. This swaps in fresh characteristic objects and reattaches
        /// listeners without creating properties.
        /// </summary>
        internal override async Task ReInitializeAfterReconnect()
        {
            foreach (var key in properties.Keys)
            {
                var p = serverDescription.LookupCharacteristicsByRefName(key);
                if (p != null)
                {
                    await InitializeProperty(key, false, true);
                }
            }
        }

        /// <summary>
        /// When P5Impl names a type that resolves, an instance is built with its parameterless
        /// constructor. Otherwise, including when the type is not found, the base class decides.
        /// </summary>
        internal override IHIProperty CreateProperty(GATTCharacteristic gc)
        {
            if (gc.P5Impl != null)
            {
                var type = Type.GetType(gc.P5Impl);
                if (type != null)
                {
                    return (IHIProperty)Activator.CreateInstance(type);
                }
            }
            return base.CreateProperty(gc);
        }

        /// <summary>
        /// Unlike Disconnect, it empties the cache without detaching CharacteristicChanged first.
        /// </summary>
        internal override void Disconnected()
        {
            this.characteristics.Clear();
            base.Disconnected();
        }
    }
}
