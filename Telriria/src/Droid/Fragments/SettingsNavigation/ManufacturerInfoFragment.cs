/*
 * Builds the manufacturer's regulatory page entirely from the view model: each text view is bound
 * to an HTML string that HtmlToTextConverter turns into formatted text, and boolean flags drive
 * the visibility of whole rows, labels and icons. The views are looked up first and then bound,
 * since the binding expressions read the fields. One text view, the link title, gets a click
 * handler that reads the link from the view model when tapped and opens it through a view intent.
 * No binding mode is passed here, so the library default applies instead of the one-time mode
 * other pages use.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using Telriria.Helpers;
using Telriria.ViewModels;
using GalaSoft.MvvmLight.Helpers;

namespace Telriria.Droid.Fragments.SettingsNavigation
{
    /// <summary>
    /// Regulatory page of the manufacturer; every text comes from the view model as HTML, and
    /// optional sections are shown according to its flags.
    /// </summary>
    public class ManufacturerInfoFragment : BaseFragment<SettingsManufacturerViewModel>
    {
        /// <summary>
        /// Every view is kept in a field because the binding lambdas and the click handler reach
        /// them after OnViewCreated returns.
        /// </summary>
        TextView Title, Version, Date, Info, Description, LinkTitle, InstructionDesc, BottomText, ManufacturerLabel, GtinText, GtinValue, SponsorDistributorLabel , SponsorDistributorText;
        ImageView imageCE, TriangularWarning;
        LinearLayout GtinRow, SponsorLayout, Reflinear;


        protected override int LayoutResource => Resource.Layout.FragmentSettingsManufacturerInfoPage;

        /// <summary>
        /// Takes no parameters and leaves the bundle empty, because all content comes from the view
        /// model rather than from fragment arguments.
        /// </summary>
        public static ManufacturerInfoFragment NewInstance()
        {
            ManufacturerInfoFragment fragment = new ManufacturerInfoFragment();

            fragment.Arguments = new Bundle();

            return fragment;
        }

        /// <summary>
        /// The base call runs before any lookup; the rest of the method then fills every field
        /// before the first binding that uses it.
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            Title = view.FindViewById<TextView>(Resource.Id.text_settings_manufacturer_title);
            Version = view.FindViewById<TextView>(Resource.Id.text_settings_manufacturer_version);
            Date = view.FindViewById<TextView>(Resource.Id.text_settings_manufacturer_date);
            Info = view.FindViewById<TextView>(Resource.Id.text_settings_manufacturer_info);
            Description = view.FindViewById<TextView>(Resource.Id.text_settings_manufacturer_description);
            LinkTitle = view.FindViewById<TextView>(Resource.Id.text_settings_manufacturer_link_title);
            InstructionDesc = view.FindViewById<TextView>(Resource.Id.text_settings_manufacturer_instruction_description);
            BottomText = view.FindViewById<TextView>(Resource.Id.text_settings_manufacturer_bottom_text);
            imageCE = view.FindViewById<ImageView>(Resource.Id.image_settings_manufacturer_ce_mark);
            ManufacturerLabel = view.FindViewById<TextView>(Resource.Id.text_settings_manufacturer_info_label);
            SponsorDistributorLabel = view.FindViewById<TextView>(Resource.Id.manufacturer_info_sponsor_distributor_section_title);
            SponsorDistributorText = view.FindViewById<TextView>(Resource.Id.manufacturer_info_sponsor_distributor_section_description);
            Reflinear = view.FindViewById<LinearLayout>(Resource.Id.reflinear);
            SponsorLayout = view.FindViewById<LinearLayout>(Resource.Id.sponsor_distributor);
            GtinRow = view.FindViewById<LinearLayout>(Resource.Id.product_GTIN_row);
            GtinText = view.FindViewById<TextView>(Resource.Id.text_settings_gtin_info_label);
            GtinValue = view.FindViewById<TextView>(Resource.Id.text_manufacturer_gtin);
            TriangularWarning = view.FindViewById<ImageView>(Resource.Id.triangular_warning);


            // Each text goes through the same HTML converter, so markup in the view model strings
            // becomes styled text instead of showing as raw tags.
            this.AddBinding(() => Vm.SectionTitle, () => Title.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.VersionComplete, () => Version.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.ManufacturerDate, () => Date.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.InfoText, () => Info.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.DescriptionText, () => Description.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.LinkTitle, () => LinkTitle.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.InstructionDesc, () => InstructionDesc.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.BottomText, () => BottomText.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.ManufacturerSectionTitle, () => ManufacturerLabel.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.SponsorDistributorTitle, () => SponsorDistributorLabel.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.SponsorDistributorDescription, () => SponsorDistributorText.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            // Flags control whole rows or sections, so a hidden row also hides its label and value
            // together.
            this.AddBinding(() => Vm.HasSponsorDistributor, () => SponsorLayout.Visibility).ConvertSourceToTarget(BoolToVisibilityConverter);
            // Only the label is toggled here, while its text is still bound above whatever the
            // flag says.
            this.AddBinding(() => Vm.HasManufacturerLabel, () => ManufacturerLabel.Visibility).ConvertSourceToTarget(BoolToVisibilityConverter);
            this.AddBinding(() => Vm.HasCEMark, () => imageCE.Visibility).ConvertSourceToTarget(BoolToVisibilityConverter);
            this.AddBinding(() => Vm.HasManufacturerREF, () => Reflinear.Visibility).ConvertSourceToTarget(BoolToVisibilityConverter);
            // The GTIN label and code are bound on their own, separate from the row's visibility
            // flag below, so both texts are set even when the row is hidden.
            this.AddBinding(() => Vm.GTIN, () => GtinText.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.GTINCode, () => GtinValue.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.HasManufacturerGTIN, () => GtinRow.Visibility).ConvertSourceToTarget(BoolToVisibilityConverter);
            this.AddBinding(() => Vm.HasManufacturerWarningIcon, () => TriangularWarning.Visibility).ConvertSourceToTarget(BoolToVisibilityConverter);


            // The link title is made to look like a link and handles taps itself rather than
            // through text link spans.
            LinkTitle.PaintFlags |= PaintFlags.UnderlineText;
            // Clickable is set explicitly so taps reach the Click handler on this TextView.
            LinkTitle.Clickable = true;
            LinkTitle.Click += LinkTitle_Click;
        }

        /// <summary>
        /// Opens the instructions link in whatever app handles the view intent.
        /// </summary>
        void LinkTitle_Click(object sender, EventArgs e)
        {
            // The link is read at tap time, so it reflects the current view model value.
            string url = Vm.LinkText;
            // A null or unparsable link, or no app for the intent, makes StartActivity or Parse
            // throw; the error is only logged and the page stays open.
            try
            {
                // The raw view model string is passed to Parse as is; no scheme or format is
                // checked before the intent is built.
                var uri = Android.Net.Uri.Parse(url);
                var intent = new Intent(Intent.ActionView, uri);
                // StartActivity hands the intent to the system, which picks the app that handles a
                // view action for this URI.
                StartActivity(intent);
            }
            catch (Exception)
            {
                // The failure is only written to the log with the link that failed; the user sees
                // no message.
                this.Log("Error while opening link: " + url);
            }
        }
    }
}
