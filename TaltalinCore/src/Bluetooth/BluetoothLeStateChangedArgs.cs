namespace Taltalin.Core.Bluetooth
{
    /// <summary>
    /// Provides information for embedded event BluetoothLeStateChanged.
    /// </summary>
    public class BluetoothLeStateChangedArgs
    {
        /// <summary>
        /// Gets or sets the state of the old.
        /// </summary>
        /// <value>The state of the old.</value>
        public BluetoothLeState OldState { get; set; }
        /// <summary>
        /// Gets or sets the state of the new.
        /// </summary>
        /// <value>The state of the new.</value>
        public BluetoothLeState NewState { get; set; }
    }
}
