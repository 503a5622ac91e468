/*
 * Binds a VolumeSeekBarController's left, right and master controls to the streamer properties of
 * a ControlCenterViewModel. The constructor forwards everything to the base class, and Init stores
 * the view model and then creates the bindings. Volumes and mute switches are two-way, labels are
 * copied once, and limits and enabled states flow one-way from the view model. No split-button or
 * split-toggle binding is made, so the split state reaches the controller only one-way through
 * StreamerVolumeState.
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
    public class StreamerVolumeController : VolumeSeekBarController
    {
        /// <summary>
        /// Forwards every argument unchanged to the base, and the controller stays unbound until
        /// Init is called.
        /// </summary>
        public StreamerVolumeController(string tag, View rootLayout, string title, int seekbarMax, HearingSystemFittingConfiguration fittingConfiguration, bool isFromWidget, TelririaVolumeControlState initialState = TelririaVolumeControlState.Default, Activity activity = null) : base(tag, rootLayout, title, seekbarMax, fittingConfiguration, isFromWidget, initialState, activity)
        {

        }

        /// <summary>
        /// Source object for every binding in Init. It is unset until Init assigns it.
        /// </summary>
        ControlCenterViewModel vm { get; set; }

        public void Init(ControlCenterViewModel controlCenterViewModel)
        {
            // Assigned first because every source expression below reads through vm.
            vm = controlCenterViewModel;

            // OneTime copies each label once through HtmlToTextConverter, so later view-model
            // label changes do not reach the view.
            this.AddBinding(() => vm.LabelLeft, LabelLeft, () => this.LabelLeft.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(MvvmConverters.HtmlToTextConverter);
            this.AddBinding(() => vm.LabelRight, LabelRight, () => this.LabelRight.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(MvvmConverters.HtmlToTextConverter);
            // Two-way, so dragging a seekbar updates the streamer volume on the view model and a
            // view-model change moves the seekbar.
            this.AddBinding(() => vm.StreamerVolumeLeft, this, () => this.Left, BindingMode.TwoWay);
            this.AddBinding(() => vm.StreamerVolumeRight, this, () => this.Right, BindingMode.TwoWay);
            this.AddBinding(() => vm.StreamerVolumeMaster, this, () => this.Master, BindingMode.TwoWay);
            this.AddBinding(() => vm.StreamerVolumeMinMaster, SeekbarMaster, () => this.SeekbarMaster.MinAvailable, BindingMode.OneWay);
            // One-way only: the controller follows StreamerVolumeState, but nothing here writes a
            // state change back.
            this.AddBinding(() => vm.StreamerVolumeState, this, () => this.VolumeState, BindingMode.OneWay);
            this.AddBinding(() => vm.IsStreamerLeftMute, CheckboxMuteLeft, () => this.CheckboxMuteLeft.Checked, BindingMode.TwoWay);
            this.AddBinding(() => vm.IsStreamerRightMute, CheckboxMuteRight, () => this.CheckboxMuteRight.Checked, BindingMode.TwoWay);
            this.AddBinding(() => vm.IsStreamerMasterMute, CheckboxMuteMaster, () => this.CheckboxMuteMaster.Checked, BindingMode.TwoWay);
            this.AddBinding(() => vm.IsStreamerVolumeLeftEnabled, SeekbarLeft, () => this.SeekbarLeft.Enabled, BindingMode.OneWay);
            this.AddBinding(() => vm.IsStreamerVolumeRightEnabled, SeekbarRight, () => this.SeekbarRight.Enabled, BindingMode.OneWay);
            this.AddBinding(() => vm.IsStreamerVolumeMasterEnabled, SeekbarMaster, () => this.SeekbarMaster.Enabled, BindingMode.OneWay);
            // The mute flag bound two-way to the switch above also sets the label's Enabled
            // through InvertedBoolConverter. Toggling the left switch thus changes
            // IsStreamerLeftMute, which in turn updates LabelLeft.Enabled.
            this.AddBinding(() => vm.IsStreamerLeftMute, LabelLeft, () => this.LabelLeft.Enabled, BindingMode.OneWay).ConvertSourceToTarget(MvvmConverters.InvertedBoolConverter);
            this.AddBinding(() => vm.IsStreamerRightMute, LabelRight, () => this.LabelRight.Enabled, BindingMode.OneWay).ConvertSourceToTarget(MvvmConverters.InvertedBoolConverter);
            this.AddBinding(() => vm.AreStreamerLeftAndRightSpecular, this, () => this.AreLeftAndRightSpecular, BindingMode.OneWay);
            // All three seekbars take the same maximum, so left, right and master share one scale.
            this.AddBinding(() => vm.StreamerMaxVolume, SeekbarLeft, () => this.SeekbarLeft.Max, BindingMode.OneWay);
            this.AddBinding(() => vm.StreamerMaxVolume, SeekbarRight, () => this.SeekbarRight.Max, BindingMode.OneWay);
            this.AddBinding(() => vm.StreamerMaxVolume, SeekbarMaster, () => this.SeekbarMaster.Max, BindingMode.OneWay);
            // One flag enables all three mute switches together. When it is false, none of the
            // switches is enabled.
            this.AddBinding(() => vm.StreamerHasMuteFunction, CheckboxMuteLeft, () => this.CheckboxMuteLeft.Enabled, BindingMode.OneWay);
            this.AddBinding(() => vm.StreamerHasMuteFunction, CheckboxMuteRight, () => this.CheckboxMuteRight.Enabled, BindingMode.OneWay);
            this.AddBinding(() => vm.StreamerHasMuteFunction, CheckboxMuteMaster, () => CheckboxMuteMaster.Enabled, BindingMode.OneWay);
        }
    }
}
