/*
 * Shows a confirmation screen whose title, body and button label come from the view model. Each
 * text is converted by HtmlToTextConverter before it is shown. The button closes the screen by
 * handing the press to the parent main fragment's back handling.
 */
using Telriria.Droid.Base;
using Telriria.ViewModels;
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Java.Lang;

namespace Telriria.Droid.Fragments
{
    public class ContactUsThankYouFragment : BaseFragment<ContactUsEmailThankYouViewModel>
    {
        TextView TitleTextView, TextTextView;
        private Button CloseButton;
        private ImageView TopImage;

        protected override int LayoutResource => Resource.Layout.fragment_contactus_thankyou;

        public static ContactUsThankYouFragment NewInstance()
        {
            return new ContactUsThankYouFragment { Arguments = new Bundle() };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            TitleTextView = view.FindViewById<TextView>(Resource.Id.Title);
            TextTextView = view.FindViewById<TextView>(Resource.Id.Text);
            CloseButton = view.FindViewById<Button>(Resource.Id.ButtonAction);
            TopImage = view.FindViewById<ImageView>(Resource.Id.TopImage);


            AddBinding(() => Vm.TitlePage, () => TitleTextView.TextFormatted, BindingMode.TwoWay)
                .ConvertSourceToTarget(HtmlToTextConverter);
            AddBinding(() => Vm.Subtitle, () => TextTextView.TextFormatted, BindingMode.TwoWay)
                .ConvertSourceToTarget(HtmlToTextConverter);
            AddBinding(() => Vm.ButtonSubmit, () => CloseButton.TextFormatted, BindingMode.TwoWay)
                .ConvertSourceToTarget(HtmlToTextConverter);

            // Closing goes through the parent's back handling instead of removing this fragment
            // directly.
            CloseButton.Click += (sender, e) =>
            {
                // When there is no parent main fragment, the null-conditional call makes the tap
                // do nothing.
                ParentMainFragment?.OnBackPressed();
            };
        }

        /// <summary>
        /// Base is not called, so nothing is added to outState here.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {

        }

        public void AnimationStopped()
        {

        }
    }
}
