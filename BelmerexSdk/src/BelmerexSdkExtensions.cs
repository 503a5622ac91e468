/*
 * Extension methods that call the hearing-aid controller and return a fallback instead of
 * throwing. The connection-state and scanning-state helpers catch only SDKError, log it with its
 * error code, and return BluetoothNotApplicable or Stopped. The volume range and level helpers
 * catch any exception without logging.
 */
using Com.Belmerex.Blegenericmodule.Ble;
using Com.Belmerex.Sdk.Modules;
using SdkManager;
using System;
using static Com.Belmerex.Sdk.Modules.ScanningState;

namespace Belmerex.Sdk
{
    public static class BelmerexSdkExtensions
    {
        public static ConnectionStateEnum GetConnectionStateForSideSafe(this IHearingAidController controller, HearingAidSide side)
        {
            try
            {
                // Exception types other than SDKError are not caught and reach the caller.
                return controller.GetConnectionStateForSide(side).ToEnum();
            }
            catch (SDKError e)
            {
                SdkManager.LogUtils.SdkLog(controller, string.Format("Error: {0} ErrorCode: {1}", e.Message, e.GetErrorCode()));
                return ConnectionStateEnum.BluetoothNotApplicable;
            }
        }

        public static IntRange GetMainVolumeRangeForSideSafe(this IHearingAidController hearingAidController, HearingAidSide Side)
        {
            try
            {
                return hearingAidController.GetMainVolumeRangeForSide(Side);
            }
            catch (Exception) { }
            // Null here means the range could not be read, so callers must handle a missing range.
            return null;
        }

        public static IntRange GetStreamingVolumeRangeForSideSafe(this IHearingAidController hearingAidController, HearingAidSide Side)
        {
            try
            {
                return hearingAidController.GetStreamingVolumeRangeForSide(Side);
            }
            catch (Exception) { }
            return null;
        }

        public static Java.Lang.Integer GetStreamingVolumeForSideSafe(this IHearingAidController hearingAidController, HearingAidSide Side)
        {
            try
            {
                return hearingAidController.GetStreamingVolumeForSide(Side);
            }
            catch (Exception) { }
            // A failed read reports a volume of 0, which looks the same as a real level of 0.
            return Java.Lang.Integer.ValueOf(0);
        }

        public static Java.Lang.Integer GetMainVolumeForSideSafe(this IHearingAidController hearingAidController, HearingAidSide Side)
        {
            try
            {
                return hearingAidController.GetMainVolumeForSide(Side);
            }
            catch (Exception) { }
            // Same 0 fallback, for the main volume.
            return Java.Lang.Integer.ValueOf(0);
        }

        public static ScanningState GetScanningStateSafe(this IHearingAidController controller)
        {
            try
            {
                return controller.ScanningState;
            }
            catch (SDKError e)
            {
                SdkManager.LogUtils.SdkLog(controller, string.Format("Error: {0} ErrorCode: {1}", e.Message, e.GetErrorCode()));
                // Stopped comes from the static import of ScanningState.
                return Stopped;
            }
        }
    }
}
