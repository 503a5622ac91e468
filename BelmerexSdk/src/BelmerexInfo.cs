/*
 * Exposes model, serial number, firmware and software details of the paired Belmerex hearing aids,
 * resolving the system anew on each read through SDKManager.Instance.PairedDevice.
 */
using Com.Belmerex.Sdk.Modules;
using SdkManager;

namespace Belmerex.Sdk
{
    public class BelmerexInfo : BaseBelmerexInfo
    {
        internal BelmerexInfo() : base()
        {
        }

        private BelmerexHearingSystem BelmerexSystem => SDKManager.Instance.PairedDevice as BelmerexHearingSystem;

        private MyBelmerexPair BelmerexPair => BelmerexSystem.System;

        /// <summary>
        /// The left aid is the main instrument unless the fitting is RightOnly, so model and
        /// software version come from that side.
        /// </summary>
        private HearingAid MainInstrument => BelmerexSystem.FittingConfiguration != HearingSystemFittingConfiguration.RightOnly ? BelmerexPair.Left : BelmerexPair.Right;

        public override string ModelNumber => MainInstrument.Model;

        /// <summary>
        /// A side the system lacks reports null instead of reading the pair.
        /// </summary>
        public override string SerialNumberLeft => BelmerexSystem.HasLeft ? BelmerexPair.Left.SerialNumber : null;
        public override string SerialNumberRight => BelmerexSystem.HasRight ? BelmerexPair.Right.SerialNumber : null;

        public override string FirmwareRevisionLeft => BelmerexSystem.HasLeft ? BelmerexPair.Left.FirmwareVersion : null;
        public override string FirmwareRevisionRight => BelmerexSystem.HasRight ? BelmerexPair.Right.FirmwareVersion : null;
        public override string SoftwareVersion => MainInstrument.SoftwareVersion;
    }
}
