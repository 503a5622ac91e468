/*
 * Contract for sending acoustic settings to a device and for pairing with it. Most send methods
 * take setting values and an ear side and return a CommandProcessingStatus. The pairing request
 * also returns a byte alongside its status.
 */
#region

using System;
using System.Collections.Generic;
using Acoustic.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.CommandProcessor;
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;

#endregion

namespace Acoustic.Core.BusinessLayer.DeviceAccess
{
    public interface IAcousticDeviceAccess
    {
        CommandProcessingStatus GetAcousticPlayStatus();

        /// <summary>
        /// Takes the right address first and the left second, the reverse of the usual left-right
        /// order.
        /// </summary>
        void SaveAcousticPairingAddress(byte rightPairingAddress, byte leftPairingAddress);
        /// <summary>
        /// Item1 holds the byte produced by the request, and Item2 its status.
        /// </summary>
        Tuple<byte, CommandProcessingStatus> SendPairingRequest(EnumEarSide earSide);

        CommandProcessingStatus SendClusterCommand(int cluster, EnumEarSide earSide);

        /// <summary>
        /// Overload with no ear side argument.
        /// </summary>
        CommandProcessingStatus SendClusterCommand(int cluster);

        CommandProcessingStatus SendVolumeCommand(int volume, EnumEarSide earSide);

        CommandProcessingStatus SendSoundBalanceCommand(int soundBalance, EnumEarSide earSide);

        CommandProcessingStatus SendFourBandEqualizerCommand(
            IDictionary<EnumFourBandEqualizer, int> fourBand, EnumEarSide earSide);

        CommandProcessingStatus SendBasicFittingCommand(
            int volume, int soundBalance, int cluster, EnumEarSide earSide);

        /// <summary>
        /// Carries volume, sound balance, cluster and all four equalizer bands in a single call.
        /// </summary>
        CommandProcessingStatus SendBasicResetCommand(
            int volume, int soundBalance, int cluster,
            IDictionary<EnumFourBandEqualizer, int> fourBand, EnumEarSide earSide);

        CommandProcessingStatus SendIZoomCommand(int value, EnumEarSide earSide);

        CommandProcessingStatus SendSlnfCommand(int cmdId, EnumEarSide earSide);

        CommandProcessingStatus SendTinnitusVolumeCommand(int value, EnumEarSide hiSide);

        CommandProcessingStatus SendReceiverMuteCommand(int cmdId, EnumEarSide earSide);

        /// <summary>
        /// Takes the level as a byte, unlike the int values of the other senders.
        /// </summary>
        CommandProcessingStatus SendCrossVolumeControlCommand(byte value, EnumEarSide earSide);
    }
}
