/*
 * Wraps one platform property of type T as a leaf of the holder tree, keeping its last seen raw
 * bytes and a cache strategy as read-write properties that JSON can set. AttachPlatform must run
 * before the wrapper is useful: it stores the platform and fetches the wrapped property by type,
 * and until then Name, Lookup and Map give null or an empty list. ValueChanged copies the wrapped
 * property's Data into CachedValue, so the cached bytes follow each notification.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BLE.HI;

namespace Model
{
    class HICachedProperty<T> : IPlatformHolder where T : class, IHIProperty
    {
        [JsonIgnore]
        private IHIPlatform platform;

        [JsonIgnore]
        private T wrapped;

        private byte[] currentValue;

        private HICachedPropertyStrategy strategy;

        /// <summary>
        /// The setter is empty, so assigning Name during JSON deserialization has no effect; the
        /// name is always read from the wrapped property.
        /// </summary>
        public string Name { get => wrapped?.Name; set { } }
        public IHIPlatform Platform => platform;

        public HICachedPropertyStrategy Strategy { get => strategy; set => strategy = value; }
        public byte[] CachedValue { get => currentValue; set => currentValue = value ; }
        public IPlatformHolder[] Children { get => null; set { } }

        public HICachedProperty()
        {
        }

        public HICachedProperty(HICachedPropertyStrategy s)
        {
            Strategy = s;
        }

        public async Task AttachPlatform(IHIPlatform hiPlatform, HearingInstrument instrument)
        {
            platform = hiPlatform;

            // Only the first attach queries the platform; a wrapper that already holds its
            // property keeps it.
            if (wrapped == null)
            {
                var property = await platform.GetProperty(typeof(T));
                wrapped = (T)property;
            }
        }
                
        public S Lookup<S>() where S : class, IHIProperty
        {
            return wrapped as S;
        }

        // Getting the platform property wrapper
        public IPlatformHolder LookupProperty(Type t)
        {
            if (typeof(T) == t)
                return this;
            return null;
        }

        public List<IHIProperty> Map(MapMethod mapMethod)
        {
            if (wrapped != null && mapMethod(this, wrapped))
                return new List<IHIProperty>() { wrapped };
            return new List<IHIProperty>();
        }
         
        public void ValueChanged()
        {
            currentValue = wrapped?.Data;
        }
    }
}
