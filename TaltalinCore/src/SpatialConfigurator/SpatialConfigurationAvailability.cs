/*
 * Struct wrapper around SpatialConfigurationAvailabilityValue with implicit conversions to and
 * from it and to string, so either type can be assigned where the other is expected.
 */
namespace Taltalin.Core.SpatialConfigurator
{
    public struct SpatialConfigurationAvailability
    {
        public SpatialConfigurationAvailabilityValue Value{ get; set; }

        public static implicit operator SpatialConfigurationAvailabilityValue(SpatialConfigurationAvailability value)
        {
            return value.Value;
        }

        public static implicit operator SpatialConfigurationAvailability(SpatialConfigurationAvailabilityValue value)
        { 
            return new SpatialConfigurationAvailability() { Value = value };
        }

        public static implicit operator string(SpatialConfigurationAvailability value)
        {
            return value.Value.ToString();
        }

        /// <summary>
        /// Goes through the string conversion, which yields the enum member's name, or its number
        /// when the value has no named member.
        /// </summary>
        public override string ToString()
        {
            return (string)this;
        }

    }
}
