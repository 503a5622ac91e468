using Taltalin.Core.Devices;

namespace Taltalin.Core.Sound
{
    /// <summary>
    /// Class VolumeChangedArgs.
    /// </summary>
    public class VolumeChangedArgs
    {
        /// <summary>
        /// Gets or sets the old volume.
        /// </summary>
        /// <value>The old volume.</value>
        public Volume OldVolume { get; internal set; }

        /// <summary>
        /// Gets or sets the new volume.
        /// </summary>
        /// <value>The new volume.</value>
        public Volume NewVolume { get; internal set; }

        /// <summary>
        /// Gets or sets the Hearing Aid Ear Side: Left or Right.
        /// </summary>
        public EarSide Side { get; internal set; }
    }
}
