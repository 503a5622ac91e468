/*
 * Shows the charge of the left and right hearing aids in two circular power views, plus a homepage
 * text. Lookup and binding happen in OnCreateView on the view returned by the base class, after
 * Vm.Init(PageType.Home). Each side's battery level feeds both Progress and PowerProgress, and
 * HasLeft or HasRight decides whether that side's view is shown.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Telriria.Droid.Base;
using Telriria.Droid.Views;
using Telriria.ViewModels.ControlCenter;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;

namespace Telriria.Droid.Fragments.Home
{
	public class HomeHaCharchingFragment : BaseFragment<HaChargingViewModel>
	{
		CircularPowerView circularPowerLeft;
		CircularPowerView circularPowerRight;
		TextView text;

		public static HomeHaCharchingFragment NewInstance() => new HomeHaCharchingFragment { Arguments = new Bundle() };

		protected override int LayoutResource => Resource.Layout.layoutHaCharging;

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = base.OnCreateView(inflater, container, savedInstanceState);
			// Initialized before the bindings are made, so they start from the Home page values.
			Vm.Init(PageType.Home);
			circularPowerLeft = view.FindViewById<CircularPowerView>(Resource.Id.circularLeft);
			circularPowerRight = view.FindViewById<CircularPowerView>(Resource.Id.circularRight);
			text = view.FindViewById<TextView>(Resource.Id.text);


			// One-way, so the text follows later changes; the HTML is converted to formatted text.
			AddBinding(() => Vm.TextHomepage, () => text.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);

			// The same level is bound again to PowerProgress below, so each circular view receives
			// it twice, once per property.
			AddBinding(() => Vm.LevelbatteryLeft, () => circularPowerLeft.Progress);
			AddBinding(() => Vm.LevelbatteryRight, () => circularPowerRight.Progress);

			AddBinding(() => Vm.TextRight, () => circularPowerRight.PowerProgressSide);
			AddBinding(() => Vm.TextLeft, () => circularPowerLeft.PowerProgressSide);

			AddBinding(() => Vm.LevelbatteryRight, () => circularPowerRight.PowerProgress);
			AddBinding(() => Vm.LevelbatteryLeft, () => circularPowerLeft.PowerProgress);

			// BoolToVisibilityConverter turns the presence flag into a visibility, hiding the view
			// for a missing side.
			AddBinding(() => Vm.HasRight, circularPowerRight, () => circularPowerRight.Visibility).ConvertSourceToTarget(BoolToVisibilityConverter);
			AddBinding(() => Vm.HasLeft, circularPowerLeft, () => circularPowerLeft.Visibility).ConvertSourceToTarget(BoolToVisibilityConverter);

			return view;
		}

	}
}
