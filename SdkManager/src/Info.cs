/*
 * Describes a hearing device. Subclasses override the per-side strings, and the combined values
 * prefer the left side. Infos builds, once and by reflection, a map from each property whose name
 * matches an InfoKey member to that property's text, skipping null or default values.
 */
namespace SdkManager
{
    using System.Collections.Generic;
    using System.Reflection;

    /// <summary>
    /// Some info related to the hearing device and their parts
    /// Depending on the manufacturer some parts or all the data might not be available
    /// </summary>
    public abstract class Info
    {
        public virtual string ModelNumber => null;

        public ManufacturerNameType ManufacturerName => BaseSDKManager.Instance.Manufacturer?.Name ?? ManufacturerNameType.Other;

        public virtual PricePoint PricePoint => PricePoint.None;

        public virtual HearingAidType HearingAidType => HearingAidType.None;

        public virtual DeviceConfiguration DeviceConfiguration => DeviceConfiguration.None;

        /// <summary>
        /// A whitespace-only left value counts as missing. For example, left " " and right "R1"
        /// gives "R1".
        /// </summary>
        public string FirmwareRevision =>
            !string.IsNullOrWhiteSpace(FirmwareRevisionLeft) ? FirmwareRevisionLeft : FirmwareRevisionRight;

        public virtual string FirmwareRevisionLeft => null;

        public virtual string FirmwareRevisionRight => null;

        public virtual string SoftwareVersion => null;

        public string SerialNumber =>
            !string.IsNullOrWhiteSpace(SerialNumberLeft) ? SerialNumberLeft : SerialNumberRight;

        public virtual string SerialNumberLeft => null;

        public virtual string SerialNumberRight => null;

        public virtual string UUIDLeft => null;
        public virtual string UUIDRight => null;
        public virtual string UUID => null;

        private Dictionary<InfoKey, string> _Infos;

        /// <summary>
        /// Built on the first read and never rebuilt, so later changes to property values do not
        /// appear.
        /// </summary>
        public virtual IReadOnlyDictionary<InfoKey, string> Infos
        {
            get
            {
                if (_Infos == null)
                {
                    _Infos = new Dictionary<InfoKey, string>();

                    foreach (PropertyInfo p in GetType().GetRuntimeProperties())
                    {
                        // Enum.TryParse here is case-sensitive, so only properties spelled exactly
                        // like an InfoKey member are included.
                        if (!System.Enum.TryParse<InfoKey>(p.Name, out var key))
                            continue;

                        object obj = p.GetValue(this);
                        // For example, a null string or an enum property at its zero value is left
                        // out.
                        if (!IsDefault(obj))
                        {
                            _Infos.Add(key, obj.ToString());
                        }
                    }
                }
                return _Infos;
            }
        }

        static object GetDefault(System.Type type)
        {
            if (type.GetTypeInfo().IsValueType)
            {
                return System.Activator.CreateInstance(type);
            }
            return null;
        }

        /// <summary>
        /// Value types are compared with a fresh default instance, such as 0 or false. Any non-null
        /// reference value is kept.
        /// </summary>
        static bool IsDefault(object val)
        {
            if (val == null) return true;

            object def = GetDefault(val.GetType());
            return val.Equals(def);
        }
    }
}
