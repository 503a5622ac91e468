/*
 * Pairs a hearing system chosen from the scan and reports progress through the shared PairingState
 * on the base pairer. Pair ignores calls while a pairing is already in progress, registers a new
 * connection listener and starts vendor pairing on a pool task. The nested listener maps vendor
 * pairing and connection states onto the pairer's State. On Connected it asks the base pairer
 * whether the pairing is now complete; if so, it persists the pair and records the system as the
 * manager's paired device. All other callbacks only log.
 */
using Java.Lang;
using Com.Belmerex.Sdk.Listeners;
using Com.Belmerex.Sdk.Modules;
using SdkManager;
namespace Belmerex.Sdk
{
    public class BelmerexPairer : BaseBelmerexPairer
    {
        public override void Pair(SdkManager.IHearingSystem hearingDevice)
        {
            if (IsPairingInProcess)
            {
                return;
            }

            // The cast gives null for any other system type; HearingSystem is overwritten before
            // the check, so a rejected call leaves it null.
            HearingSystem = hearingDevice as BelmerexHearingSystem;
            if (HearingSystem == null)
            {
                return;
            }

            // Each Pair call creates a listener bound to this pairer, and the property keeps it
            // referenced for as long as the pairer holds it.
            HearingAidListenerInstance = new HearingAidListener(this);
            BelmerexManufacturer.Api.SetConnectionListener(HearingAidListenerInstance);
            System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    BelmerexManufacturer.Api.StartPairing(HearingSystem.System);
                    // State becomes PairingStarted only if StartPairing returns without throwing;
                    // on an exception the error is logged and State is left as it was.
                    State = SdkManager.PairingState.PairingStarted;
                }
                catch (System.Exception ex)
                {
                    SdkManager.LogUtils.SdkLog(this, $"Error while starting the pairing:\n{ex}");
                }
            });
        }

        HearingAidListener HearingAidListenerInstance { get; set; }

        class HearingAidListener : Java.Lang.Object, IHearingAidListener
        {
            readonly BelmerexPairer Pairer;

            internal HearingAidListener(BelmerexPairer pairer)
            {
                Pairer = pairer;
            }

            public void HearingAidPairingStateChanged(HearingAid hearingAid, Com.Belmerex.Sdk.Modules.PairingState state, SDKError error)
            {
                LogUtils.SdkLog(this, $"hearing aid side: {hearingAid.Side} pairingstate {state} error {ObjectDumper.Dump(error)}");
                // Only None and Failed are mapped; every other vendor pairing state leaves
                // Pairer.State unchanged, and completion comes from the connection callback
                // instead.
                var pairingState = state.ToEnum();
                switch (pairingState)
                {
                    case PairingStateEnum.None:
                        Pairer.State = SdkManager.PairingState.PairingStarted;
                        break;
                    case PairingStateEnum.Failed:
                        Pairer.State = SdkManager.PairingState.PairingFailed;
                        break;
                }
            }

            public void HearingAidConnectionStateChanged(HearingAid hearingAid, Com.Belmerex.Sdk.Modules.ConnectionState state, SDKError error)
            {
                LogUtils.SdkLog(this, $"hearing aid side: {hearingAid?.Side} connectionstate {state} error {ObjectDumper.Dump(error)}");
                var connectionState = state.ToEnum();
                // Only Connecting, Failed and Connected are acted on; other connection states are
                // only logged.
                switch (connectionState)
                {
                    case ConnectionStateEnum.Connecting:
                        Pairer.State = SdkManager.PairingState.PairingStarted;
                        break;
                    case ConnectionStateEnum.Failed:
                        Pairer.State = SdkManager.PairingState.PairingFailed;
                        break;
                    case ConnectionStateEnum.Connected:
                        lock (this)
                        {
                            // lock in order to fix bug whereby both devices were reporting Ready
                            var server = hearingAid.Side.ToEnum() == HearingAidSideEnum.Right;
                            // The right aid is passed as true and any other side as false; the
                            // base pairer's answer decides whether this connection completes the
                            // pairing.
                            var pairingState = Pairer.GetPairingStateForPairingCompleted(server);
                            if (pairingState == SdkManager.PairingState.PairingCompleted)
                            {
                                // Must persist at the time of successfull pairing, if it fails to persist, it will not work till you pair again
                                BelmerexManufacturer.Api.PersistHearingAidPair(Pairer.HearingSystem.System);
                                // Just because the private setter will not save!
                                SDKManager.Instance.PairedDevice = Pairer.HearingSystem;
                            }

                            // The computed state is assigned even when pairing is not yet
                            // complete; on completion this happens after the pair is persisted and
                            // stored on the manager.
                            Pairer.State = pairingState;

                        }
                        break;
                }
            }

            /// <summary>
            /// This callback and the ones after it log the aid's side only and leave the pairing
            /// state untouched.
            /// </summary>
            public void HearingAidActiveProgramChanged(HearingAid hearingAid, HearingAidProgram activeProgram)
            {
                LogUtils.SdkLog(this, $"hearing aid side: {hearingAid.Side}");
            }

            public void HearingAidMainVolumeChanged(HearingAid hearingAid, Integer volume)
            {
                LogUtils.SdkLog(this, $"hearing aid side: {hearingAid.Side}");
            }

            public void HearingAidMainVolumeRangeChanged(HearingAid hearingAid, IntRange range)
            {
                LogUtils.SdkLog(this, $"hearing aid side: {hearingAid.Side}");
            }

            public void HearingAidMicMuteChanged(HearingAid hearingAid, Boolean isMute)
            {
                LogUtils.SdkLog(this, $"hearing aid side: {hearingAid.Side}");
            }

            public void HearingAidProgramListChanged(HearingAid hearingAid, System.Collections.Generic.IList<HearingAidProgram> programs)
            {
                LogUtils.SdkLog(this, $"hearing aid side: {hearingAid.Side}");
            }

            public void HearingAidStreamingMuteChanged(HearingAid hearingAid, Boolean isMute)
            {
                LogUtils.SdkLog(this, $"hearing aid side: {hearingAid.Side}");
            }

            public void HearingAidStreamingStateChanged(HearingAid hearingAid, Com.Belmerex.Blegenericmodule.Models.StreamingState state, SDKError error)
            {
                LogUtils.SdkLog(this, $"hearing aid side: {hearingAid.Side}");
            }

            public void HearingAidStreamingVolumeChanged(HearingAid hearingAid, Integer volume)
            {
                LogUtils.SdkLog(this, $"hearing aid side: {hearingAid.Side}");
            }

            public void HearingAidStreamingVolumeRangeChanged(HearingAid hearingAid, IntRange rage)
            {
                LogUtils.SdkLog(this, $"hearing aid side: {hearingAid.Side}");
            }

            /// <summary>
            /// Logs the reported battery level in addition to the side; nothing is stored.
            /// </summary>
            public void HearingAidBatteryLevelChanged(HearingAid hearingAid, Integer level)
            {
                LogUtils.SdkLog(this, $"hearing aid side: {hearingAid.Side} battery level: {level}");
            }

            public void UptimeSinceLastFittingSupportDetermined(HearingAid hearingAid, Boolean isSupported)
            {
                LogUtils.SdkLog(this, $"hearing aid side: {hearingAid.Side} is usage supported: {isSupported}");
            }
        }
    }
}
