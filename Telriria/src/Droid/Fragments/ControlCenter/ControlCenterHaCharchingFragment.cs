/*
 * Shows a charging screen for left and right devices. Vm.Init prepares the HaChargingViewModel for
 * the control center, and bindings carry its texts, per-side battery levels and side visibility
 * into two CircularPowerView widgets and the text views. The close button and the view model's
 * closePage event both leave the screen through ParentMainFragment.OnBackPressed.
 */
using System;
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using Telriria.Droid.Views;
using Telriria.ViewModels;
using Android.OS;
using Android.Support.Constraints;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Telriria.ViewModels.ControlCenter;

namespace Telriria.Droid.Fragments.ControlCenter
{
    public class ControlCenterHaCharchingFragment : BaseFragment<HaChargingViewModel>
    {
        private CircularPowerView circularPowerLeft;
        private CircularPowerView circularPowerRight;
        private TextView title;
        private TextView text;
        private Button close;

        public static ControlCenterHaCharchingFragment NewInstance()
        {
            var controlCenterHaCharchingFragment = new ControlCenterHaCharchingFragment {
                Arguments = new Bundle()
            };
            return controlCenterHaCharchingFragment;
        }

        protected override int LayoutResource => Resource.Layout.fragment_cc_charging;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            var view = base.OnCreateView(inflater, container, savedInstanceState);
            // Init runs before any binding is created, so the bindings first read the values as
            // they are after Init.
            this.Vm.Init(PageType.ControlCenter);
            circularPowerLeft = view.FindViewById<CircularPowerView>(Resource.Id.circularPowerLeft);
            circularPowerRight = view.FindViewById<CircularPowerView>(Resource.Id.circularPowerRight);
            title = view.FindViewById<TextView>(Resource.Id.title);
            text = view.FindViewById<TextView>(Resource.Id.textHaCharging);
            close = view.FindViewById<Button>(Resource.Id.btnWnecessary);
            close.Click += (sender, e) =>
            {
                // Does nothing when there is no parent main fragment.
                ParentMainFragment?.OnBackPressed();
            };
            // The handler unsubscribes itself after closing, and OnDestroyView unsubscribes again;
            // removing a delegate that is not attached has no effect on a C# event.
            Vm.closePage += Vm_ClosePage;

            // Each text is converted from HTML and set as formatted text, updating whenever the
            // view model changes it.
            this.AddBinding(() => Vm.ButtonText, () => close.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.TitleText, () => title.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.TextDescription, () => text.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);

            // Each side's battery level feeds both Progress and PowerProgress of its
            // CircularPowerView.
            this.AddBinding(() => Vm.LevelbatteryLeft, () => circularPowerLeft.Progress, BindingMode.OneWay);
            this.AddBinding(() => Vm.LevelbatteryRight, () => circularPowerRight.Progress, BindingMode.OneWay);

            this.AddBinding(() => Vm.TextRight, () => circularPowerRight.PowerProgressSide, BindingMode.OneWay);
            this.AddBinding(() => Vm.TextLeft, () => circularPowerLeft.PowerProgressSide, BindingMode.OneWay);


            this.AddBinding(() => Vm.LevelbatteryRight, () => circularPowerRight.PowerProgress, BindingMode.OneWay);
            this.AddBinding(() => Vm.LevelbatteryLeft, () => circularPowerLeft.PowerProgress, BindingMode.OneWay);

            // A side's circle is visible only while the matching HasRight or HasLeft flag is true.
            this.AddBinding(()
                     => Vm.HasRight, circularPowerRight, ()
                     => circularPowerRight.Visibility, BindingMode.OneWay).ConvertSourceToTarget(BoolToVisibilityConverter);
            this.AddBinding(()
                     => Vm.HasLeft, circularPowerLeft, ()
                     => circularPowerLeft.Visibility, BindingMode.OneWay).ConvertSourceToTarget(BoolToVisibilityConverter);


            return view;
        }

        private void Vm_ClosePage()
        {
            ParentMainFragment?.OnBackPressed();
            Vm.closePage -= Vm_ClosePage;
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            Vm.closePage -= Vm_ClosePage;

        }
    }
}
