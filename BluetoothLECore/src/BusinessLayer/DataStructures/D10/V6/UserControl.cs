namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V6
{
    /// <summary>
    /// Adds Slnf and Nele to the V5 user-control values.
    /// </summary>
    public class UserControl : BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5.UserControl
    {
        public override int TinnitusVc { get; set; }

        public override int IntelliZoom { get; set; }

        public override bool ReceiverMuted { get; set; }

        public override bool MicMuted { get; set; }

        /// <summary>
        /// Gets or sets the slnf.
        /// </summary>
        /// <value>The slnf.</value>
        public virtual int Slnf { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="UserControl"/> is nele.
        /// </summary>
        /// <value>
        ///   <c>true</c> if nele; otherwise, <c>false</c>.
        /// </value>
        public virtual bool Nele { get; set; }
    }
}
