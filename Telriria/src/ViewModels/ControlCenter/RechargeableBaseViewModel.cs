/*
 * Shared base for charging screens. It tracks which sides have an internal rechargeable battery
 * and their charge levels, and derives the lower level and a combined summary text. Init computes
 * side visibility, hooks device property changes and binds the device's battery percentages, so
 * level changes flow through ChangedPrecentageLeft or ChangedPrecentageRight into CheckLeftRight.
 * Bindings on HasLeft and HasRight recompute HasLeftOrRight and refresh both levels whenever
 * visibility changes.
 */
using System;
using System.ComponentModel;
using Xamarin.Essentials;
using Telriria.Helpers;
using GalaSoft.MvvmLight.Helpers;
using SdkManager;

namespace Telriria.ViewModels.ControlCenter
{
    public class RechargeableBaseViewModel : MyBaseViewModel
    {
        /// <summary>
        /// Charging is read from the pairing helper state, not from the battery data held here.
        /// </summary>
        public bool IsCharging => SDKManagerPairingHelper.Instance.State == SDKManagerPairingHelperState.HearingSystemConnectedWhileCharging;

        public int _LevelbatteryLeft;
        public int LevelbatteryLeft
        {
            get => _LevelbatteryLeft;
            set => Set(() => LevelbatteryLeft, ref _LevelbatteryLeft, value);
        }

        public int _LevelbatteryRight;
        public int LevelbatteryRight
        {
            get => _LevelbatteryRight;
            set => Set(() => LevelbatteryRight, ref _LevelbatteryRight, value);
        }

        public bool _IsCouple;
        public bool _HasRight;
        public bool HasRight
        {
            get => _HasRight;
            set => Set(() => HasRight, ref _HasRight, value);
        }

        public bool _HasLeft;
        public bool HasLeft
        {
            get => _HasLeft;
            set => Set(() => HasLeft, ref _HasLeft, value);
        }

        private bool _hasLeftOrRight;
        public bool HasLeftOrRight
        {
            get => _hasLeftOrRight;
            set => Set(() => HasLeftOrRight, ref _hasLeftOrRight, value);
        }

        private int _lowerPercentage;
        public int LowerPercentage
        {
            get => _lowerPercentage;
            set => Set(() => LowerPercentage, ref _lowerPercentage, value);
        }

        private string _textBothPrecentage;
        public string TextBothPrecentage
        {
            get => _textBothPrecentage;
            set => Set(() => TextBothPrecentage, ref _textBothPrecentage, value);
        }

        /// <summary>
        /// True only for a twin fitting; false when no device is paired.
        /// </summary>
        public bool IsCouple => SDKManager.Instance.PairedDevice?.FittingConfiguration == HearingSystemFittingConfiguration.Twin;

        public void Init()
        {
            HasLeft = GetLeftVisibility();
            HasRight = GetRightVisibility();

            // Existing bindings are dropped before the new ones are added below.
            DetachBindings();
            if (SDKManager.Instance.PairedDevice != null)
            {
                // Removing before adding keeps a single subscription when Init runs more than
                // once; removing a handler that is not attached does nothing.
                SDKManager.Instance.PairedDevice.PropertyChanged -= PairedDevice_PropertyChanged;
                SDKManager.Instance.PairedDevice.PropertyChanged += PairedDevice_PropertyChanged;

                this.AddBinding(() => SDKManager.Instance.PairedDevice.LeftBatteryInfo.LevelPercentage, BindingMode.OneWay).WhenSourceChanges(ChangedPrecentageLeft);

                this.AddBinding(() => SDKManager.Instance.PairedDevice.RightBatteryInfo.LevelPercentage, BindingMode.OneWay).WhenSourceChanges(ChangedPrecentageRight);
            }

            this.AddBinding(() => HasLeft, BindingMode.OneWay).WhenSourceChanges(SetHasLeftOrRight);
            this.AddBinding(() => HasRight, BindingMode.OneWay).WhenSourceChanges(SetHasLeftOrRight);
        }

        void PairedDevice_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Visibility is refreshed on device property changes only on iOS.
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                HasLeft = GetLeftVisibility();
                HasRight = GetRightVisibility();
            }
        }

        /// <summary>
        /// A side is visible only if the device has it and its battery is the internal rechargeable
        /// type. With no paired device, both methods return false.
        /// </summary>
        public static bool GetRightVisibility() => (SDKManager.Instance.PairedDevice?.HasRight ?? false) && (SDKManager.Instance.PairedDevice?.RightBatteryInfo?.Type == BatteryType.InternalRechargeableBattery);
        public static bool GetLeftVisibility() => (SDKManager.Instance.PairedDevice?.HasLeft ?? false) && (SDKManager.Instance.PairedDevice?.LeftBatteryInfo?.Type == BatteryType.InternalRechargeableBattery);

        void SetHasLeftOrRight()
        {
            HasLeftOrRight = HasLeft || HasRight;

            ChangedPrecentageLeft();
            ChangedPrecentageRight();
        }

        void ChangedPrecentageLeft()
        {
            // A missing device or missing battery info gives level 0.
            LevelbatteryLeft = SDKManager.Instance.PairedDevice?.LeftBatteryInfo?.LevelPercentage ?? 0;
            CheckLeftRight();
        }

        void ChangedPrecentageRight()
        {
            LevelbatteryRight = SDKManager.Instance.PairedDevice?.RightBatteryInfo?.LevelPercentage ?? 0;
            CheckLeftRight();
        }

        void CheckLeftRight()
        {
            // For example, left 80 and right 65 give LowerPercentage 65 and the text CC_03 label,
            // 80%, CC_04 label, 65%. With only the left side present, the result is 80 and just
            // the left part of the text. With neither side, both values keep their previous
            // content.
            if (HasLeft && HasRight)
            {
                LowerPercentage = Math.Min(LevelbatteryRight, LevelbatteryLeft);

                TextBothPrecentage = LabelProvider.Get("CC_03") + ": " + LevelbatteryLeft + "% " + LabelProvider.Get("CC_04") + ": " + LevelbatteryRight + "%";
            }
            else if (HasLeft)
            {
                LowerPercentage = LevelbatteryLeft;
                TextBothPrecentage = LabelProvider.Get("CC_03") + ": " + LevelbatteryLeft + "%";
            }
            else if (HasRight)
            {
                LowerPercentage = LevelbatteryRight;
                TextBothPrecentage = LabelProvider.Get("CC_04") + ": " + LevelbatteryRight + "%";
            }
        }
    }
}
