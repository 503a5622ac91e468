/*
 * Inner node of the holder tree: a named group that forwards each operation to its children in
 * array order. AttachPlatform attaches the children one after another, awaiting each; Map
 * concatenates the children's results; Lookup and LookupProperty return the first non-null child
 * answer, searching depth first. The group has no cached bytes or strategy of its own.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BLE.HI;

namespace Model
{
    class HIPropertyGroup : IPlatformHolder
    {
        private string name;
        private BLE.HI.IHIPlatform platform;
        private HearingInstrument instrument;
        /// <summary>
        /// Must be non-null before AttachPlatform, Map or a lookup, since each loops over it; the
        /// parameterless constructor leaves it null for JSON to fill through Children.
        /// </summary>
        private IPlatformHolder[] holders;

        public HIPropertyGroup()
        {
        }

        public HIPropertyGroup(string name, IPlatformHolder[] holders) 
        {
            this.name = name;
            this.holders = holders;
        }
                        
        public string Name { get => name; set => name = value; }

        public HICachedPropertyStrategy Strategy
        {
            // Sets are ignored and None is reported, so JSON can round-trip the property without
            // effect; CachedValue below works the same way with null.
            get => HICachedPropertyStrategy.None; set
            {
            }
        }

        public IPlatformHolder[] Children { get => holders; set => holders = value; }

        public byte[] CachedValue
        {
            get => null; set
            {
            }
        }

        public IHIPlatform Platform => platform;

        public async Task AttachPlatform(IHIPlatform hiPlatform, HearingInstrument instrument)
        {
            this.platform = hiPlatform;
            this.instrument = instrument;

            // Awaited in sequence, so a child's platform query finishes before the next child
            // starts.
            foreach (var holder in holders)
                await holder.AttachPlatform(platform, instrument);
        }

        public List<IHIProperty> Map(MapMethod mapMethod)
        {
            List<IHIProperty> properties = new List<IHIProperty>();
            foreach (var holder in holders)
                properties.AddRange(holder.Map(mapMethod));
            return properties;
        }

        public S Lookup<S>() where S: class, IHIProperty
        {
            foreach (var h in holders)
            {
                var l = h.Lookup<S>();
                if (l != null)
                    return l;
            }
            return null;
        }

        public IPlatformHolder LookupProperty(Type t)
        {
            foreach (var h in holders)
            {
                // A depth-first search, so with duplicate types the earlier child in the array
                // wins.
                var l = h.LookupProperty(t);
                if (l != null)
                    return l;
            }
            return null;
        }

        public void ValueChanged()
        {
        }
    }
}
