/*
 * Shows a page for when usage tracking isn't enabled: the title, message and button text come from
 * the view model as HTML converted to formatted text, and tapping the button runs the view model's
 * booking command.
 */
using Android.Views;
using Telriria.Droid.Base;
using Telriria.ViewModels.HomePage.Usage;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;

namespace Telriria.Droid.Fragments.Home
{
    public class HearingAidUsageNotAvaibleFragment : BaseFragment<UsageNotEnabledViewModel>
    {
        protected override int LayoutResource => Resource.Layout.layoutFragmentNotEnabled;

        public static HearingAidUsageNotAvaibleFragment NewInstance() => new HearingAidUsageNotAvaibleFragment { Arguments = new Android.OS.Bundle() };

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var title = view.FindViewById<TextView>(Resource.Id.section_label);
            var description = view.FindViewById<TextView>(Resource.Id.progress_reward_text);
            var action = view.FindViewById<TextView>(Resource.Id.action);
            
            // The title is read once; the message and button text use the default mode and follow
            // later changes.
            AddBinding(() => Vm.UsageTitle, title, () => title.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);
            AddBinding(() => Vm.MessageText, description, () => description.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            AddBinding(() => Vm.BookAppointmentButtonText, action, () => action.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
			// Ties the TextView's Click event to the view model command, so tapping runs it.
			action.SetCommand("Click", Vm.BookAappointmentButtonCommand);
        }
    }
}
