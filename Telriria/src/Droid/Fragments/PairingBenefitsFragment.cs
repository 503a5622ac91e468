/*
 * Shows the benefits of pairing before the user pairs. Six labels are bound one way through
 * HtmlToTextConverter, so the view model's strings can carry HTML markup. The pair button calls
 * PairAction. The underlined skip text calls SkipAction and then sends the parent main fragment
 * back.
 */
using Telriria.Droid.Base;
using Telriria.ViewModels;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;

namespace Telriria.Droid.Fragments
{
    public class PairingBenefitsFragment : BaseFragment<PairingBenefitsViewModel>
    {
        private AppCompatTextView text1, text2, text3, title, skip;
        private Button button;
        protected override int LayoutResource => Resource.Layout.fragment_pairing_benefits;

        public static PairingBenefitsFragment NewInstance()
        {
            return new PairingBenefitsFragment { Arguments = new Bundle() };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            text1 = view.FindViewById<AppCompatTextView>(Resource.Id.text1);
            text2 = view.FindViewById<AppCompatTextView>(Resource.Id.text2);
            text3 = view.FindViewById<AppCompatTextView>(Resource.Id.text3);
            title = view.FindViewById<AppCompatTextView>(Resource.Id.title);
            skip = view.FindViewById<AppCompatTextView>(Resource.Id.skip);
            // OR-ing the flag adds the underline and keeps any paint flags already set on the
            // text.
            skip.PaintFlags |= Android.Graphics.PaintFlags.UnderlineText;
            button = view.FindViewById<Button>(Resource.Id.button);

            this.AddBinding(() => Vm.MainTitle, () => title.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.TrackLabel, () => text1.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.ProgramsLabel, () => text2.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.ControlsLabel, () => text3.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.PairButtonLabel, () => button.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.SkipButtonLabel, () => skip.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);

            button.Click += (sender, e) =>
            {
                Vm.PairAction();
            };

            skip.Click += (sender, e) =>
            {
                Vm.SkipAction();
                // After SkipAction, the parent fragment handles back to leave this screen; if
                // there is no parent fragment, nothing further happens.
                ParentMainFragment?.OnBackPressed();
            };
        }

        /// <summary>
        /// Returns false and skips the base back handling.
        /// </summary>
        public override bool OnBackPressed()
        {
            return false;
        }
    }
}
