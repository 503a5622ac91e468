/*
 * Lists articles for one page type in a RecyclerView with a category spinner above it. The page
 * type travels in the fragment arguments: OnCreate reads it for Vm.Init, and it is read again when
 * a load error is retried. Choosing a spinner entry filters the list through the view model,
 * scrolling near the end asks the view model for more items, and tapping a row opens that
 * article's details. BindViewHolderDelegate binds each row, setting margins by position and
 * choosing an image, video or no-media layout from the article's fields.
 */
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using Telriria.ViewModels;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Square.Picasso;
using System;
using System.Text;
using GalaSoft.MvvmLight.Helpers;
using Telriria.Models;
using Android.App;
using Android.Content;

namespace Telriria.Droid.Fragments
{
    public class ArticlesFragment : BaseFragment<ArticlesViewModel>
    {
        /// <summary>
        /// Bundle key under which NewInstance stores the page type.
        /// </summary>
        private const string PAGE_TYPE = "PAGE_TYPE";

        protected override int LayoutResource => Resource.Layout.articles;

        internal static Android.Support.V4.App.Fragment NewInstance(string PagetType = null)
        {
            var frag = new ArticlesFragment();
            var args = new Bundle();
            // With no argument the stored page type is null, and OnCreate passes that null on to
            // Vm.Init.
            args.PutString(PAGE_TYPE, PagetType);
            frag.Arguments = args;
            return frag;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Arguments is null-checked, so a fragment created without NewInstance still
            // initialises, with a null page type.
            Vm.Init(Arguments?.GetString(PAGE_TYPE));
            Vm.ErrorHandler += PresentAlert;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Get and configure progressBar
            ProgressBar progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressBar);
            // The bar starts hidden, and nothing in this fragment shows it again.
            progressBar.Visibility = ViewStates.Gone;

            // Get and configure Spinner
            var spinner = view.FindViewById<Spinner>(Resource.Id.articles_categories_spinner);

            // Bind spinner categories list
            spinner.Adapter = Vm.ArticleCategoryList.GetAdapter(GetSpinnerTemplate);

            // Start filtering recycler by choosen category
            spinner.ItemSelected += (sender, e) =>
            {
                // The selected position indexes straight into ArticleCategoryList, which works
                // because the spinner adapter is built from that same list in the same order.
                Vm.FilterByCategory(Vm.ArticleCategoryList[e.Position]);
            };

            // Get and configure Recyclerview
            var  recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerview);
            var layoutManager = new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false);
            recyclerView.SetLayoutManager(layoutManager);
            recyclerView.SetAdapter(Vm.ArticlesList.GetRecyclerAdapter(BindViewHolderDelegate, Resource.Layout.article_simple_item, ItemClickCallback));

            // Common listener
            var scrollListener = new OnScrollListener(layoutManager, ArticlesViewModel.ELEMENTS_BEFORE_ENDS);
            // Load more items logic
            scrollListener.LoadMoreEvent += async (object sender, EventArgs e) =>
            {
                // Load more elements
                await Vm.RefreshItemList();
            };
            // Register scroll listener
            recyclerView.SetOnScrollListener(scrollListener);
        }

        private void ItemClickCallback(int oldIndex, View oldView, int newIndex, View newView)
        {
            // Guards against a null list, an index past the end and a null entry, so a click that
            // arrives after the list has shrunk does nothing.
            if (Vm.ArticlesList != null && Vm.ArticlesList.Count > newIndex && Vm.ArticlesList[newIndex]!=null)
            {
               
                Vm.OnArticleDetailsClick(Vm.ArticlesList[newIndex]);
                
            }
        }

        void BindViewHolderDelegate(RecyclerView.ViewHolder viewHolder, ArticleDetails articleDetails, int position)
        {
            var articleImageView = viewHolder.ItemView.FindViewById<ImageView>(Resource.Id.article_image);
            var playImageView = viewHolder.ItemView.FindViewById<ImageView>(Resource.Id.play_image);
            var categoryTextView = viewHolder.ItemView.FindViewById<TextView>(Resource.Id.article_book_type);

            var titleTextView =viewHolder.ItemView.FindViewById<TextView>(Resource.Id.article_title);
            var playFrame = viewHolder.ItemView.FindViewById<FrameLayout>(Resource.Id.play_rectangle_image);

            

            // Image
            articleImageView.LayoutParameters.Height = (int)Resources.GetDimension(Resource.Dimension.article_image_default_height);

            // parent margin
            if (position == 0)
            {
                ViewGroup.MarginLayoutParams layoutParams = (ViewGroup.MarginLayoutParams)viewHolder.ItemView.LayoutParameters;
                layoutParams.SetMargins(
                    (int)Resources.GetDimension(Resource.Dimension.margin_default),
                    (int)Resources.GetDimension(Resource.Dimension.margin_default),
                    (int)Resources.GetDimension(Resource.Dimension.margin_default),
                    (int)Resources.GetDimension(Resource.Dimension.article_simple_item_bottom_margin));

                viewHolder.ItemView.LayoutParameters = layoutParams;
            }
            else if (position == Vm.ArticlesList.Count - 1)
            {
                ViewGroup.MarginLayoutParams layoutParams = (ViewGroup.MarginLayoutParams)viewHolder.ItemView.LayoutParameters;
                layoutParams.SetMargins(
                    (int)Resources.GetDimension(Resource.Dimension.margin_default),
                    (int)Resources.GetDimension(Resource.Dimension.article_simple_item_bottom_margin),
                    (int)Resources.GetDimension(Resource.Dimension.margin_default),
                    (int)Resources.GetDimension(Resource.Dimension.margin_default));

                viewHolder.ItemView.LayoutParameters = layoutParams;
            }
            else
            {
                ViewGroup.MarginLayoutParams layoutParams = (ViewGroup.MarginLayoutParams)viewHolder.ItemView.LayoutParameters;
                layoutParams.SetMargins(
                    (int)Resources.GetDimension(Resource.Dimension.margin_default),
                    (int)Resources.GetDimension(Resource.Dimension.article_simple_item_bottom_margin),
                    (int)Resources.GetDimension(Resource.Dimension.margin_default),
                    (int)Resources.GetDimension(Resource.Dimension.article_simple_item_bottom_margin));

                viewHolder.ItemView.LayoutParameters = layoutParams;
            }

            var articleImageUrl = articleDetails.ListImageURL;

            // A list image URL wins and is loaded with Picasso. With no image and no video, the
            // image view is removed from layout. A video without an image shows an empty, taller
            // image view, with the play frame offset by margin_default from its top-left corner.
            if (!string.IsNullOrEmpty(articleImageUrl))
            {
                articleImageView.Visibility = ViewStates.Visible;
                var picasso = PicassoHolder.Picasso;
                picasso.Load(articleImageUrl).Into(articleImageView);
            }
            else if (string.IsNullOrEmpty(articleDetails.VideoUrl))
            {
                articleImageView.Visibility = ViewStates.Gone;
            }
            else
            {
                articleImageView.Visibility = ViewStates.Visible;
                articleImageView.LayoutParameters.Height = (int)Resources.GetDimension(Resource.Dimension.article_play_video_default_height);
                // Clearing the drawable stops a recycled holder from showing an image that was
                // loaded for another article.
                articleImageView.SetImageDrawable(null);

                ViewGroup.MarginLayoutParams playFrameLayoutParams = (ViewGroup.MarginLayoutParams)playFrame.LayoutParameters;
                playFrameLayoutParams.SetMargins((int)Resources.GetDimension(Resource.Dimension.margin_default),
                    (int)Resources.GetDimension(Resource.Dimension.margin_default), 0, 0);
                playFrame.LayoutParameters = playFrameLayoutParams;

            }
            // The play frame depends on the video URL alone, so it also shows over a loaded list
            // image.
            playFrame.Visibility = string.IsNullOrEmpty(articleDetails.VideoUrl) ? ViewStates.Gone : ViewStates.Visible;

            // An empty or null category hides the label rather than leaving a blank line.
            if (!string.IsNullOrEmpty(articleDetails.Category))
            {
                categoryTextView.Visibility = ViewStates.Visible;
                categoryTextView.Text = articleDetails.Category;
            }
            else
            {
                categoryTextView.Visibility = ViewStates.Gone;
            }

            titleTextView.Text = articleDetails.Title;
        }

        /// <summary>
        /// Builds spinner rows. When no view is supplied, the item layout is inflated without a
        /// parent and its inner TextView becomes the row view. A reused view is assumed to be that
        /// TextView and only has its text replaced.
        /// </summary>
        private View GetSpinnerTemplate(int position, ArticleCategory category, View convertView)
        {

            TextView item;
            if (convertView == null)
            {
                var inflater = Android.App.Application.Context.GetSystemService("layout_inflater") as LayoutInflater;
                View layout = inflater.Inflate(Resource.Layout.article_category_spinner_item, null);
                convertView = layout.FindViewById<TextView>(Resource.Id.articles_spinner_item_text);
            }

            item = convertView as TextView;
            item.Text = category.Title;

            return item;
        }

        /// <summary>
        /// Holds the shown error dialog so that its button handlers can dismiss it.
        /// </summary>
        AlertDialog alertDialog;

        /// <summary>
        /// On a load error the positive button reloads with the page type from the arguments and
        /// the negative one leaves the page.
        /// </summary>
        private void PresentAlert(string title, string message)
        {
            var builder = new AlertDialog.Builder(Context);
            builder.SetTitle(title);
            builder.SetMessage(message);
            builder.SetPositiveButton(App.LabelProvider.Get("AL_05"), (sender, e) =>
            {
                Vm.Init(Arguments?.GetString(PAGE_TYPE));
                alertDialog.Dismiss();
            });
            builder.SetNegativeButton(App.LabelProvider.Get("AL_04"), (sender, e) =>
            {
                OnBackPressed();
                alertDialog.Dismiss();
            });
            alertDialog = builder.Show();
        }

    }
}
