/*
 * Draws teaser cards for a list and reports taps on them. A holder is made through NewInstance or
 * a constructor. Assigning WatchedTeaser or Teaser builds a TeaserViewProperties from the teaser
 * and then redraws. The redraw looks up the views, lets SetBottomButtons choose which button area
 * shows and wire each button, and fills in the title, subtitle and content texts. The CtaTeaser
 * behind each button travels in that view's Tag, so a tap raises ButtonClick or IconButtonClick
 * with it. A tap on the whole card raises OnViewClick with the holder, and the list-item flag
 * given at construction decides once whether the card's own controls are switched off.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;
using Android.Support.V4.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.App;
using Telriria.Models;
using Telriria.Droid.Helpers;
using Android.Content;
using Telriria.ViewModels;
using Telriria.Helpers;

namespace Telriria.Droid.Controllers.Companion
{
    /// <summary>
    /// Base holder for teaser cards. It caches the three colors once per holder, and a click on the
    /// whole item raises OnViewClick.
    /// </summary>
    public abstract class TeaserBaseViewHolder : RecyclerView.ViewHolder
    {
        protected TeaserBaseViewHolder(View itemView) : base(itemView)
        {
            itemView.Click += ItemView_Click;
            Color1 = new Color(itemView.Context.GetColor(Resource.Color.Color1));
            Color11 = new Color(itemView.Context.GetColor(Resource.Color.Color11));
            White = new Color(itemView.Context.GetColor(Resource.Color.White));
        }

        /// <summary>
        /// Each subclass reports the layout resource it inflates; TeaserType1ViewHolder returns its
        /// static LayoutResource here.
        /// </summary>
        public abstract int TeaserLayout { get; }

        public WatchedTeaser WatchedTeaser
        {
            get { return _WatchedTeaser; }
            set
            {
                this._WatchedTeaser = value;
                // Setting WatchedTeaser passes its Teaser on to the subclass setter, which redraws
                // the card. A null WatchedTeaser passes null through.
                this.Teaser = value?.Teaser;
            }
        }

        /// <summary>
        /// The setter is the redraw entry point. It receives null whenever WatchedTeaser, or the
        /// Teaser inside it, is null.
        /// </summary>
        public abstract TeaserModel Teaser { get; set; }

        /// <summary>
        /// Passes the holder itself rather than the teaser, so a subscriber reads WatchedTeaser or
        /// Teaser from it to learn which card was tapped.
        /// </summary>
        protected virtual void ItemView_Click(object sender, System.EventArgs e)
        {
            _OnViewClick?.Invoke(this);
        }

        protected readonly Color Color1;

        protected readonly Color Color11;

        protected readonly Color White;

        WatchedTeaser _WatchedTeaser;

        /// <summary>
        /// At most one subscriber is kept. Adding a handler replaces the previous one, and removing
        /// any handler clears it. This way a rebound holder never fires stale handlers.
        /// </summary>
        public event System.Action<TeaserBaseViewHolder> OnViewClick
        {
            add
            {
                _OnViewClick = null;
                this._OnViewClick = value;
            }
            remove
            {
                _OnViewClick -= value;
                this._OnViewClick = null;
            }
        }
        /// <summary>
        /// Backing field for OnViewClick; it is invoked only from ItemView_Click.
        /// </summary>
        event System.Action<TeaserBaseViewHolder> _OnViewClick;

    }

    public class TeaserType1ViewHolder : TeaserBaseViewHolder
    {
        /// <summary>
        /// Read both by NewInstance when inflating and by TeaserLayout, so the two always agree on
        /// the layout.
        /// </summary>
        public static int LayoutResource = Resource.Layout.TeaserId1;
        /// <summary>
        /// The five icon fields are reassigned on every SetBottomButtons call and hold the lookups
        /// from the latest redraw.
        /// </summary>
        private ToggleButton FirstIcon;
        private ToggleButton SecondIcon;
        private ToggleButton ThirdIcon;
        private ToggleButton FourthIcon;
        private ToggleButton FifthIcon;
        /// <summary>
        /// UpdateView assigns these four layouts before it calls SetBottomButtons, which sets their
        /// visibility; calling SetBottomButtons first on a new holder would hit null fields.
        /// </summary>
        private LinearLayout LayoutButtonCenter;
        private LinearLayout LayoutButtonLeft;
        private LinearLayout LayoutDoubleButton;
        private LinearLayout LayoutIconButtons;
        private RelativeLayout LayoutMain;
        bool IsRecyclerViewItem;
        private TeaserModel _Teaser;
        private ImageView _CloseImage;
        /// <summary>
        /// The icon tapped last. Only IconButton_Click changes it, so it is kept across Teaser
        /// assignments.
        /// </summary>
        private ToggleButton oldView;

        /// <summary>
        /// isRecyclerViewItem marks a card shown as a list item. Its close icon is hidden, and its
        /// buttons and main layout are made non-clickable.
        /// </summary>
        public TeaserType1ViewHolder(View itemView, bool isRecyclerViewItem) : base(itemView)
        {
            IsRecyclerViewItem = isRecyclerViewItem;
        }

        /// <summary>
        /// This constructor treats the parent itself as the item view and leaves IsRecyclerViewItem
        /// false.
        /// </summary>
        public TeaserType1ViewHolder(ViewGroup parent) : base(parent)
        {
        }

        /// <summary>
        /// attachToRoot is false, so parent only supplies layout parameters and the list adds the
        /// card itself; the holder's ItemView is the inflated card, unlike in the ViewGroup
        /// constructor.
        /// </summary>
        public static TeaserType1ViewHolder NewInstance(ViewGroup parent, bool isRecyclerViewItem)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(TeaserType1ViewHolder.LayoutResource, parent, false);
            return new TeaserType1ViewHolder(itemView, isRecyclerViewItem);
        }

        public override int TeaserLayout => LayoutResource;

        protected override void ItemView_Click(object sender, System.EventArgs e)
        {
            base.ItemView_Click(sender, e);

        }

        /// <summary>
        /// Every assignment rebuilds Vp and redraws the card. UpdateView reads Teaser.Title
        /// straight away, so a null teaser throws.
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
                // Vp must be rebuilt before UpdateView, because SetBottomButtons reads the button
                // count, styles, labels and tags from it; in the other order the card would be
                // drawn from the previous teaser's properties.
                Vp = new TeaserViewProperties(_Teaser);
                UpdateView();
            }
        }

        /// <summary>
        /// Unlike the views in UpdateView, the close image is cached after the first lookup that
        /// finds it; a null result is looked up again on the next read.
        /// </summary>
        public ImageView CloseImage
        {
            get
            {
                if (_CloseImage == null)
                {
                    _CloseImage = this.ItemView.FindViewById<ImageView>(Resource.Id.imageCloseCard);
                }
                return _CloseImage;
            }
        }
        /// <summary>
        /// Rebuilt from the teaser in the Teaser setter just before each redraw.
        /// </summary>
        public TeaserViewProperties Vp { get; set; }

        /// <summary>
        /// The views are looked up again on every redraw rather than cached, so they always belong
        /// to the current ItemView.
        /// </summary>
        void UpdateView()
        {
            TextView TagLabel = this.ItemView.FindViewById<TextView>(Resource.Id.tag);
            TextView TitleLabel = this.ItemView.FindViewById<TextView>(Resource.Id.titleInCard);
            TextView ContentText = this.ItemView.FindViewById<TextView>(Resource.Id.content);
            LayoutMain = this.ItemView.FindViewById<RelativeLayout>(Resource.Id.LayoutMain);
            LayoutButtonCenter = ItemView.FindViewById<LinearLayout>(Resource.Id.LayoutButtonCenter);
            LayoutButtonLeft = ItemView.FindViewById<LinearLayout>(Resource.Id.LayoutButtonLeft);
            LayoutDoubleButton = ItemView.FindViewById<LinearLayout>(Resource.Id.LayoutDoubleButton);
            LayoutIconButtons = ItemView.FindViewById<LinearLayout>(Resource.Id.ButtonStack);
            // The flag is fixed at construction, so nothing needs to undo these settings for a
            // holder of the other kind.
            if (IsRecyclerViewItem)
            {
                CloseImage.Visibility = ViewStates.Invisible;
                LayoutMain.Clickable = false;
            }

            // Runs before the texts are set, so a null Teaser throws inside SetBottomButtons if
            // the ImageButton case reads teaser.cta, and otherwise at Teaser.Title.
            SetBottomButtons(Vp.ButtonNumber, this.ItemView,Teaser);

            TagLabel.Text = Teaser.Title;
            TitleLabel.Text = Teaser.Subtitle;
            ContentText.FromHtml(Teaser.Content);

        }

        /// <summary>
        /// All five icons are hidden first, so a card reused from one with more icons does not keep
        /// showing the extra ones. Exactly one of the four button layouts is made visible for each
        /// case.
        /// </summary>
        private void SetBottomButtons(NumberOfButtons numberOfButtons, View view, TeaserModel teaser)
        {
            RelativeLayout teaser1Layout = view.FindViewById<RelativeLayout>(Resource.Id.LayoutMain);
            FirstIcon = view.FindViewById<ToggleButton>(Resource.Id.FirstIcon);
            SecondIcon = view.FindViewById<ToggleButton>(Resource.Id.SecondIcon);
            ThirdIcon = view.FindViewById<ToggleButton>(Resource.Id.ThirdIcon);
            FourthIcon = view.FindViewById<ToggleButton>(Resource.Id.FourthIcon);
            FifthIcon = view.FindViewById<ToggleButton>(Resource.Id.FifthIcon);

            // The list order maps cta entries to slots: with three entries, cta[0] to cta[2] go to
            // the first three icons, and the fourth and fifth stay Gone from the loop below.
            List<ToggleButton> ToggleButtonIcons = new List<ToggleButton>();
            ToggleButtonIcons.Add(FirstIcon);
            ToggleButtonIcons.Add(SecondIcon);
            ToggleButtonIcons.Add(ThirdIcon);
            ToggleButtonIcons.Add(FourthIcon);
            ToggleButtonIcons.Add(FifthIcon);
            foreach (var item in ToggleButtonIcons)
            {
                item.Visibility = ViewStates.Gone;
            }

            // A value that matches none of the cases leaves the four layouts as the previous
            // redraw set them, while the icons stay hidden.
            switch (numberOfButtons)
            {
                case NumberOfButtons.OneButtonCenter:
                    Button buttonOne;
                    buttonOne = view.FindViewById<Button>(Resource.Id.ButtonCenter);
                    // Only the two red styles are matched; any other style falls to the blue
                    // background with Color11 text. The same three-way mapping repeats for every
                    // text button below.
                    if (Vp.ColorFirstButton.Equals(ButtonStyle.RedButton))
                    {
                        buttonOne.SetBackgroundResource(Resource.Drawable.red_buttons_whitefont_rounded);
                        buttonOne.SetTextColor(White);
                    }
                    else if (Vp.ColorFirstButton.Equals(ButtonStyle.TransparentRedButton))
                    {
                        buttonOne.SetBackgroundResource(Resource.Drawable.transperent_redbutton);
                        buttonOne.SetTextColor(Color1);
                    }
                    else
                    {
                        buttonOne.SetBackgroundResource(Resource.Drawable.button_bluebackground_whitefont);
                        buttonOne.SetTextColor(Color11);
                    }
                    LayoutButtonCenter.Visibility = ViewStates.Visible;
                    LayoutButtonLeft.Visibility = ViewStates.Gone;
                    LayoutDoubleButton.Visibility = ViewStates.Gone;
                    LayoutIconButtons.Visibility = ViewStates.Gone;
                    // The click handler is removed before it is added on every redraw, so a
                    // recycled holder raises ButtonClick once per tap.
                    buttonOne.Click -= Button_Click;
                    buttonOne.Click += Button_Click;
                    // The tag carries the CtaTeaser that Button_Click passes on to subscribers.
                    buttonOne.Tag = Vp.FirstButton;
                    buttonOne.Text = Vp.ButtonOneLabel;
                    // This must come after the Click subscription, because attaching a click
                    // listener makes an Android view clickable again; in the other order the
                    // button would still respond to taps.
                    if (IsRecyclerViewItem)
                    {
                        buttonOne.Clickable = false;
                    }
                    break;

                // Same as the centered case, but on the left-aligned button and layout.
                case NumberOfButtons.OneButtonLeft:
                    Button buttonL;
                    buttonL = view.FindViewById<Button>(Resource.Id.ButtonLeft);
                    if (Vp.ColorFirstButton.Equals(ButtonStyle.RedButton))
                    {
                        buttonL.SetBackgroundResource(Resource.Drawable.red_buttons_whitefont_rounded);
                        buttonL.SetTextColor(White);
                    }
                    else if (Vp.ColorFirstButton.Equals(ButtonStyle.TransparentRedButton))
                    {
                        buttonL.SetBackgroundResource(Resource.Drawable.transperent_redbutton);
                        buttonL.SetTextColor(Color1);
                    }
                    else
                    {
                        buttonL.SetBackgroundResource(Resource.Drawable.button_bluebackground_whitefont);
                        buttonL.SetTextColor(Color11);
                    }
                    LayoutButtonCenter.Visibility = ViewStates.Gone;
                    LayoutButtonLeft.Visibility = ViewStates.Visible;
                    LayoutDoubleButton.Visibility = ViewStates.Gone;
                    LayoutIconButtons.Visibility = ViewStates.Gone;
                    buttonL.Click -= Button_Click;
                    buttonL.Click += Button_Click;
                    buttonL.Tag = Vp.FirstButton;
                    buttonL.Text = Vp.ButtonOneLabel;
                    if (IsRecyclerViewItem)
                    {
                        buttonL.Clickable = false;
                    }
                    break;

                // The left button takes the first style, tag and label, and the right button takes
                // the second, each through the same three-way style mapping.
                case NumberOfButtons.TwoButtons:
                    Button buttonLeft;
                    Button buttonRight;
                    buttonLeft = view.FindViewById<Button>(Resource.Id.LeftButton);
                    buttonRight = view.FindViewById<Button>(Resource.Id.RightButton);
                    if (Vp.ColorFirstButton.Equals(ButtonStyle.RedButton))
                    {
                        buttonLeft.SetBackgroundResource(Resource.Drawable.red_buttons_whitefont_rounded);
                        buttonLeft.SetTextColor(White);
                    }
                    else if (Vp.ColorFirstButton.Equals(ButtonStyle.TransparentRedButton))
                    {
                        buttonLeft.SetBackgroundResource(Resource.Drawable.transperent_redbutton);
                        buttonLeft.SetTextColor(Color1);
                    }
                    else
                    {
                        buttonLeft.SetBackgroundResource(Resource.Drawable.button_bluebackground_whitefont);
                        buttonLeft.SetTextColor(Color11);
                    }
                    if (Vp.ColorSecondButton.Equals(ButtonStyle.RedButton))
                    {
                        buttonRight.SetBackgroundResource(Resource.Drawable.red_buttons_whitefont_rounded);
                        buttonRight.SetTextColor(White);
                    }
                    else if (Vp.ColorSecondButton.Equals(ButtonStyle.TransparentRedButton))
                    {
                        buttonRight.SetBackgroundResource(Resource.Drawable.transperent_redbutton);
                        buttonRight.SetTextColor(Color1);
                    }
                    else
                    {
                        buttonRight.SetBackgroundResource(Resource.Drawable.button_bluebackground_whitefont);
                        buttonRight.SetTextColor(Color11);
                    }
                    LayoutButtonCenter.Visibility = ViewStates.Gone;
                    LayoutButtonLeft.Visibility = ViewStates.Gone;
                    LayoutDoubleButton.Visibility = ViewStates.Visible;
                    LayoutIconButtons.Visibility = ViewStates.Gone;
                    buttonRight.Click -= Button_Click;
                    buttonRight.Click += Button_Click;
                    buttonRight.Tag = Vp.SecondButton;
                    buttonRight.Text = Vp.ButtonTwoLabel;
                    buttonLeft.Click -= Button_Click;
                    buttonLeft.Click += Button_Click;
                    buttonLeft.Tag = Vp.FirstButton;
                    buttonLeft.Text = Vp.ButtonOneLabel;
                    if (IsRecyclerViewItem)
                    {
                        buttonRight.Clickable = false;
                        buttonLeft.Clickable = false;
                    }
                    break;

                // Here the entries come from teaser.cta directly, not from Vp, and a null cta list
                // throws at Count.
                case NumberOfButtons.ImageButton:
                    LayoutButtonCenter.Visibility = ViewStates.Gone;
                    LayoutButtonLeft.Visibility = ViewStates.Gone;
                    LayoutDoubleButton.Visibility = ViewStates.Gone;
                    LayoutIconButtons.Visibility = ViewStates.Visible;
                    // Only five icon slots exist, so cta entries beyond the fifth are not
                    // shown.
                    for (int i = 0; i < teaser.cta.Count && i < ToggleButtonIcons.Count; i++)
                    {
                        ToggleButtonIcons[i].Visibility = ViewStates.Visible;
                        ToggleButtonIcons[i].Tag = teaser.cta[i];
                        ToggleButtonIcons[i].Click -= IconButton_Click;
                        ToggleButtonIcons[i].Click += IconButton_Click;
                        // Placed after the Click subscription for the same reason as on the text
                        // buttons: attaching the listener would otherwise make the icon clickable
                        // again.
                        if (IsRecyclerViewItem)
                        {
                            ToggleButtonIcons[i].Clickable = false;
                        }
                        // The state drawable is only replaced when an Icon name is given. Either
                        // image is added only if its drawable name resolves to a nonzero id, so an
                        // unknown name drops that state.
                        if (!(string.IsNullOrEmpty(teaser.cta[i].Icon)))
                        {
                            // The unselected image is keyed on the negated StateSelected attribute
                            // and the selected image on StateSelected, so the icon picture follows
                            // the Selected flag that IconButton_Click sets.
                            StateListDrawable drawable = new StateListDrawable();
                            int resIconID = Application.Context.Resources.GetIdentifier(teaser.cta[i].Icon, "drawable", Application.Context.PackageName);
                            int resIconSelectedID = Application.Context.Resources.GetIdentifier(teaser.cta[i].IconSelected, "drawable", Application.Context.PackageName);
                            if (resIconID != 0)
                            {
                                drawable.AddState(new[] { -Android.Resource.Attribute.StateSelected }, ContextCompat.GetDrawable(Application.Context, resIconID));
                            }
                            if (resIconSelectedID != 0)
                            {
                                drawable.AddState(new[] { Android.Resource.Attribute.StateSelected }, ContextCompat.GetDrawable(Application.Context, resIconSelectedID));
                            }
                            // Replaces the toggle's button drawable for this slot only; slots
                            // whose entry has no Icon keep the drawable they already had.
                            ToggleButtonIcons[i].SetButtonDrawable(drawable);
                        }
                    }
                    break;
                // No button area is shown, so the card shows only its texts.
                case NumberOfButtons.Default:
                    LayoutButtonCenter.Visibility = ViewStates.Gone;
                    LayoutButtonLeft.Visibility = ViewStates.Gone;
                    LayoutDoubleButton.Visibility = ViewStates.Gone;
                    LayoutIconButtons.Visibility = ViewStates.Gone;
                    break;
            }
        }

        /// <summary>
        /// Shared by every text button. Subscribers receive the button's Tag cast as CtaTeaser, and
        /// a tag of any other type arrives as null.
        /// </summary>
        public event System.Action<CtaTeaser> ButtonClick;
        private void Button_Click(object sender, System.EventArgs e)
        {
            Button regular = sender as Button;
            var tag = regular.Tag as CtaTeaser;

            ButtonClick?.Invoke(tag);
        }
        /// <summary>
        /// Raised only by the icon slots of the ImageButton layout, separately from ButtonClick.
        /// </summary>
        public event System.Action<CtaTeaser> IconButtonClick;
        /// <summary>
        /// Behaves like a single-choice group. The tapped icon is selected and the previously
        /// tapped one is deselected before subscribers are told.
        /// </summary>
        private void IconButton_Click(object sender, System.EventArgs e)
        {

            var toggle_ = sender as ToggleButton;
            var tag = toggle_.Tag as CtaTeaser;
            // Uses Selected, which the StateListDrawable keys on, rather than the checked state a
            // ToggleButton flips on its own.
            toggle_.Selected = true;
            // Tapping the same icon twice sets it selected and then deselects it as oldView, so
            // the second tap leaves it unselected but still raises IconButtonClick.
            if(oldView!=null)
            oldView.Selected = false;
            IconButtonClick?.Invoke(tag);
            // Stored only after subscribers have run, so during the callback oldView still refers
            // to the previous icon.
            oldView = toggle_;
        }
    }

}
