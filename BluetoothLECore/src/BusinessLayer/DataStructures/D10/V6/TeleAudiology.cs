namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V6
{
    /// <summary>
    /// Adds ArcAddress next to the four gain bands.
    /// </summary>
    public class TeleAudiology : BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5.TeleAudiology
    {
        /// <summary>
        /// Gets or sets the arc address.
        /// </summary>
        /// <value>The arc address.</value>
        public virtual int ArcAddress { get; set; }
    }
}
