namespace Model
{
    using BLE.HI;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// Returns true when the property should be included in the list that Map builds.
    /// </summary>
    public delegate bool MapMethod(IPlatformHolder holder, IHIProperty property);

    /// <summary>
    /// Caches the bytes of a platform property. Children form a tree that Lookup and Map walk.
    /// </summary>
    public interface IPlatformHolder
    {
        /// <summary>
        /// Name of the holder. (For debug purpose only).
        /// </summary>
        String Name { get; set; }

        /// <summary>
        /// Platform referenced by this holder.
        /// </summary>
        [JsonIgnore]
        IHIPlatform Platform { get; }

        /// <summary>
        /// Bytes cached from this platform.
        /// </summary>
        Byte[] CachedValue { get; set; }

        /// <summary>
        /// Children potentially referenced by platform.
        /// </summary>
        IPlatformHolder[] Children { get; set; }

        /// <summary>
        /// Strategy used to map cached value onto platform.
        /// </summary>
        HICachedPropertyStrategy Strategy { get; set; }

        /// <summary>
        /// Asynchronously attach a platform to this holder. If no reference
        /// to a platform is already present, this one is attached. If already 
        /// present and identical, then nothing happens. If already present and different, then
        /// an issue is reported.
        /// </summary>
        /// <param name="hiPlatform">Platform candidate for reference.</param>
        /// <param name="instrument">The instrument that wants to push the current settings.</param>
        /// <returns></returns>
        Task AttachPlatform(IHIPlatform hiPlatform, HearingInstrument instrument);

        /// <summary>
        /// Try finding a property that inherits from T, or is of type T.
        /// </summary>
        /// <typeparam name="T">Type of the wanted property.</typeparam>
        /// <returns></returns>
        T Lookup<T>() where T : class, IHIProperty;

        /// <summary>
        /// Try finding u property that is of the same type as the one provided.
        /// </summary>
        /// <param name="t">Type of the property to lookup.</param>
        /// <returns></returns>
        IPlatformHolder LookupProperty(Type t);

        /// <summary>
        /// Create a chain of holders that can be any platform;
        /// </summary>
        /// <param name="mapMethod"></param>
        /// <returns></returns>
        List<IHIProperty> Map(MapMethod mapMethod);

        /// <summary>
        /// Passed down to properties.
        /// </summary>
        void ValueChanged();
    }
}
