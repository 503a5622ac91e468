/*
 * Builds the pages of a pager of IDialogModel cards in one of two styles, chosen by Page. Tips use
 * a single tip layout, while Onboarding picks a layout from each card's TipType and then sets
 * margins, scaling and the image source to match. Descriptions are parsed as HTML with
 * MyTagHandler. Every call-to-action button routes its clicks through InternalTipButton_OnClick,
 * which raises OnClick with the model at the pager's current item.
 */
using Android.Content;
using Android.Support.V4.View;
using Android.Text;
using Android.Views;
using Android.Widget;
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using Telriria.Models;
using System;
using System.Collections.Generic;
using Square.Picasso;
using Android.Runtime;

namespace Telriria.Droid.Adapters
{
    /// <summary>
    /// Pages for tips or onboarding cards. DestroyItem removes each page view from the container
    /// when the pager lets it go.
    /// </summary>
    public class TipsViewPagerAdapter : PagerAdapter
    {
        /// <summary>
        /// Used only in the constructor, to obtain the LayoutInflater.
        /// </summary>
        private Context context;
        /// <summary>
        /// Held by reference, so Count and InstantiateItem read the list as it is at call time.
        /// </summary>
        private List<IDialogModel> List;
        private Page Page;
        /// <summary>
        /// Read by InternalTipButton_OnClick to decide which model a button press reports.
        /// </summary>
        private readonly ViewPager MyViewPager;

        public TipsViewPagerAdapter(ViewPager viewPager, Context context, List<IDialogModel> list, Page Page = Page.Tips)
        {
            this.MyViewPager = viewPager;
            this.context = context;
            this.List = list;
            this.Page = Page;
            this.mLayoutInflater = (LayoutInflater)this.context.GetSystemService(Context.LayoutInflaterService);
        }

        LayoutInflater mLayoutInflater;

        public override int Count => this.List.Count;

        public override bool IsViewFromObject(View view, Java.Lang.Object obj)
        {
            return view == obj;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            // Pages are the views returned by InstantiateItem, so the JavaCast gives back the same
            // view for removal.
            container.RemoveView(@object.JavaCast<View>());
        }

        /// <summary>
        /// Raised with the model at the pager's current item whenever any call-to-action button is
        /// pressed.
        /// </summary>
        public event Action<IDialogModel> OnClick;

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            View view;
            // Any Page value other than Onboarding falls back to the tip layout.
            switch (Page)
            {
                case Page.Onboarding:
                    view = InflateOnboarding(this.List[position]);
                    break;
                case Page.Tips:
                    view = InflateTips(this.List[position]);
                    break;
                default:
                    view = InflateTips(this.List[position]);
                    break;
            }

            // The view is attached here and returned as the page object that IsViewFromObject
            // compares against.
            container.AddView(view);
            return view;
        }


        private View InflateTips(IDialogModel tip)
        {
            // The view is inflated without a parent and attached later by InstantiateItem.
            var itemView = this.mLayoutInflater.Inflate(Resource.Layout.tip_layout, null);

            var title = itemView.FindViewById<TextView>(Resource.Id.maintitle);
            var image = itemView.FindViewById<ImageView>(Resource.Id.mainImage);
            var description = itemView.FindViewById<TextView>(Resource.Id.maindescription);
            var button = itemView.FindViewById<Button>(Resource.Id.buttonTip);

            // The title is plain text, unlike the description, which is parsed as HTML.
            title.Text = tip.Title;
            description.TextFormatted = Html.FromHtml(tip.Description ?? "", null, new MyTagHandler());
            // ScrollingMovementMethod lets a long description scroll inside its own TextView.
            description.MovementMethod = new Android.Text.Method.ScrollingMovementMethod();

            // A null Cta makes the label empty, which hides the button.
            button.Text = tip.Cta?.Label;

            if (button.Text != "")
            {
                button.Visibility = ViewStates.Visible;
            }
            else
            {
                // Invisible keeps the button's space in the layout, whereas the onboarding card
                // uses Gone, which collapses it.
                button.Visibility = ViewStates.Invisible;
            }

            // The handler reports the pager's current item, not the page the button belongs to.
            // The two match only for the visible page.
            button.Click += InternalTipButton_OnClick;

            image.SetScaleType(ImageView.ScaleType.FitCenter);
            // Tips always show the same built-in drawable and ignore any image in the model.
            image.SetImageResource(Resource.Drawable.tab_home);

            return itemView;
        }

        private View InflateOnboarding(IDialogModel tip)
        {
            View itemView;
            // Only ImageAtTop gets its own layout. ImageAtBottomFull, ImageAtBottom and any other
            // type share the bottom-image layout and differ later only in margins and scaling.
            switch (tip.Type)
            {
                case TipType.ImageAtTop:
                    itemView = this.mLayoutInflater.Inflate(Resource.Layout.onboarding_layout_top_image, null);
                    var buttonWithDescState = itemView.FindViewById<Button>(Resource.Id.buttonTip);
                    // Only the top-image layout has a button and sub-description. The bottom
                    // layouts must not use them.
                    var subDescriptionState = itemView.FindViewById<TextView>(Resource.Id.subDescriptionOnboardingState);
                    buttonWithDescState.Text = tip.Cta?.Label;

                    if (buttonWithDescState.Text != "")
                    {
                        buttonWithDescState.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        // Gone removes the unlabelled button from the layout, so the content below
                        // it moves up.
                        buttonWithDescState.Visibility = ViewStates.Gone;
                    }

                    // This is the same handler the tips use, so onboarding presses also report the
                    // pager's current item.
                    buttonWithDescState.Click += InternalTipButton_OnClick;

                    // A whitespace-only sub-description counts as empty and hides its view.
                    if (!String.IsNullOrWhiteSpace(tip.SubDescription))
                    {
                        subDescriptionState.TextFormatted = Html.FromHtml(tip.SubDescription ?? "", null, new MyTagHandler());
                    }
                    else
                    {
                        subDescriptionState.Visibility = ViewStates.Gone;
                    }
                    break;
                case TipType.ImageAtBottomFull:
                    itemView = this.mLayoutInflater.Inflate(Resource.Layout.onboarding_layout_bottom_image, null);
                    
                    break;
                case TipType.ImageAtBottom:
                    itemView = this.mLayoutInflater.Inflate(Resource.Layout.onboarding_layout_bottom_image, null);
                    break;
                default:
                    itemView = this.mLayoutInflater.Inflate(Resource.Layout.onboarding_layout_bottom_image, null);
                    break;
            }


            // These ids are looked up in whichever layout was inflated, so both onboarding layouts
            // must define them.
            var title = itemView.FindViewById<TextView>(Resource.Id.maintitle);
            var image = itemView.FindViewById<ImageView>(Resource.Id.mainImage);
            var description = itemView.FindViewById<TextView>(Resource.Id.maindescription);
            var linearLayoutMain = itemView.FindViewById<LinearLayout>(Resource.Id.linearLayoutMain);

            title.Text = tip.Title;
            description.Text = tip.Description;
            // This overwrites the plain text set on the line before with formatted HTML.
            description.TextFormatted = Html.FromHtml(tip.Description ?? "", null, new MyTagHandler());


            // Full-bleed images drop the side margins and crop. Plain bottom images keep 16dp
            // sides and fit.
            if (tip.Type == TipType.ImageAtBottomFull)
            {
                // The cast needs linearLayoutMain's parent to supply margin-capable layout params.
                // SetMargins takes left, top, right, bottom.
                var layoutParams = (ViewGroup.MarginLayoutParams)linearLayoutMain.LayoutParameters;
                layoutParams.SetMargins(0, 0, 0, 0);
                linearLayoutMain.LayoutParameters = layoutParams;
                image.SetScaleType(ImageView.ScaleType.CenterCrop);
            }
            else if (tip.Type == TipType.ImageAtBottom)
            {
                var layoutParams = (ViewGroup.MarginLayoutParams)linearLayoutMain.LayoutParameters;
                // GetDimension returns pixels as a float, which is then truncated to int. Example:
                // 16dp at density 2.0 gives 32 px per side.
                var marginDimension = image.Context.Resources.GetDimension(Resource.Dimension.scale_16dp);
                layoutParams.SetMargins((int)marginDimension, 0, (int)marginDimension, 0);
                linearLayoutMain.LayoutParameters = layoutParams;
                image.SetScaleType(ImageView.ScaleType.FitCenter);
            }

            // Top-image cards use a bundled drawable named by tip.Image. The other types load
            // ImageUrl through Picasso.
            if (tip.Type != TipType.ImageAtTop)
            {
                // Picasso fetches the URL asynchronously and sets the image when it arrives.
                var picasso = PicassoHolder.Picasso;
                picasso.Load(tip.ImageUrl).Into(image);
            }
            else
            {
                // The name in tip.Image is mapped to a drawable id by GetDrawableResourceId.
                image.SetImageResource(tip.Image.GetDrawableResourceId());
            }

            return itemView;
        }

        void InternalTipButton_OnClick(object sender, EventArgs e)
        {
            // CurrentItem is the pager's selected index, so while page 2 is showing, List[2] is
            // passed to OnClick.
            var item = this.List[this.MyViewPager.CurrentItem];
            OnClick?.Invoke(item);
        }


    }
}
