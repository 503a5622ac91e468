/*
 * Binds one TeaserModel to a type-5 teaser card: title, subtitle, a vertical list of link rows,
 * and one of four call-to-action button arrangements. Setting Teaser replaces Vp and calls
 * UpdateView. UpdateView rebuilds the link list's adapter from Vp.ButtonsList, with
 * OnBindViewHolder as the row binder, and then passes Vp.ButtonNumber to SetBottomButtons. A
 * link-row click goes to Result_Click, which raises RecyclerClick; in a recycler item it goes
 * instead to Recycler_Item_Click, which forwards to the base ItemView_Click. Text-button and icon
 * taps raise ButtonClick or IconButtonClick with the CtaTeaser stored in the tapped view's Tag.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics.Drawables;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Telriria.Models;
using GalaSoft.MvvmLight.Helpers;
using Square.Picasso;
using Android.Content;
using Telriria.Helpers;
using Android.Content.PM;

namespace Telriria.Droid.Controllers.Companion
{
    /// <summary>
    /// Layouts, icons and the link list are looked up again on every bind. Only the close image is
    /// cached, and oldView carries the icon selection from one tap to the next.
    /// </summary>
    public class TeaserType5ViewHolder : TeaserBaseViewHolder
    {
        /// <summary>
        /// The five icon toggles; SetBottomButtons pairs them by position with teaser.cta.
        /// </summary>
        ToggleButton FirstIcon, SecondIcon, ThirdIcon, FourthIcon, FifthIcon;
        /// <summary>
        /// LayoutMain is the card body and is made non-clickable for recycler items. The other four
        /// are the button containers, of which each case in SetBottomButtons leaves at most one
        /// visible.
        /// </summary>
        LinearLayout LayoutMain, LayoutButtonCenter, LayoutButtonLeft, LayoutDoubleButton, LayoutIconButtons;
        /// <summary>
        /// Fixed at construction. It decides which click handler the link list gets, and whether
        /// the close image, card body and CTA buttons are disabled or hidden.
        /// </summary>
        bool IsRecyclerViewItem;
        /// <summary>
        /// The list of link rows. It receives a new layout manager and a new adapter on every bind.
        /// </summary>
        RecyclerView RecyclerLink;

        /// <summary>
        /// Backing field for Teaser; it is only assigned together with a rebuild of Vp.
        /// </summary>
        TeaserModel _Teaser;

        /// <summary>
        /// Cache for CloseImage, filled on first access.
        /// </summary>
        ImageView _CloseImage;

        /// <summary>
        /// The layout inflated by NewInstance and reported by TeaserLayout. It is a mutable static
        /// shared by all instances.
        /// </summary>
        public static int LayoutResource = Resource.Layout.TeaserType5;

        /// <summary>
        /// Carries the four values the link list's adapter passes to its click handler. It is
        /// raised only when the holder is not a recycler item.
        /// </summary>
        public event Action<int, View, int, View> RecyclerClick;

        /// <summary>
        /// Only this constructor sets IsRecyclerViewItem; the ViewGroup constructor leaves it
        /// false.
        /// </summary>
        public TeaserType5ViewHolder(View itemView, bool isRecyclerViewItem) : base(itemView)
        {
            IsRecyclerViewItem = isRecyclerViewItem;
        }
        public TeaserType5ViewHolder(ViewGroup parent) : base(parent)
        {}

        /// <summary>
        /// Inflates LayoutResource with attachToRoot false, so the parent's layout parameters apply
        /// while the caller attaches the view.
        /// </summary>
        public static TeaserType5ViewHolder NewInstance(ViewGroup parent, bool isRecyclerViewItem)
        {
            View v = LayoutInflater.From(parent.Context).Inflate(LayoutResource, parent, false);

            return new TeaserType5ViewHolder(v, isRecyclerViewItem);
        }

        public override int TeaserLayout
        {
            get
            {
                return LayoutResource;
            }
        }

        /// <summary>
        /// Vp must be rebuilt before UpdateView runs, because the link adapter and every button
        /// read their data from Vp.
        /// </summary>
        public override TeaserModel Teaser
        {
            get
            {
                return _Teaser;
            }
            set
            {
                _Teaser = value;
                Vp = new TeaserViewProperties(_Teaser);
                UpdateView();
            }
        }

        /// <summary>
        /// Looked up once and cached, because UpdateView reads it on every bind of a recycler item.
        /// </summary>
        public ImageView CloseImage
        {
            get
            {
                if (_CloseImage == null)
                {
                    _CloseImage = ItemView.FindViewById<ImageView>(Resource.Id.iv_close);
                }
                return _CloseImage;
            }
        }
        /// <summary>
        /// ButtonsList feeds the link rows. The button count, colors, labels and CTA values drive
        /// SetBottomButtons.
        /// </summary>
        public TeaserViewProperties Vp
        {
            get;
            set;
        }


        /// <summary>
        /// Rebinds the card: link list first, then buttons, then text. Views are found again on
        /// each call.
        /// </summary>
        private void UpdateView()
        {
            var TeaserTitle = ItemView.FindViewById<TextView>(Resource.Id.title);
            var TeaserSubtitle = ItemView.FindViewById<TextView>(Resource.Id.subTitle);
            LayoutMain = ItemView.FindViewById<LinearLayout>(Resource.Id.layout_main);
            LayoutButtonCenter = ItemView.FindViewById<LinearLayout>(Resource.Id.layout_button_center);
            LayoutButtonLeft = ItemView.FindViewById<LinearLayout>(Resource.Id.layout_button_left);
            LayoutDoubleButton = ItemView.FindViewById<LinearLayout>(Resource.Id.layout_double_button);
            LayoutIconButtons = ItemView.FindViewById<LinearLayout>(Resource.Id.layout_icon_button);
            RecyclerLink = ItemView.FindViewById<RecyclerView>(Resource.Id.recyclerview_link);
            // A new vertical, non-reversed layout manager is created on each bind and set before
            // the adapter is attached.
            RecyclerLink.SetLayoutManager(new LinearLayoutManager(ItemView.Context, LinearLayoutManager.Vertical, false));
            

            // Recycler items route link taps to the card's own click handler and disable
            // LayoutMain. Otherwise taps are reported through RecyclerClick.
            if (IsRecyclerViewItem)
            {
                CloseImage.Visibility = ViewStates.Invisible;
                // The MVVM Light helper binds each ButtonsList entry into a TeaserLinkCardView row
                // through OnBindViewHolder, and calls the given handler when a row is clicked.
                var recyclerAdapter = Vp.ButtonsList.GetRecyclerAdapter(OnBindViewHolder, Resource.Layout.TeaserLinkCardView,Recycler_Item_Click);
                RecyclerLink.SetAdapter(recyclerAdapter);
                // The else branch never sets this back to true. That works only because
                // IsRecyclerViewItem cannot change for a given holder.
                LayoutMain.Clickable = false;
            }
            else
            {
                var recyclerAdapter = Vp.ButtonsList.GetRecyclerAdapter(OnBindViewHolder, Resource.Layout.TeaserLinkCardView,Result_Click);
                RecyclerLink.SetAdapter(recyclerAdapter);
            }


            // SetBottomButtons also receives Teaser because the icon row reads teaser.cta
            // directly, while the text buttons read Vp.
            SetBottomButtons(Vp.ButtonNumber, ItemView, Teaser);      //CTA BUTTONS


            TeaserTitle.Text = Teaser.Title;
            TeaserSubtitle.Text = Teaser.Subtitle;


        }
        /// <summary>
        /// Passes the adapter's four click arguments through unchanged to RecyclerClick.
        /// </summary>
        private void Result_Click(int oldPosition, View oldView, int newPosition, View newView)
        {
            RecyclerClick?.Invoke(oldPosition, oldView ,newPosition, newView);
        }

        /// <summary>
        /// Ignores all four arguments and calls the base class's ItemView_Click with no event args,
        /// so a tap on a link row acts as a tap on the whole card.
        /// </summary>
        private void Recycler_Item_Click(int oldPosition, View oldView, int newPosition, View newView)
        {
            ItemView_Click(this, null);
        }

        /// <summary>
        /// Fills one link row with the CTA title and shows its separator on every row except the
        /// one at index linkCount - 1.
        /// </summary>
        void OnBindViewHolder(CachingViewHolder holder, CtaTeaser cta, int position)
        {
            var TeaserLinkCtaTextView = holder.FindCachedViewById<TextView>(Resource.Id.LinkCtaTextView);
            TeaserLinkCtaTextView.Text = cta.Title;
            int linkCount = 0;
            // Counts the teaser's linkButton entries again on every row bind. The literal comes
            // first so that a null Style compares false instead of throwing.
            foreach (var c in Teaser.cta)
            {
                if ("linkButton".Equals(c.Style))
                {
                    linkCount++;
                }
            }
            // Example: with styles linkButton, linkButton, other, linkButton, linkCount is 3, so
            // the row at position 2 hides its separator. With no link entries linkCount is 0, the
            // test never holds, and every separator stays visible.
            if (position+1 == linkCount)
            {
                var LinkSeparatorView = holder.FindCachedViewById<View>(Resource.Id.LinkSeparator);
                LinkSeparatorView.Visibility = ViewStates.Gone;
            }
            else
            {
                // Visibility is set in both branches because the adapter reuses row views. A
                // separator hidden on one row must be shown again when that view is rebound to
                // another.
                var LinkSeparatorView = holder.FindCachedViewById<View>(Resource.Id.LinkSeparator);
                LinkSeparatorView.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Shows the arrangement chosen by numberOfButtons and styles it from Vp. It puts each
        /// button's CtaTeaser in its Tag for Button_Click or IconButton_Click to read back.
        /// </summary>
        private void SetBottomButtons(NumberOfButtons numberOfButtons, View view, TeaserModel teaser)
        {
            FirstIcon = view.FindViewById<ToggleButton>(Resource.Id.first_icon);
            SecondIcon = view.FindViewById<ToggleButton>(Resource.Id.second_icon);
            ThirdIcon = view.FindViewById<ToggleButton>(Resource.Id.third_icon);
            FourthIcon = view.FindViewById<ToggleButton>(Resource.Id.fourth_icon);
            FifthIcon = view.FindViewById<ToggleButton>(Resource.Id.fifth_icon);
            List<ToggleButton> buttonList = new List<ToggleButton>();
            buttonList.Add(FirstIcon);
            buttonList.Add(SecondIcon);
            buttonList.Add(ThirdIcon);
            buttonList.Add(FourthIcon);
            buttonList.Add(FifthIcon);
            // All five icons are hidden first, so only the ImageButton case can show any, and only
            // as many as teaser.cta has entries.
            foreach (ToggleButton item in buttonList)
            {
                item.Visibility = ViewStates.Gone;
            }

            switch (numberOfButtons)
            {
                // RedButton gives the red background with White text, TransparentRedButton gives
                // the separator background with Color1, and anything else gives the gray-border
                // background with Color11.
                case NumberOfButtons.OneButtonCenter:

                    var oneButtonCenter = view.FindViewById<Button>(Resource.Id.button_center);

                    if (Vp.ColorFirstButton.Equals(ButtonStyle.RedButton))
                    {
                        oneButtonCenter.SetBackgroundResource(Resource.Drawable.bg_red_button);
                        oneButtonCenter.SetTextColor(White);
                    }
                    else if (Vp.ColorFirstButton.Equals(ButtonStyle.TransparentRedButton))
                    {
                        oneButtonCenter.SetBackgroundResource(Resource.Drawable.bg_whiteappseparator_button);
                        oneButtonCenter.SetTextColor(Color1);
                    }
                    else
                    {
                        oneButtonCenter.SetBackgroundResource(Resource.Drawable.bg_grayborder_button);
                        oneButtonCenter.SetTextColor(Color11);
                    }

                    // Only the centered container is shown, which also clears any arrangement an
                    // earlier bind of this holder left visible.
                    LayoutButtonCenter.Visibility = ViewStates.Visible;
                    LayoutButtonLeft.Visibility = ViewStates.Gone;
                    LayoutDoubleButton.Visibility = ViewStates.Gone;
                    LayoutIconButtons.Visibility = ViewStates.Gone;

                    // The handler is removed before it is added, so a tap raises ButtonClick once
                    // however often the holder is bound.
                    oneButtonCenter.Click -= Button_Click;
                    oneButtonCenter.Click += Button_Click;
                    // Button_Click reads this tag back and raises ButtonClick with it; a tag that
                    // is not a CtaTeaser arrives as null.
                    oneButtonCenter.Tag = Vp.FirstButton;
                    oneButtonCenter.Text = Vp.ButtonOneLabel;
                    // Clickable is cleared after the handler is attached, because attaching a
                    // click listener makes an Android view clickable again.
                    if (IsRecyclerViewItem)
                    {
                        oneButtonCenter.Clickable = false;
                    }
                    break;

                // Same styling and wiring as the centered case, but on the left-aligned button and
                // its container.
                case NumberOfButtons.OneButtonLeft:
                    var oneButtonLeft = view.FindViewById<Button>(Resource.Id.button_left);

                    if (Vp.ColorFirstButton.Equals(ButtonStyle.RedButton))
                    {
                        oneButtonLeft.SetBackgroundResource(Resource.Drawable.bg_red_button);
                        oneButtonLeft.SetTextColor(White);
                    }
                    else if (Vp.ColorFirstButton.Equals(ButtonStyle.TransparentRedButton))
                    {
                        oneButtonLeft.SetBackgroundResource(Resource.Drawable.bg_whiteappseparator_button);
                        oneButtonLeft.SetTextColor(Color1);
                    }
                    else
                    {
                        oneButtonLeft.SetBackgroundResource(Resource.Drawable.bg_grayborder_button);
                        oneButtonLeft.SetTextColor(Color11);
                    }

                    LayoutButtonCenter.Visibility = ViewStates.Gone;
                    LayoutButtonLeft.Visibility = ViewStates.Visible;
                    LayoutDoubleButton.Visibility = ViewStates.Gone;
                    LayoutIconButtons.Visibility = ViewStates.Gone;

                    oneButtonLeft.Click -= Button_Click;
                    oneButtonLeft.Click += Button_Click;
                    oneButtonLeft.Tag = Vp.FirstButton;
                    oneButtonLeft.Text = Vp.ButtonOneLabel;
                    if (IsRecyclerViewItem)
                    {
                        oneButtonLeft.Clickable = false;
                    }
                    break;

                // The two buttons are styled independently from ColorFirstButton and
                // ColorSecondButton.
                case NumberOfButtons.TwoButtons:
                    var firstButton = view.FindViewById<Button>(Resource.Id.firstbutton);
                    var secondButton = view.FindViewById<Button>(Resource.Id.secondbutton);


                    if (Vp.ColorFirstButton.Equals(ButtonStyle.RedButton))
                    {
                        firstButton.SetBackgroundResource(Resource.Drawable.bg_red_button);
                        firstButton.SetTextColor(White);
                    }
                    else if (Vp.ColorFirstButton.Equals(ButtonStyle.TransparentRedButton))
                    {
                        firstButton.SetBackgroundResource(Resource.Drawable.bg_whiteappseparator_button);
                        firstButton.SetTextColor(Color1);
                    }
                    else
                    {
                        firstButton.SetBackgroundResource(Resource.Drawable.bg_grayborder_button);
                        firstButton.SetTextColor(Color11);
                    }

                    if (Vp.ColorSecondButton.Equals(ButtonStyle.RedButton))
                    {
                        secondButton.SetBackgroundResource(Resource.Drawable.bg_red_button);
                        secondButton.SetTextColor(White);
                    }
                    else if (Vp.ColorSecondButton.Equals(ButtonStyle.TransparentRedButton))
                    {
                        secondButton.SetBackgroundResource(Resource.Drawable.bg_whiteappseparator_button);
                        secondButton.SetTextColor(Color1);
                    }
                    else
                    {
                        secondButton.SetBackgroundResource(Resource.Drawable.bg_grayborder_button);
                        secondButton.SetTextColor(Color11);
                    }

                    LayoutButtonCenter.Visibility = ViewStates.Gone;
                    LayoutButtonLeft.Visibility = ViewStates.Gone;
                    LayoutDoubleButton.Visibility = ViewStates.Visible;
                    LayoutIconButtons.Visibility = ViewStates.Gone;



                    // Removing the handler before adding it keeps one handler per button when the
                    // holder is bound again.
                    secondButton.Click -= Button_Click;
                    secondButton.Click += Button_Click;
                    // The second button carries Vp.SecondButton and the first carries
                    // Vp.FirstButton, each with its own label.
                    secondButton.Tag = Vp.SecondButton;
                    secondButton.Text = Vp.ButtonTwoLabel;

                    firstButton.Click -= Button_Click;
                    firstButton.Click += Button_Click;
                    firstButton.Tag = Vp.FirstButton;
                    firstButton.Text = Vp.ButtonOneLabel;

                    if (IsRecyclerViewItem)
                    {
                        secondButton.Clickable = false;
                        firstButton.Clickable = false;
                    }
                    break;

                // In the icon row, taps go to IconButton_Click and each toggle's Tag holds its own
                // cta entry.
                case NumberOfButtons.ImageButton:

                    LayoutButtonCenter.Visibility = ViewStates.Gone;
                    LayoutButtonLeft.Visibility = ViewStates.Gone;
                    LayoutDoubleButton.Visibility = ViewStates.Gone;
                    LayoutIconButtons.Visibility = ViewStates.Visible;

                    // There are only five toggle buttons; cta entries beyond five are not shown.
                    for (int i = 0; i < teaser.cta.Count && i < buttonList.Count; i++)
                    {
                        buttonList[i].Visibility = ViewStates.Visible;
                        buttonList[i].Tag = teaser.cta[i];
                        buttonList[i].Click -= IconButton_Click;
                        buttonList[i].Click += IconButton_Click;
                        if (IsRecyclerViewItem)
                        {
                            buttonList[i].Clickable = false;
                        }
                        // With an empty Icon the toggle keeps whatever button drawable it had
                        // before, possibly from an earlier bind.
                        if (!String.IsNullOrEmpty(teaser.cta[i].Icon))
                        {
                            // The state list shows Icon while the toggle is not selected and
                            // IconSelected while it is. The minus sign makes an entry match when
                            // the state is absent.
                            var selecor = new StateListDrawable();
                            int iconIdNotSelected = Application.Context.Resources.GetIdentifier(teaser.cta[i].Icon, "drawable", Application.Context.PackageName);
                            int iconIdSelected = Application.Context.Resources.GetIdentifier(teaser.cta[i].IconSelected, "drawable", Application.Context.PackageName);
                            // A name with no matching drawable gives id 0, and that state is then
                            // left out of the list.
                            if (iconIdNotSelected != 0)
                                selecor.AddState(new int[] { -global::Android.Resource.Attribute.StateSelected }, Android.Support.V4.Content.ContextCompat.GetDrawable(Application.Context, iconIdNotSelected));
                            if (iconIdSelected != 0)
                                selecor.AddState(new int[] { global::Android.Resource.Attribute.StateSelected }, Android.Support.V4.Content.ContextCompat.GetDrawable(Application.Context, iconIdSelected));
                            buttonList[i].SetButtonDrawable(selecor);
                        }


                    }
                    break;

                // The Default case hides every button container.
                case NumberOfButtons.Default:
                    LayoutButtonCenter.Visibility = ViewStates.Gone;
                    LayoutButtonLeft.Visibility = ViewStates.Gone;
                    LayoutDoubleButton.Visibility = ViewStates.Gone;
                    LayoutIconButtons.Visibility = ViewStates.Gone;
                    break;
            }
        }

        /// <summary>
        /// Raised for text-button taps with the CtaTeaser from the tapped button's Tag.
        /// </summary>
        public event Action<CtaTeaser> ButtonClick;

        void Button_Click(object sender, EventArgs e)
        {
            var TeaserButton = sender as View;
            CtaTeaser tag = TeaserButton.Tag as CtaTeaser;
            ButtonClick?.Invoke(tag);
        }

        /// <summary>
        /// Raised for icon taps after the selection has moved to the tapped icon.
        /// </summary>
        public event Action<CtaTeaser> IconButtonClick;
        /// <summary>
        /// The previously tapped icon. It survives rebinds of this holder and loses its selection
        /// on the next tap.
        /// </summary>
        ToggleButton oldView;

        /// <summary>
        /// Marks the tapped icon selected and the earlier one unselected, so their state-list
        /// images swap. It then raises IconButtonClick and records the tapped icon last.
        /// </summary>
        void IconButton_Click(object sender, EventArgs e)
        {
            var TeaserButton = sender as ToggleButton;
            CtaTeaser tag = TeaserButton.Tag as CtaTeaser;
            TeaserButton.Selected = true;
            if (oldView != null)
            {
                oldView.Selected = false;
            }
            IconButtonClick?.Invoke(tag);
            oldView = TeaserButton;
        }
    }
}
