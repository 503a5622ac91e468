/*
 * Connects a VolumeSeekBarController's left, right and master controls to the hearing-aid
 * properties of a ControlCenterWidgetViewModel. The constructor only forwards to the base class,
 * and Init must then be called once with the view model to create the bindings. Volumes, mute
 * switches and the split toggle are bound two-way, so user input flows back to the view model.
 * Labels, limits and enabled states flow only from the view model to the controls.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Telriria.Droid.Helpers;
using Telriria.ViewModels;
using GalaSoft.MvvmLight.Helpers;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Views;
using Newtonsoft.Json;
using SdkManager;
using System.Linq;
using System.Linq.Expressions;
using CheckBox = Android.Support.V7.Widget.SwitchCompat;
using TextView = Android.Widget.TextView;

namespace Telriria.Droid.Controllers
{
    public class HearingAidVolumeController : VolumeSeekBarController
    {
        /// <summary>
        /// Passes every argument to the base unchanged, and no bindings exist until Init runs.
        /// </summary>
        public HearingAidVolumeController(string tag, View rootLayout, string title, int seekbarMax, HearingSystemFittingConfiguration fittingConfiguration, bool isFromWidget, TelririaVolumeControlState initialState = TelririaVolumeControlState.Default, Activity activity = null) : base(tag, rootLayout, title, seekbarMax, fittingConfiguration, isFromWidget, initialState, activity)
        { }

        /// <summary>
        /// Holds the object that every source expression in Init reads through. It stays unset
        /// until Init assigns it, before any binding is created.
        /// </summary>
        ControlCenterWidgetViewModel vm { get; set; }

        public void Init(ControlCenterWidgetViewModel controlCenterWidget)
        {
            vm = controlCenterWidget;

            this.AddBinding(() => vm.HasSplitButton, () => this.HasSplitButton, BindingMode.OneWay);
            // OneTime copies the label once, through HtmlToTextConverter into TextFormatted, so
            // later label changes on the view model are not shown.
            this.AddBinding(() => vm.LabelLeft, LabelLeft, () => this.LabelLeft.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(MvvmConverters.HtmlToTextConverter);
            this.AddBinding(() => vm.LabelRight, LabelRight, () => this.LabelRight.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(MvvmConverters.HtmlToTextConverter);
            // Two-way binding means moving a seekbar writes back to the view model, and a
            // view-model change moves the control.
            this.AddBinding(() => vm.HearingAidVolumeLeft, this, () => this.Left, BindingMode.TwoWay);
            this.AddBinding(() => vm.HearingAidVolumeRight, this, () => this.Right, BindingMode.TwoWay);
            this.AddBinding(() => vm.HearingAidVolumeMaster, this, () => this.Master, BindingMode.TwoWay);
            // Only the master seekbar gets a lower bound through MinAvailable.
            this.AddBinding(() => vm.HearingAidVolumeMinMaster, SeekbarMaster, () => this.SeekbarMaster.MinAvailable, BindingMode.OneWay);
            this.AddBinding(() => vm.VolumeState, this, () => this.VolumeState, BindingMode.OneWay);
            this.AddBinding(() => vm.IsHearingAidLeftMute, CheckboxMuteLeft, () => this.CheckboxMuteLeft.Checked, BindingMode.TwoWay);
            this.AddBinding(() => vm.IsHearingAidRightMute, CheckboxMuteRight, () => this.CheckboxMuteRight.Checked, BindingMode.TwoWay);
            this.AddBinding(() => vm.IsHearingAidMasterMute, CheckboxMuteMaster, () => this.CheckboxMuteMaster.Checked, BindingMode.TwoWay);
            this.AddBinding(() => vm.IsHearingAidVolumeLeftEnabled, SeekbarLeft, () => this.SeekbarLeft.Enabled, BindingMode.OneWay);
            this.AddBinding(() => vm.IsHearingAidVolumeRightEnabled, SeekbarRight, () => this.SeekbarRight.Enabled, BindingMode.OneWay);
            this.AddBinding(() => vm.IsHearingAidVolumeMasterEnabled, SeekbarMaster, () => this.SeekbarMaster.Enabled, BindingMode.OneWay);
            // The mute flag that drives the switch two-way above also sets the label's Enabled
            // through InvertedBoolConverter. Checking the left switch therefore writes
            // IsHearingAidLeftMute, which then updates LabelLeft.Enabled.
            this.AddBinding(() => vm.IsHearingAidLeftMute, LabelLeft, () => this.LabelLeft.Enabled, BindingMode.OneWay).ConvertSourceToTarget(MvvmConverters.InvertedBoolConverter);
            this.AddBinding(() => vm.IsHearingAidRightMute, LabelRight, () => this.LabelRight.Enabled, BindingMode.OneWay).ConvertSourceToTarget(MvvmConverters.InvertedBoolConverter);
            this.AddBinding(() => vm.AreHearingAidLeftAndRightSpecular, this, () => this.AreLeftAndRightSpecular, BindingMode.OneWay);
            // One maximum feeds all three seekbars, so they share a single scale.
            this.AddBinding(() => vm.HearingAidMaxVolume, SeekbarLeft, () => this.SeekbarLeft.Max, BindingMode.OneWay);
            this.AddBinding(() => vm.HearingAidMaxVolume, SeekbarRight, () => this.SeekbarRight.Max, BindingMode.OneWay);
            this.AddBinding(() => vm.HearingAidMaxVolume, SeekbarMaster, () => this.SeekbarMaster.Max, BindingMode.OneWay);
            this.AddBinding(() => vm.HearingAidHasMuteFunction, CheckboxMuteLeft, () => this.CheckboxMuteLeft.Enabled, BindingMode.OneWay);
            this.AddBinding(() => vm.HearingAidHasMuteFunction, CheckboxMuteRight, () => this.CheckboxMuteRight.Enabled, BindingMode.OneWay);
            this.AddBinding(() => vm.HearingAidHasMuteFunction, CheckboxMuteMaster, () => this.CheckboxMuteMaster.Enabled, BindingMode.OneWay);
            // The split toggle is two-way. Checked comes from VolumeState through
            // VolumeStateToBoolConverter, and user toggles go back through
            // BoolToVolumeStateConverter.
            this.AddBinding(() => vm.VolumeState, ToggleSplit, () => this.ToggleSplit.Checked, BindingMode.TwoWay).ConvertSourceToTarget(VolumeStateToBoolConverter).ConvertTargetToSource(BoolToVolumeStateConverter);
        }
    }
}
