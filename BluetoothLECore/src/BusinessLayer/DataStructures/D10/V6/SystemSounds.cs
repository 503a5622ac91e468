namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V6
{
    /// <summary>
    /// Adds Loudness to the V5 flags. Equals does not compare Loudness.
    /// </summary>
    public class SystemSounds : BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5.SystemSounds
    {
        /// <summary>
        /// Gets or sets the loudness.
        /// </summary>
        /// <value>The loudness.</value>
        public virtual int Loudness { get; set; }
    }
}
