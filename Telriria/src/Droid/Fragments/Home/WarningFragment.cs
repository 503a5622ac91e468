/*
 * Shows a full-page warning whose kind comes from the "pageType" integer in the fragment
 * arguments. The number is cast to TypeWarning and passed to Vm.Init, which decides the title,
 * description, button text, button visibility and link; the kind also picks the image. Tapping the
 * button opens the view model's link through an ACTION_VIEW intent.
 */
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Views;
using Telriria.Droid.Base;
using Telriria.ViewModels;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using System;

namespace Telriria.Droid.Fragments.Home
{
    public class WarningFragment : BaseFragment<WarningViewModel>
    {
        TextView Description;
        TextView Title;
        Button Button;
        ImageView Image;

        protected override int LayoutResource => Resource.Layout.layoutWarning;

        public static WarningFragment NewInstance() => new WarningFragment { Arguments = new Bundle() };

        /// <summary>
        /// Stores the warning kind as an int under "pageType" so it survives fragment recreation
        /// with the arguments.
        /// </summary>
        public static WarningFragment NewInstance(int pageTypeId)
        {
            var home = new Bundle();
            home.PutInt("pageType", pageTypeId);
            return new WarningFragment { Arguments = home };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // GetInt returns 0 when the key is missing, as with the parameterless NewInstance, so
            // that case casts to the TypeWarning member whose value is 0.
            int pageTypeId = Arguments.GetInt("pageType");
            TypeWarning tp = (TypeWarning)pageTypeId;
            Vm.Init(tp);

            Image = view.FindViewById<ImageView>(Resource.Id.WarningImage);
            Description = view.FindViewById<TextView>(Resource.Id.WarningDescription);
            Title = view.FindViewById<TextView>(Resource.Id.WarningTitle);
            Button = view.FindViewById<Button>(Resource.Id.WarningButton);
            // Read once after Init; not bound, so later changes aren't shown.
            Button.Visibility = Vm.ButtonVisibility ? ViewStates.Visible : ViewStates.Gone;

            ImageSelector(tp);
            AddBinding(() => Vm.PageTitle, () => Title.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);
            AddBinding(() => Vm.Description, () => Description.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);
            AddBinding(() => Vm.ButtonText, () => Button.Text, BindingMode.OneTime);

            Button.Click += Button_Click;
        }

        private void Button_Click(object sender, EventArgs e)
        {
            // Parses ButtonLink into a URI and asks the system to open it with whatever handles
            // ACTION_VIEW for that URI.
            var uri = Android.Net.Uri.Parse(Vm.ButtonLink);
            var intent = new Intent(Intent.ActionView, uri);
            StartActivity(intent);
        }

        /// <summary>
        /// Only ForceUpdate, Disabled and Termsview set a background; any other kind leaves the
        /// image as the layout defines it.
        /// </summary>
        void ImageSelector(TypeWarning key)
        {
            switch (key)
            {
                case TypeWarning.ForceUpdate:
                    Image.SetBackgroundResource(Resource.Drawable.warning_force_update);
                    break;
                case TypeWarning.Disabled:
                case TypeWarning.Termsview:
                    Image.SetBackgroundResource(Resource.Drawable.warning_personalization);
                    break;
            }
        }
    }
}
