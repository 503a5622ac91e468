/*
 * Shows a tip in a title-less dialog built from the tips layout, whose close image dismisses it;
 * the tip key arrives through the fragment arguments.
 */
using System;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;

namespace Telriria.Droid.Fragments.ControlCenter
{
    public class CustomDialogFragmentTips : DialogFragment
    {
        /// <summary>
        /// Storing the key in the arguments bundle keeps it available when the fragment is
        /// recreated.
        /// </summary>
        public static CustomDialogFragmentTips NewInstance(string tipKey)
        {
            var bundle = new Android.OS.Bundle();
            bundle.PutString("tipKey", tipKey);

            var customDialogFragmentTips = new CustomDialogFragmentTips
            {
                Arguments = bundle
            };
            return customDialogFragmentTips;
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_tips, container);
            this.Dialog.Window.RequestFeature(WindowFeatures.NoTitle);

            var closeButton = view.FindViewById<ImageView>(Resource.Id.close);
            closeButton.Click += Close_Btn_Click;

            string tipKey = this.Arguments.GetString("tipKey");

            return view;
        }

        private void Close_Btn_Click(object sender, EventArgs e)
        {
            this.Dismiss();
        }
    }
}
