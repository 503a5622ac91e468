/*
 * Binds one TeaserModel to a type-4 teaser card: title, subtitle, a background icon, and one of
 * four call-to-action button arrangements. Setting Teaser builds a fresh TeaserViewProperties in
 * Vp and then calls UpdateView. UpdateView looks the views up again and passes Vp.ButtonNumber to
 * SetBottomButtons, which chooses the button layout to show. Taps come back through Button_Click
 * or IconButton_Click. Each reads the CtaTeaser stored in the tapped view's Tag and raises
 * ButtonClick or IconButtonClick. The oldView field is shared across taps, so selecting an icon
 * clears the selection of the icon tapped before it.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Telriria.Models;
using Android.Content;
using Telriria.Helpers;
using Square.Picasso;
using Android.Content.PM;

namespace Telriria.Droid.Controllers.Companion
{
    /// <summary>
    /// Layouts and icon fields are looked up again on every bind. Only the close image is cached,
    /// and oldView carries the last tapped icon from one tap to the next.
    /// </summary>
    public class TeaserType4ViewHolder : TeaserBaseViewHolder
    {
        /// <summary>
        /// The five icon toggles are filled in by SetBottomButtons. Their order there decides which
        /// cta entry each one shows.
        /// </summary>
        ToggleButton FirstIcon, SecondIcon, ThirdIcon, FourthIcon, FifthIcon;
        /// <summary>
        /// These are the containers for the four button arrangements. Each case of the switch in
        /// SetBottomButtons leaves at most one of them visible.
        /// </summary>
        LinearLayout LayoutButtonCenter, LayoutButtonLeft, LayoutDoubleButton, LayoutIconButtons;
        /// <summary>
        /// Fixed at construction. When true, it hides the close image and makes every CTA button
        /// non-clickable. The ViewGroup constructor leaves it false.
        /// </summary>
        bool IsRecyclerViewItem;
        TeaserModel _Teaser;

        /// <summary>
        /// Cache for CloseImage, filled on first access.
        /// </summary>
        ImageView _CloseImage;
        /// <summary>
        /// The layout inflated by NewInstance and reported by TeaserLayout. It is a mutable static
        /// shared by all instances.
        /// </summary>
        public static int LayoutResource = Resource.Layout.TeaserType4;

        public TeaserType4ViewHolder(View itemView, bool isRecyclerViewItem) : base(itemView)
        {
            IsRecyclerViewItem = isRecyclerViewItem;
        }
        /// <summary>
        /// Passes parent straight to the base constructor without inflating anything here, and
        /// leaves IsRecyclerViewItem false.
        /// </summary>
        public TeaserType4ViewHolder(ViewGroup parent) : base(parent)
        {}

        /// <summary>
        /// Inflates LayoutResource against parent with attachToRoot false. The parent's layout
        /// parameters apply, but attaching the view is left to the caller, such as a RecyclerView.
        /// </summary>
        public static TeaserType4ViewHolder NewInstance(ViewGroup parent, bool isRecyclerViewItem)
        {
            View v = LayoutInflater.From(parent.Context).Inflate(LayoutResource, parent, false);

            return new TeaserType4ViewHolder(v, isRecyclerViewItem);
        }

        public override int TeaserLayout
        {
            get
            {
                return LayoutResource;
            }
        }

        /// <summary>
        /// Setting a teaser rebuilds Vp before calling UpdateView. UpdateView and SetBottomButtons
        /// read the button count, colors, labels and tags from Vp, so reversing the two steps would
        /// render the previous teaser's buttons.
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
        /// View properties derived from the current teaser. Replaced on each Teaser assignment and
        /// read throughout SetBottomButtons.
        /// </summary>
        public TeaserViewProperties Vp
        {
            get;
            set;
        }


        /// <summary>
        /// Rebinds every visible part of the card from Teaser and Vp. Views are looked up again on
        /// each call rather than cached in fields beforehand.
        /// </summary>
        private void UpdateView()
        {
            var TeaserImage = ItemView.FindViewById<ImageView>(Resource.Id.image);
            var TeaserTitle = ItemView.FindViewById<TextView>(Resource.Id.title);
            var TeaserSubtitle = ItemView.FindViewById<TextView>(Resource.Id.subTitle);

            LayoutButtonCenter = ItemView.FindViewById<LinearLayout>(Resource.Id.layout_button_center);
            LayoutButtonLeft = ItemView.FindViewById<LinearLayout>(Resource.Id.layout_button_left);
            LayoutDoubleButton = ItemView.FindViewById<LinearLayout>(Resource.Id.layout_double_button);
            LayoutIconButtons = ItemView.FindViewById<LinearLayout>(Resource.Id.layout_icon_button);


            // Only the recycler-item case touches the close image; otherwise it keeps the
            // visibility set in the layout.
            if (IsRecyclerViewItem)
            {
                CloseImage.Visibility = ViewStates.Invisible;
            }


            // SetBottomButtons also receives Teaser because the icon row reads teaser.cta
            // directly, while the text buttons read Vp.
            SetBottomButtons(Vp.ButtonNumber,ItemView , Teaser);      //CTA BUTTONS


            TeaserTitle.Text = Teaser.Title;
            TeaserSubtitle.Text = Teaser.Subtitle;
            // An icon name with no matching drawable makes GetIdentifier return 0, and the image
            // then gets no resource background. The image is cleared when Icon is empty.
            if (!String.IsNullOrEmpty(Teaser.Icon))
            {
                TeaserImage.SetBackgroundResource(Application.Context.Resources.GetIdentifier(Teaser.Icon, "drawable", Application.Context.PackageName));
            }
            else
            {
                TeaserImage.SetBackgroundResource(0);
            }
        }

        /// <summary>
        /// Shows the button arrangement chosen by numberOfButtons and styles it from Vp. It stores
        /// the matching CtaTeaser in each button's Tag, which is where the click handlers read it
        /// back from.
        /// </summary>
        private void SetBottomButtons(NumberOfButtons numberOfButtons, View view, TeaserModel teaser)
        {
            FirstIcon = view.FindViewById<ToggleButton>(Resource.Id.first_icon);
            SecondIcon = view.FindViewById<ToggleButton>(Resource.Id.second_icon);
            ThirdIcon = view.FindViewById<ToggleButton>(Resource.Id.third_icon);
            FourthIcon = view.FindViewById<ToggleButton>(Resource.Id.fourth_icon);
            FifthIcon = view.FindViewById<ToggleButton>(Resource.Id.fifth_icon);
            // List order maps cta index 0 to 4 onto the first to fifth icon.
            List<ToggleButton> buttonList = new List<ToggleButton>();
            buttonList.Add(FirstIcon);
            buttonList.Add(SecondIcon);
            buttonList.Add(ThirdIcon);
            buttonList.Add(FourthIcon);
            buttonList.Add(FifthIcon);
            // All five icons start hidden on every bind. A teaser with two cta entries therefore
            // does not keep icons shown from an earlier teaser with five.
            foreach (ToggleButton item in buttonList)
            {
                item.Visibility = ViewStates.Gone;
            }

            switch (numberOfButtons)
            {
                // Style rule shared by every text button. RedButton gets the red background with
                // White text, TransparentRedButton gets the separator background with Color1, and
                // any other value gets the gray-border background with Color11.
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

                    // Each case shows one container and hides the other three, clearing whatever
                    // an earlier bind of this holder showed.
                    LayoutButtonCenter.Visibility = ViewStates.Visible;
                    LayoutButtonLeft.Visibility = ViewStates.Gone;
                    LayoutDoubleButton.Visibility = ViewStates.Gone;
                    LayoutIconButtons.Visibility = ViewStates.Gone;

                    // The handler is removed before it is added, so a reused holder keeps a
                    // single handler and one tap raises ButtonClick once.
                    oneButtonCenter.Click -= Button_Click;
                    oneButtonCenter.Click += Button_Click;
                    // This tag is what Button_Click hands to ButtonClick. A tag that is not a
                    // CtaTeaser arrives there as null.
                    oneButtonCenter.Tag = Vp.FirstButton;
                    oneButtonCenter.Text = Vp.ButtonOneLabel;

                    // Clickable is cleared after the handler is attached, because attaching a
                    // click listener makes an Android view clickable again.
                    if (IsRecyclerViewItem)
                    {
                        oneButtonCenter.Clickable = false;
                    }

                    break;

                // Same styling and wiring as the centered case, but applied to the left-aligned
                // button and its container.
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

                // Each of the two buttons takes its style from its own color property, so they can
                // differ, for example a red first button beside a gray-border second one.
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

                    secondButton.Click -= Button_Click;
                    secondButton.Click += Button_Click;
                    // The second button carries Vp.SecondButton and the first carries
                    // Vp.FirstButton, so a tap reports the CTA for that button.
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

                // In the icon row, each shown toggle carries its cta entry as Tag and reports taps
                // through IconButton_Click instead of Button_Click.
                case NumberOfButtons.ImageButton:

                    LayoutButtonCenter.Visibility = ViewStates.Gone;
                    LayoutButtonLeft.Visibility = ViewStates.Gone;
                    LayoutDoubleButton.Visibility = ViewStates.Gone;
                    LayoutIconButtons.Visibility = ViewStates.Visible;

                    // Only five toggle buttons exist, so cta entries beyond the fifth are not
                    // shown. Icons beyond cta.Count stay hidden from the reset above.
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

                        // With an empty Icon the toggle keeps whatever button drawable it already
                        // had, possibly one from an earlier bind.
                        if (!String.IsNullOrEmpty(teaser.cta[i].Icon))
                        {
                            // The state list maps the not-selected state to Icon and the selected
                            // state to IconSelected. The leading minus on StateSelected makes an
                            // entry match when that state is absent.
                            var selecor = new StateListDrawable();
                            int iconIdNotSelected = Application.Context.Resources.GetIdentifier(teaser.cta[i].Icon, "drawable", Application.Context.PackageName);
                            int iconIdSelected = Application.Context.Resources.GetIdentifier(teaser.cta[i].IconSelected, "drawable", Application.Context.PackageName);
                            // GetIdentifier returns 0 when no drawable has the given name, and
                            // that state is then left out of the list.
                            if(iconIdNotSelected != 0)
                                selecor.AddState(new int[] { -global::Android.Resource.Attribute.StateSelected },  Android.Support.V4.Content.ContextCompat.GetDrawable(Application.Context, iconIdNotSelected));
                            if (iconIdSelected != 0)
                                selecor.AddState(new int[] { global::Android.Resource.Attribute.StateSelected }, Android.Support.V4.Content.ContextCompat.GetDrawable(Application.Context, iconIdSelected));
                            buttonList[i].SetButtonDrawable(selecor);
                        }
                    }
                    break;

                // The Default case hides all four containers, so the card shows no buttons.
                case NumberOfButtons.Default:
                    LayoutButtonCenter.Visibility = ViewStates.Gone;
                    LayoutButtonLeft.Visibility = ViewStates.Gone;
                    LayoutDoubleButton.Visibility = ViewStates.Gone;
                    LayoutIconButtons.Visibility = ViewStates.Gone;
                    break;
            }
        }

        /// <summary>
        /// Raised for text-button taps with the CtaTeaser taken from the tapped button's Tag.
        /// </summary>
        public event Action<CtaTeaser> ButtonClick;

        void Button_Click(object sender, EventArgs e)
        {
            var TeaserButton = sender as View;
            CtaTeaser tag = TeaserButton.Tag as CtaTeaser;
            ButtonClick?.Invoke(tag);
        }


        /// <summary>
        /// Raised for icon taps after the selection has been moved to the tapped icon.
        /// </summary>
        public event Action<CtaTeaser> IconButtonClick;
        /// <summary>
        /// The last tapped icon. It survives rebinds of this holder and loses its selection on the
        /// next icon tap.
        /// </summary>
        ToggleButton oldView;
        /// <summary>
        /// Selects the tapped icon and unselects the previous one, which switches their state-list
        /// images between IconSelected and Icon. It then raises IconButtonClick and records the
        /// tapped icon last, so the next tap can clear it.
        /// </summary>
        void IconButton_Click(object sender, EventArgs e)
        {
            var TeaserButton = sender as ToggleButton;
            CtaTeaser tag = TeaserButton.Tag as CtaTeaser;
            TeaserButton.Selected = true;
            if(oldView != null)
            {
                oldView.Selected = false;
            }
            IconButtonClick?.Invoke(tag);
            oldView = TeaserButton;
        }
    }
}
