/*
 * A plain holder for the user-control values, with every property virtual so V6 can override it.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5
{
    /// <summary>
    /// UserControlBlock declares a block field with the same name for each property here, plus
    /// DeviceLocked, which has no counterpart in this class.
    /// </summary>
    public class UserControl
    {
        public virtual int CurrentVcPosition { get; set; }

        public virtual int CurrentProgram { get; set; }

        public virtual bool StandBy { get; set; }

        public virtual int SoundBalance { get; set; }

        public virtual bool AudioShoeDetected { get; set; }

        public virtual bool TCoilDetected { get; set; }

        public virtual int MixMode { get; set; }

        public virtual int TinnitusVc { get; set; }

        public virtual int IntelliZoom { get; set; }

        public virtual bool ReceiverMuted { get; set; }

        public virtual bool MicMuted { get; set; }
    }
}
