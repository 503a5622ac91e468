/*
 * Converts volume between a device's native range and a normalized UI scale, shifting both to
 * start at zero before scaling. GetVolume reads NativeVolume and scales it down. SetVolume scales
 * a UI value up through NormalizeValueFromUiToSdk and writes it only when it differs from the
 * current value. Both give a neutral result when the native span is zero or the system is
 * disconnected.
 */
using System;
using SdkManager.Mvvm;

namespace SdkManager
{
    public abstract class BaseVolumeCalculator : SdkObservableObject
    {
        protected readonly BaseHearingSystem System;
        protected abstract int NativeVolume { get; set; }
        protected abstract int NativeMinVolume { get; }
        protected abstract int NativeMaxVolume { get; }
        protected virtual int NormalizedMaxVolume => 10;
        public virtual int NormalizedMinVolume => 0;

        protected string Tag { get; set; }

        protected BaseVolumeCalculator(BaseHearingSystem system)
        {
            System = system;
        }

        private int NativeMaxVolumeCorrected => NativeMaxVolume - NativeMinVolume;
        private int NormalizedMaxVolumeCorrected => NormalizedMaxVolume - NormalizedMinVolume;
        /// <summary>
        /// This is the number of UI steps in use. If the native range has fewer steps than the UI
        /// scale, such as native 0..3 against UI 0..10, the scale shrinks to 3, so each UI step
        /// maps to one native step.
        /// </summary>
        private int CombinedMaxVolumeCorrected => Math.Min(NativeMaxVolumeCorrected, NormalizedMaxVolumeCorrected);

        public int CombinedMaxVolume => Math.Min(NativeMaxVolumeCorrected, NormalizedMaxVolume);

        internal int GetVolume()
        {
            if (NativeMaxVolumeCorrected == 0)
                return 0;

            if (!System.IsConnected)
                return 0;

            // normalization
            decimal dividor = (decimal) NativeMaxVolumeCorrected/(decimal) CombinedMaxVolumeCorrected;
            int nativeValue = NativeVolume;
            // With native 0..255 and UI 0..10, dividor is 25.5, so native 128 becomes round(5.02)
            // = 5.
            int value = (int) Math.Round((nativeValue - NativeMinVolume)/dividor) + NormalizedMinVolume;

            LogUtils.SdkLog(this, $"[GetVolume] Volume: {Tag}\tValue: {value}\tNativeValue: {nativeValue}");

            return value;
        }

        internal bool SetVolume(int value)
        {
            int nativeValue;
            if(!NormalizeValueFromUiToSdk(value,out nativeValue))
                return false;

            // An unchanged value is not written, and the method returns false.
            if (NativeVolume == nativeValue)
                return false;

            LogUtils.SdkLog(this, $"[SetVolume] Volume: {Tag}\tValue: {value}\tNativeValue: {nativeValue}");
            NativeVolume = nativeValue;
            
            return true;
        }

        internal bool NormalizeValueFromUiToSdk(int value, out int normalizedValue)
        {
            // On every false return, the out value stays 0.
            normalizedValue = 0;

            if (NativeMaxVolumeCorrected == 0)
                return false;

            if (!System.IsConnected)
                return false;

            // normalization
            decimal dividor = (decimal) NativeMaxVolumeCorrected/(decimal) CombinedMaxVolumeCorrected;
            // This is the inverse of GetVolume: with dividor 25.5, UI 5 becomes round(127.5) =
            // 128. The result is capped at NativeMaxVolume but has no lower bound.
            int nativeValue = Math.Min((int) Math.Round((value - NormalizedMinVolume)*dividor) + NativeMinVolume, NativeMaxVolume);
            normalizedValue = nativeValue;
            return true;
        }
    }
}
