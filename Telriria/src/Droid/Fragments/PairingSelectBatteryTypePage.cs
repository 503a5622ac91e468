/*
 * Lets the user choose between two battery types by tapping one of two images. A tap writes the
 * choice into Vm.BatteryType. A source-only binding on that property calls
 * UpdateBatteryTypeSelection, which restyles the page from the current value. The view model is
 * initialised before any binding is created, and the continue button runs the view model's
 * ContinueButtonCommand.
 */
using GalaSoft.MvvmLight.Helpers;
using SdkManager;
using Android.OS;
using Telriria.Droid.Base;
using Telriria.ViewModels;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace Telriria.Droid.Fragments
{
    public class PairingSelectBatteryTypePage : BaseFragment<SelectHaBatteryTypeViewModel>
    {
        private ImageView ha_rechargeable;
        private ImageView ha_interchargeable;
        private ImageView ha_rechargeable_selected;
        private ImageView ha_interchargeable_selected;
        private TextView ha_rechargeable_text;
        private TextView ha_interchargeable_text;
        private TextView TitleTextView, TextTextView;
        private Button ContinueButton;
        protected override int LayoutResource => Resource.Layout.fragment_pairing_ha_battery_type;

        public static PairingSelectBatteryTypePage NewInstance()
        {
            return new PairingSelectBatteryTypePage { Arguments = new Bundle() };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            TitleTextView = view.FindViewById<TextView>(Resource.Id.Title);
            TextTextView = view.FindViewById<TextView>(Resource.Id.Text);
            ContinueButton = view.FindViewById<Button>(Resource.Id.ButtonAction);

            ha_rechargeable= view.FindViewById<ImageView>(Resource.Id.ha_rechargeable);
            ha_interchargeable = view.FindViewById<ImageView>(Resource.Id.ha_interchargeable);
            ha_rechargeable_selected = view.FindViewById<ImageView>(Resource.Id.ha_rechargeable_selected);
            ha_interchargeable_selected= view.FindViewById<ImageView>(Resource.Id.ha_interchargeable_selected);
            ha_rechargeable_text = view.FindViewById<TextView>(Resource.Id.ha_rechargeable_text);
            ha_interchargeable_text = view.FindViewById<TextView>(Resource.Id.ha_interchargeable_text);

            // Init runs before the bindings below, so the bindings start from the initialised
            // values.
            Vm.Init();

            AddBinding(() => Vm.TitleString, () => TitleTextView.TextFormatted, BindingMode.TwoWay)
                .ConvertSourceToTarget(HtmlToTextConverter);
            AddBinding(() => Vm.TextString, () => TextTextView.TextFormatted, BindingMode.TwoWay)
                .ConvertSourceToTarget(HtmlToTextConverter);
            AddBinding(() => Vm.TextHaInterchangeable, () => ha_interchargeable_text.TextFormatted, BindingMode.TwoWay)
                .ConvertSourceToTarget(HtmlToTextConverter);
            AddBinding(() => Vm.TextHaRechargeable, () => ha_rechargeable_text.TextFormatted, BindingMode.TwoWay)
                .ConvertSourceToTarget(HtmlToTextConverter);
            AddBinding(() => Vm.ButtonTextString, () => ContinueButton.TextFormatted, BindingMode.TwoWay)
                .ConvertSourceToTarget(HtmlToTextConverter);

            // No target view here: the binding only watches BatteryType and restyles the page each
            // time the source value changes, whether a tap here or the view model set it.
            AddBinding(() => Vm.BatteryType, BindingMode.TwoWay).WhenSourceChanges(() =>
            {
                UpdateBatteryTypeSelection();
            });

            // The taps only write the view model; all visual feedback comes from the BatteryType
            // binding above.
            ha_rechargeable.Click += (sender, e) => Vm.BatteryType = BatteryType.Rechargeable;
            ha_interchargeable.Click += (sender, e) => Vm.BatteryType = BatteryType.Interchargeable;

            // The command is attached to the Click event, so the command decides what happens on
            // Continue.
            ContinueButton.SetCommand("Click", Vm.ContinueButtonCommand);
        }

        /// <summary>
        /// Restyles the options and the continue button from Vm.BatteryType. None gives the outline
        /// button with teal text and returns early. Interchargeable and every other value highlight
        /// one option, dim the other to 0.3 opacity, and switch the button to the filled style with
        /// white text. For example, tapping the rechargeable image sets Rechargeable, takes the
        /// final branch, shows its marker and dims the interchargeable image and text.
        /// </summary>
        private void UpdateBatteryTypeSelection()
        {
            // The early return leaves the option images, texts and markers as they were; only the
            // button is restyled.
            if (Vm.BatteryType == BatteryType.None)
            {
                ContinueButton.Background=Resources.GetDrawable(Resource.Drawable.action_button_magenta);
                ContinueButton.SetTextColor(Activity.Resources.GetColor(Resource.Color.teal_blue_nevada));
                return;
            }
            else if (Vm.BatteryType == BatteryType.Interchargeable)
            {
                // The chosen option gets full opacity and its marker; the other option is dimmed
                // and its marker hidden.
                ha_interchargeable_selected.Visibility = ViewStates.Visible;
                ha_interchargeable_text.Alpha = 1f;
                ha_interchargeable.Alpha = 1f;
                ha_rechargeable_text.Alpha = 0.3f;
                ha_rechargeable.Alpha = 0.3f;
                ha_rechargeable_selected.Visibility = ViewStates.Invisible;
            }
            else
            {
                // Covers Rechargeable and any value other than None and Interchargeable.
                ha_rechargeable_selected.Visibility = ViewStates.Visible;
                ha_rechargeable_text.Alpha = 1f;
                ha_rechargeable.Alpha = 1f;
                ha_interchargeable_text.Alpha = 0.3f;
                ha_interchargeable.Alpha = 0.3f;
                ha_interchargeable_selected.Visibility = ViewStates.Invisible;
            }

            // Reached only when a type is chosen, so the filled button marks that the user can
            // continue.
            ContinueButton.Background=Resources.GetDrawable(Resource.Drawable.action_button_magenta_filled);
            ContinueButton.SetTextColor(Activity.Resources.GetColor(Resource.Color.white));
        }
    }
}
