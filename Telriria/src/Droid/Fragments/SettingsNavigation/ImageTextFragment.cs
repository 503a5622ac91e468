/*
 * Shows an informational settings page with a title, up to two HTML bodies and up to two images,
 * all described by a MenuItem passed in the arguments bundle. OnViewCreated restores the item,
 * initializes the view model with it, then wires every view with one-time bindings. Texts go
 * through the HTML converter, and each body and image is shown or hidden by whether its source
 * value is null. Image sources are string keys, which two handlers map onto drawable resources.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Telriria.Droid.Base;
using Telriria.Droid.Fragments.StaticNavigation;
using Telriria.Models;
using Telriria.ViewModels;
using GalaSoft.MvvmLight.Helpers;
using static Telriria.Droid.Helpers.AndroidExtensions;
using static Telriria.Droid.Helpers.DeserializeExtensions;

namespace Telriria.Droid.Fragments.SettingsNavigation
{
    public class ImageTextFragment : BaseStaticNavigationFragment<SettingsNavigationViewModel>
    {
        TextView Title, TextUno, TextDue;
        ImageView ImageUno, ImageDue;

        /// <summary>
        /// Kept as a field because the image handlers read the image keys from it rather than from
        /// the view model.
        /// </summary>
        public MenuItem CurrentItem;

        protected override int LayoutResource => Resource.Layout.FragmentImageText;
    
        /// <summary>
        /// Bundle key under which NewInstance stores the item and OnViewCreated reads it back.
        /// </summary>
        const string Key = "menuItem";
        public static ImageTextFragment NewInstance(MenuItem menuItem)
        {
            ImageTextFragment fragment = new ImageTextFragment();
            fragment.Arguments = new Bundle();

            fragment.Arguments.PutObject(ImageTextFragment.Key, menuItem);
            return fragment;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            CurrentItem = this.Arguments.GetObject<MenuItem>(ImageTextFragment.Key);
            Vm.Init(CurrentItem);

            Title = view.FindViewById<TextView>(Resource.Id.text_header_title);
            TextUno = view.FindViewById<TextView>(Resource.Id.text_body_uno);
            TextDue = view.FindViewById<TextView>(Resource.Id.text_body_due);
            ImageUno = view.FindViewById<ImageView>(Resource.Id.image_body_uno);
            ImageDue = view.FindViewById<ImageView>(Resource.Id.image_body_due);


            // Makes links inside the converted HTML bodies tappable.
            TextUno.MakeLinksClickable();
            TextDue.MakeLinksClickable();
            // OneTime bindings copy each value once, so later changes on the view model's menu
            // item do not reach these views.
            this.AddBinding(() => Vm.CurrentMenuItem.Title, Title, () => Title.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.CurrentMenuItem.BodyUno, TextUno, () => TextUno.Visibility, BindingMode.OneTime).ConvertSourceToTarget(NullToVisibilityConverter);
            this.AddBinding(() => Vm.CurrentMenuItem.BodyUno, TextUno, () => TextUno.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.CurrentMenuItem.BodyDue, TextDue, () => TextDue.Visibility, BindingMode.OneTime).ConvertSourceToTarget(NullToVisibilityConverter);
            this.AddBinding(() => Vm.CurrentMenuItem.BodyDue, TextDue, () => TextDue.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);

            // Visibility of each image depends only on whether its key is null; which drawable
            // appears is decided separately by the handlers below.
            this.AddBinding(() => Vm.CurrentMenuItem.ImageUno, ImageUno, () => ImageUno.Visibility, BindingMode.OneTime).ConvertSourceToTarget(NullToVisibilityConverter);
            this.AddBinding(() => Vm.CurrentMenuItem.ImageDue, ImageDue, () => ImageDue.Visibility, BindingMode.OneTime).ConvertSourceToTarget(NullToVisibilityConverter);

            //Images

            this.AddBinding(() => Vm.CurrentMenuItem.ImageUno, BindingMode.OneTime).WhenSourceChanges(HandleActionImageUno);
            // These bindings have no target view; they exist only to run the handlers that set the
            // drawable for each image key.
            this.AddBinding(() => Vm.CurrentMenuItem.ImageDue, BindingMode.OneTime).WhenSourceChanges(HandleActionImageDue);
        }

        /// <summary>
        /// Maps the second image key to a drawable: "about_telriria_image" sets telriria_image as
        /// the background, while any other non-null key leaves the view without a background and a
        /// null key does nothing.
        /// </summary>
        private void HandleActionImageDue()
        {
            if (CurrentItem.ImageDue != null)
            {
                switch (CurrentItem.ImageDue)
                {
                    case "about_telriria_image":
                        ImageDue.SetBackgroundResource(Resource.Drawable.telriria_image);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Same mapping for the first image: only "about_telriria_logo" gets a drawable,
        /// telriria_logo.
        /// </summary>
        private void HandleActionImageUno()
        {
            if (CurrentItem.ImageUno != null)
            {
                switch (CurrentItem.ImageUno)
                {
                    case "about_telriria_logo":
                        ImageUno.SetBackgroundResource(Resource.Drawable.telriria_logo);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
