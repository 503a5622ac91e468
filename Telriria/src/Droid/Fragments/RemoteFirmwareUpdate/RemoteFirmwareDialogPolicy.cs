/*
 * Shows a dialog whose title and description arrive as HTML strings in its arguments bundle. On
 * each resume it tracks its state under a fixed descriptor. The close button sends an exit-page
 * action and then goes back.
 */
using Telriria.Droid.Base;
using Telriria.ViewModels;
using Telriria.NavigationModel;
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;

namespace Telriria.Droid.Fragments.RemoteFirmwareUpdate
{
    public class RemoteFirmwareDialogPolicy : BaseDialogFragment<MyBaseViewModel>
    {
        /// <summary>
        /// Built once per instance with a fixed page name and a null second argument; both tracking
        /// calls use this descriptor.
        /// </summary>
        private NavigationDescriptor descriptor = NavigationDescriptionBuilder
                .NavigationDescriptorBy("remote_firmware_privacy_popover", null);

        protected override int LayoutResource => Resource.Layout.alert_dialog_layout;

        /// <summary>
        /// The texts go into the arguments bundle, which Android keeps when it re-creates the
        /// fragment, so OnViewCreated reads them from there.
        /// </summary>
        public static RemoteFirmwareDialogPolicy NewInstance(string title, string description)
        {
            Bundle bundle = new Bundle();
            bundle.PutString(titleConst, title);
            bundle.PutString(descriptionConst, description);

            var frag = new RemoteFirmwareDialogPolicy { Arguments = bundle };

            return frag;
        }

        /// <summary>
        /// NewInstance writes the bundle and OnViewCreated reads it under these keys, so the two
        /// must match.
        /// </summary>
        private static string titleConst = "title";
        private static string descriptionConst = "description";

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var CloseFullScreenButton = view.FindViewById<ImageView>(Resource.Id.close_full_screenAFIP);
            var TitleTextView = view.FindViewById<TextView>(IDTitle);
            var TextTextView = view.FindViewById<TextView>(Resource.Id.TextCollect);

            CloseFullScreenButton.Click += (sender, e) =>
            {
                // The exit action is sent through a newly created RemoteFirmwareUpdateViewModel,
                // not through this dialog's view model.
                new RemoteFirmwareUpdateViewModel().TrackActionExitPage(descriptor);
                OnBackPressed();
            };

            TitleTextView.TextFormatted = HtmlToTextConverter(Arguments.GetString(titleConst));
            TextTextView.TextFormatted = HtmlToTextConverter(Arguments.GetString(descriptionConst));
        }

        public override void OnResume()
        {
            base.OnResume();
            TrackState(descriptor);
        }

        public override bool OnBackPressed()
        {
            // Runs the base back handling, then reports true whatever the base returned.
            base.OnBackPressed();
            return true;
        }

    }
}
