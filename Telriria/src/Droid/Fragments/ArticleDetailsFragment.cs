/*
 * Displays one article from ArticleDetailsViewModel: category, title, date/author and text bound
 * as HTML, an image loaded through Picasso, a play-video overlay and a share menu item. The error
 * handler is hooked in OnCreate, while Vm.Init runs in OnViewCreated before the bindings are made.
 * A load error raises a blocking dialog that can re-run Vm.Init or leave the page. Each change of
 * Vm.Article_Details reloads the image and re-evaluates its height.
 */
using System;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using Telriria.ViewModels;
using Square.Picasso;
using GalaSoft.MvvmLight.Helpers;
using Android.App;
using Android.Content;
using Android.Views.InputMethods;
using Xamarin.Essentials;

namespace Telriria.Droid.Fragments
{
    public class ArticleDetailsFragment : BaseFragment<ArticleDetailsViewModel>
    {
        /// <summary>
        /// Menu item id used both when adding the share item and when matching the click in
        /// OnOptionsItemSelected.
        /// </summary>
        private readonly int MENU_SHARE = 111;
        protected override int LayoutResource => Resource.Layout.articles_details_fragment;
        private ImageView Main_Image;
        private FrameLayout Play_video_image_layout;
        private TextView Category_textview;
        private TextView Title_textview;
        private TextView DateAndAuthor_textview;
        private TextView Text_textview;
        /// <summary>
        /// Kept so that the dialog's own button handlers can dismiss the dialog they belong to.
        /// </summary>
        private AlertDialog alertDialog;
        internal static Android.Support.V4.App.Fragment NewInstance()
        {
            return new ArticleDetailsFragment();
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Vm.ErrorHandler += ManageError;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            Category_textview = view.FindViewById<TextView>(Resource.Id.article_book_type);
            Title_textview = view.FindViewById<TextView>(Resource.Id.article_title);
            DateAndAuthor_textview = view.FindViewById<TextView>(Resource.Id.article_date_and_name);
            Text_textview = view.FindViewById<TextView>(Resource.Id.article_text);
            Main_Image = view.FindViewById<ImageView>(Resource.Id.article_image);
            Play_video_image_layout = view.FindViewById<FrameLayout>(Resource.Id.play_rectangle_image);


            Text_textview.MakeLinksClickable();
            Vm.Init();

            this.AddBinding(() => Vm.ArticleCategory, () => Category_textview.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.ArticleTitle, () => Title_textview.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.ArticleDateAndAuthor, () => DateAndAuthor_textview.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.ArticleText, () => Text_textview.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);

            // These four bindings turn the view model's flags into view visibility, so a missing
            // video, image, category or date hides its view.
            this.AddBinding(() => Vm.ArticleHasVideoUrl, Play_video_image_layout, () => Play_video_image_layout.Visibility).ConvertSourceToTarget(BoolToVisibilityConverter);
            this.AddBinding(() => Vm.ArticleHasImage, Main_Image, () => Main_Image.Visibility).ConvertSourceToTarget(BoolToVisibilityConverter);
            this.AddBinding(() => Vm.ArticleHasCategory, Category_textview, () => Category_textview.Visibility).ConvertSourceToTarget(BoolToVisibilityConverter);
            this.AddBinding(() => Vm.ArticleHasDate, DateAndAuthor_textview, () => DateAndAuthor_textview.Visibility).ConvertSourceToTarget(BoolToVisibilityConverter);

            // Two separate handlers listen on the same source: each time Article_Details changes,
            // the image is reloaded and its height is re-evaluated.
            this.AddBinding(() => Vm.Article_Details).WhenSourceChanges(Vm_LoadMainImage);
            this.AddBinding(() => Vm.Article_Details).WhenSourceChanges(Vm_SetImageViewHeight);

            Play_video_image_layout.Click += Play_Video_Image_Click;
            // The height is also recalculated whenever the view model raises its own
            // SetImageViewHeight event.
            Vm.SetImageViewHeight += Vm_SetImageViewHeight;

            // Without this flag Android does not call OnCreateOptionsMenu, and the share item
            // would never be added.
            HasOptionsMenu = true;
        }

        private void ManageError(string title, string message)
        {
            var builder = new AlertDialog.Builder(Context);
            builder.SetTitle(title);
            builder.SetMessage(message);
            // Tapping outside or pressing back does not close the dialog, so the user has to pick
            // one of its two buttons.
            builder.SetCancelable(false);
            builder.SetPositiveButton(App.LabelProvider.Get("AL_05"), (sender, e) =>
            {
                Vm.Init();
                alertDialog.Dismiss();
            });
            builder.SetNegativeButton(App.LabelProvider.Get("AL_04"), (sender, e) =>
            {
                OnBackPressed();
                alertDialog.Dismiss();
            });
            alertDialog = builder.Show();
        }

        private void Play_Video_Image_Click(object sender, EventArgs e)
        {
            Vm.GoToYoutubePlayer();
        }

        private void Vm_SetImageViewHeight()
        {
            // Only an article with a video gets the taller play-video height. For other articles
            // the image keeps whatever height the layout already gives it.
            if (Vm.ArticleHasVideoUrl)
            {
                Main_Image.LayoutParameters.Height = (int)Resources.GetDimension(Resource.Dimension.article_details_play_video_image_height);
            }
        }
        private void Vm_LoadMainImage()
        {
            var picasso = PicassoHolder.Picasso;
            picasso.Load(Vm.Article_Details.DetailImageUrl).Into(Main_Image);
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            var item = menu.Add(0, MENU_SHARE, 0, Resource.String.generic_share);
            {
                item.SetShowAsAction(ShowAsAction.Always);
                item.SetIcon(Resource.Drawable.ic_share_white);
                // Visibility is set once from the current value and then kept in step by a
                // binding, so the item appears as soon as a sharing URL becomes available.
                item.SetVisible(Vm.ArticleHasSharingUrl);
                this.AddBinding(() => Vm.ArticleHasSharingUrl)
                .WhenSourceChanges(() =>
                {
                    item.SetVisible(Vm.ArticleHasSharingUrl);
                });

            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == MENU_SHARE)
            {
                // Opens the system chooser with the article's sharing URL as plain text and
                // consumes the click. Other items fall through to the base class.
                ShareCompat.IntentBuilder
                    .From(Activity)
                    .SetType("text/plain")
                    .SetText(Vm.Article_Details.SharingUrl)
                    .StartChooser();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }
    }

}
