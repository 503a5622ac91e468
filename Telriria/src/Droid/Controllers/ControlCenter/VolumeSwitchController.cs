/*
 * Connects the control center's volume switch and its label to a ControlCenterViewModel. The
 * constructor finds both views in the root layout, and Init then stores the view model and adds
 * the bindings.
 */
using System.Linq.Expressions;
using Telriria.Droid.Helpers;
using Telriria.Helpers;
using Telriria.ViewModels;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;

namespace Telriria.Droid.Controllers.ControlCenter{
    public class VolumeSwitchController : ObservableObjectWithBindings
    {
        View RootView;
        Fragment parentFrag;
        public TextView SwitchLabel;
        public Switch VolumeSwitch;

        public VolumeSwitchController(View rootLayout, Fragment frag){            
            this.RootView = rootLayout;
            this.parentFrag = frag;

            this.SwitchLabel = this.RootView.FindViewById<TextView>(Resource.Id.viewcontrolcenter_label_volume);
            this.VolumeSwitch = this.RootView.FindViewById<Switch>(Resource.Id.viewcontrolcenter_switch_volume);            
        }

        ControlCenterViewModel vm { get; set; }
        public void Init(ControlCenterViewModel controlCenterViewModel)
        {
            this.vm = controlCenterViewModel;
            // OneTime binding: the label's text is converted from HTML once, so later changes to
            // LabelAdaptiveVolume do not update it.
            this.AddBinding(() => this.vm.LabelAdaptiveVolume, this.SwitchLabel, () => this.SwitchLabel.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(MvvmConverters.HtmlToTextConverter);
            // TwoWay binding: toggling the switch writes HearingAidAdaptiveStreamerActive back to
            // the view model, and changes in the view model move the switch.
            this.AddBinding(() => this.vm.HearingAidAdaptiveStreamerActive, this.VolumeSwitch, () => this.VolumeSwitch.Checked, BindingMode.TwoWay);
        }
    }
}
