namespace BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo
{
    /// <summary>
    /// Address value copied into the snapshot.
    /// </summary>
    public class Arc
    {
        /// <summary>
        /// Gets or sets the arc address.
        /// </summary>
        /// <value>The arc address.</value>
        public virtual int ArcAddress { get; set; }

        /// <summary>
        /// Returns a new instance with the same value.
        /// </summary>
        internal Arc DeepCopy()
        {
            return new Arc
                       {
                           ArcAddress = this.ArcAddress
                       };
        }
    }
}
