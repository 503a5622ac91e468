/*
 * Binds a TeaserModel to an inflated teaser card. Assigning Teaser builds a TeaserViewProperties
 * (Vp). UpdateView then loads the background image through Picasso, sets title and subtitle, and
 * calls SetBottomButtons. SetBottomButtons picks at most one of four bottom layouts from
 * Vp.ButtonNumber: a centre button, a left button, two buttons, or a row of up to five icon
 * toggles. It styles each control from Vp and tags it with its call-to-action. Button_Click and
 * IconButton_Click read that tag back and raise ButtonClick or IconButtonClick. For list items the
 * close image is hidden and every shown control is made non-clickable.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using Telriria.Droid.Helpers;
using Telriria.Helpers;
using Telriria.Models;
using Newtonsoft.Json;
using Square.Picasso;
using System;
using System.Collections.Generic;


namespace Telriria.Droid.Controllers.Companion
{
    public class TeaserType2ViewHolder : TeaserBaseViewHolder
    {
        /// <summary>
        /// Layout inflated by NewInstance and reported by TeaserLayout. It is static and writable,
        /// so changing it affects every instance created afterwards.
        /// </summary>
        public static int LayoutResource = Resource.Layout.BaseTeaserType2Layout;

        /// <summary>
        /// The five icon slots. They are looked up again on every bind and put into the icons list
        /// in this order, which is the order in which cta entries are mapped onto them.
        /// </summary>
        private ToggleButton FirstIcon;
        private ToggleButton SecondIcon;
        private ToggleButton ThirdIcon;
        private ToggleButton FourthIcon;
        private ToggleButton FifthIcon;
        /// <summary>
        /// The four bottom containers. UpdateView assigns them before it calls SetBottomButtons,
        /// which switches their visibility, so SetBottomButtons depends on running from UpdateView.
        /// </summary>
        private LinearLayout LayoutButtonCenter;
        private LinearLayout LayoutButtonLeft;
        private LinearLayout LayoutDoubleButton;
        private LinearLayout LayoutIconButtons;
        /// <summary>
        /// Set only by the two-argument constructor and never changed afterwards. A holder built
        /// from a ViewGroup keeps false, so its close image stays as laid out and its buttons keep
        /// their clickability.
        /// </summary>
        private bool IsRecyclerViewItem;

        public TeaserType2ViewHolder(View itemView, bool isRecyclerViewItem) : base(itemView)
        {
            IsRecyclerViewItem = isRecyclerViewItem;
        }

        /// <summary>
        /// Leaves IsRecyclerViewItem at its default of false.
        /// </summary>
        public TeaserType2ViewHolder(ViewGroup parent) : base(parent)
        {
        }

        /// <summary>
        /// Inflates with attachToRoot false, so the view gets the parent's layout params without
        /// being added to it. The caller or a RecyclerView is then free to attach it.
        /// </summary>
        public static TeaserType2ViewHolder NewInstance(ViewGroup parent, bool isRecyclerViewItem)
        {
            View view = LayoutInflater.From(parent.Context).Inflate(LayoutResource, parent, false);

            return new TeaserType2ViewHolder(view, isRecyclerViewItem);
        }

        public override int TeaserLayout
        {
            get
            {
                return LayoutResource;
            }
        }

        private TeaserModel _Teaser;
        /// <summary>
        /// Setting Teaser performs the whole bind. Vp must be rebuilt before UpdateView, because
        /// UpdateView and SetBottomButtons read button count, colours, labels and tags from Vp
        /// rather than from the model. Assigning the same model again repeats the full bind.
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
        private ImageView _CloseImage;
        /// <summary>
        /// The first read looks the view up and caches it; later reads return the same instance.
        /// </summary>
        public ImageView CloseImage
        {
            get
            {
                if (_CloseImage == null)
                {
                    _CloseImage = ItemView.FindViewById<ImageView>(Resource.Id.CloseImage);
                }

                return _CloseImage;
            }
        }
        public TeaserViewProperties Vp { get; set; }
        /// <summary>
        /// The icon toggle tapped most recently. IconButton_Click clears its Selected state when a
        /// different icon is tapped. It survives rebinds of this holder.
        /// </summary>
        private ToggleButton oldView;
        private void UpdateView()
        {
            TextView title = ItemView.FindViewById<TextView>(Resource.Id.TitleTextView);
            TextView subtitle = ItemView.FindViewById<TextView>(Resource.Id.SubtitleTextView);

            // Kept in fields rather than locals because SetBottomButtons changes their visibility.
            LayoutButtonCenter = ItemView.FindViewById<LinearLayout>(Resource.Id.LayoutButtonCenter);
            LayoutButtonLeft = ItemView.FindViewById<LinearLayout>(Resource.Id.LayoutButtonLeft);
            LayoutDoubleButton = ItemView.FindViewById<LinearLayout>(Resource.Id.LayoutDoubleButton);
            LayoutIconButtons = ItemView.FindViewById<LinearLayout>(Resource.Id.LayoutIconButtons);
            ImageView BackgroundImageView = ItemView.FindViewById<ImageView>(Resource.Id.BackgroundImageView);

            // The check is on BackgroundImage, but the load uses BackgroundImageURL. With no image
            // the view is cleared.
            if (!string.IsNullOrEmpty(Teaser.BackgroundImage))
            {
                Picasso picasso = PicassoHolder.Picasso;
                picasso.Load(Teaser.BackgroundImageURL).Placeholder(Resource.Drawable.loading_teaser).Into(BackgroundImageView);
            }
            else
            {
                // Cancelling matters when the view is reused: a request started by an earlier bind
                // could otherwise still finish and put an old image back after the view was
                // cleared.
                PicassoHolder.Picasso.CancelRequest(BackgroundImageView);
                BackgroundImageView.SetImageDrawable(null);
            }

            // This only ever hides the close image. The outcome therefore depends on
            // IsRecyclerViewItem alone and not on the teaser being bound.
            if (IsRecyclerViewItem)
            {
                CloseImage.Visibility = ViewStates.Invisible;
            }

            SetBottomButtons(Vp.ButtonNumber, ItemView, Teaser);


            title.Text = Teaser.Title;

            subtitle.Text = Teaser.Subtitle;
        }
        /// <summary>
        /// Each matched case sets all four container visibilities itself, so whatever the previous
        /// bind showed is fully replaced. A NumberOfButtons value matched by no case leaves the
        /// containers exactly as the previous bind left them; only the icons are reset.
        /// </summary>
        void SetBottomButtons(NumberOfButtons numberOfButtons, View view, TeaserModel teaser)
        {
            FirstIcon = view.FindViewById<ToggleButton>(Resource.Id.FirstIcon);
            SecondIcon = view.FindViewById<ToggleButton>(Resource.Id.SecondIcon);
            ThirdIcon = view.FindViewById<ToggleButton>(Resource.Id.ThirdIcon);
            FourthIcon = view.FindViewById<ToggleButton>(Resource.Id.FourthIcon);
            FifthIcon = view.FindViewById<ToggleButton>(Resource.Id.FifthIcon);

            List<ToggleButton> icons = new List<ToggleButton>();
            icons.Add(FirstIcon);
            icons.Add(SecondIcon);
            icons.Add(ThirdIcon);
            icons.Add(FourthIcon);
            icons.Add(FifthIcon);



            //hidde all icons
            foreach (ToggleButton toggleButton in icons)
            {
                // Hiding every slot first stops icons from a previous, larger bind from lingering.
                // For example, binding 5 cta entries and then 2 leaves slots 3 to 5 hidden.
                toggleButton.Visibility = ViewStates.Gone;
            }

            switch (numberOfButtons)
            {
                case NumberOfButtons.OneButtonCenter:
                    Button FirstButtonCenter = view.FindViewById<Button>(Resource.Id.FirstButtonCenter);

                    // Colour mapping: RedButton gives red_button_round with White text,
                    // TransparentRedButton gives transparent_button_red_round with Color1, and any
                    // other value gives transparent_button_round with Color11. Every button below
                    // repeats the same three-way choice.
                    if (Vp.ColorFirstButton.Equals(ButtonStyle.RedButton))
                    {
                        FirstButtonCenter.SetBackgroundResource(Resource.Drawable.red_button_round);
                        FirstButtonCenter.SetTextColor(White);

                    }
                    else if (Vp.ColorFirstButton.Equals(ButtonStyle.TransparentRedButton))
                    {
                        FirstButtonCenter.SetBackgroundResource(Resource.Drawable.transparent_button_red_round);
                        FirstButtonCenter.SetTextColor(Color1);
                    }
                    else
                    {
                        FirstButtonCenter.SetBackgroundResource(Resource.Drawable.transparent_button_round);
                        FirstButtonCenter.SetTextColor(Color11);
                    }



                    LayoutButtonCenter.Visibility = ViewStates.Visible;
                    LayoutButtonLeft.Visibility = ViewStates.Gone;
                    LayoutDoubleButton.Visibility = ViewStates.Gone;
                    LayoutIconButtons.Visibility = ViewStates.Gone;

                    // Removing before adding keeps exactly one subscription. A reused holder would
                    // otherwise gain one more handler per bind and raise ButtonClick several times
                    // per tap.
                    FirstButtonCenter.Click -= Button_Click;
                    FirstButtonCenter.Click += Button_Click;
                    // Button_Click reads this Tag back with "as CtaTeaser", so listeners receive
                    // null if Vp.FirstButton is not a CtaTeaser.
                    FirstButtonCenter.Tag = Vp.FirstButton;

                    // The Clickable reset below has to follow the Click subscription, because
                    // attaching an Android click listener makes a view clickable again.
                    FirstButtonCenter.Text = Vp.ButtonOneLabel;
                    //enable button clicks only if not from list
                    if (IsRecyclerViewItem)
                        FirstButtonCenter.Clickable = false;
                    break;
                // Same steps as the centre case, applied to FirstButtonLeft inside
                // LayoutButtonLeft.
                case NumberOfButtons.OneButtonLeft:
                    Button FirstButtonLeft = view.FindViewById<Button>(Resource.Id.FirstButtonLeft);

                    if (Vp.ColorFirstButton.Equals(ButtonStyle.RedButton))
                    {
                        FirstButtonLeft.SetBackgroundResource(Resource.Drawable.red_button_round);
                        FirstButtonLeft.SetTextColor(White);

                    }
                    else if (Vp.ColorFirstButton.Equals(ButtonStyle.TransparentRedButton))
                    {
                        FirstButtonLeft.SetBackgroundResource(Resource.Drawable.transparent_button_red_round);
                        FirstButtonLeft.SetTextColor(Color1);
                    }
                    else
                    {
                        FirstButtonLeft.SetBackgroundResource(Resource.Drawable.transparent_button_round);
                        FirstButtonLeft.SetTextColor(Color11);
                    }

                    LayoutButtonCenter.Visibility = ViewStates.Gone;
                    LayoutButtonLeft.Visibility = ViewStates.Visible;
                    LayoutDoubleButton.Visibility = ViewStates.Gone;
                    LayoutIconButtons.Visibility = ViewStates.Gone;


                    FirstButtonLeft.Click -= Button_Click;
                    FirstButtonLeft.Click += Button_Click;
                    FirstButtonLeft.Tag = Vp.FirstButton;

                    FirstButtonLeft.Text = Vp.ButtonOneLabel;
                    //enable button clicks only if not from list
                    if (IsRecyclerViewItem)
                        FirstButtonLeft.Clickable = false;
                    break;
                // The two buttons are styled independently: ColorFirstButton drives FirstButton
                // and ColorSecondButton drives SecondButton. Each is tagged with its own cta from
                // Vp.
                case NumberOfButtons.TwoButtons:
                    Button FirstButton = view.FindViewById<Button>(Resource.Id.FirstButton);
                    Button SecondButton = view.FindViewById<Button>(Resource.Id.SecondButton);

                    if (Vp.ColorFirstButton.Equals(ButtonStyle.RedButton))
                    {
                        FirstButton.SetBackgroundResource(Resource.Drawable.red_button_round);
                        FirstButton.SetTextColor(White);
                    }
                    else if (Vp.ColorFirstButton.Equals(ButtonStyle.TransparentRedButton))
                    {
                        FirstButton.SetBackgroundResource(Resource.Drawable.transparent_button_red_round);
                        FirstButton.SetTextColor(Color1);
                    }
                    else
                    {
                        FirstButton.SetBackgroundResource(Resource.Drawable.transparent_button_round);
                        FirstButton.SetTextColor(Color11);
                    }

                    if (Vp.ColorSecondButton.Equals(ButtonStyle.RedButton))
                    {
                        SecondButton.SetBackgroundResource(Resource.Drawable.red_button_round);
                        SecondButton.SetTextColor(White);
                    }
                    else if (Vp.ColorSecondButton.Equals(ButtonStyle.TransparentRedButton))
                    {
                        SecondButton.SetBackgroundResource(Resource.Drawable.transparent_button_red_round);
                        SecondButton.SetTextColor(Color1);
                    }
                    else
                    {
                        SecondButton.SetBackgroundResource(Resource.Drawable.transparent_button_round);
                        SecondButton.SetTextColor(Color11);
                    }

                    LayoutButtonCenter.Visibility = ViewStates.Gone;
                    LayoutButtonLeft.Visibility = ViewStates.Gone;
                    LayoutDoubleButton.Visibility = ViewStates.Visible;
                    LayoutIconButtons.Visibility = ViewStates.Gone;


                    SecondButton.Click -= Button_Click;
                    SecondButton.Click += Button_Click;
                    SecondButton.Tag = Vp.SecondButton;

                    FirstButton.Click -= Button_Click;
                    FirstButton.Click += Button_Click;
                    FirstButton.Tag = Vp.FirstButton;
                    //Set Text
                    SecondButton.Text = Vp.ButtonTwoLabel;
                    FirstButton.Text = Vp.ButtonOneLabel;
                    //enable button clicks only if not from list
                    if (IsRecyclerViewItem)
                    {
                        SecondButton.Clickable = false;
                        FirstButton.Clickable = false;
                    }
                    break;
                case NumberOfButtons.ImageButton:
                    LayoutButtonCenter.Visibility = ViewStates.Gone;
                    LayoutButtonLeft.Visibility = ViewStates.Gone;
                    LayoutDoubleButton.Visibility = ViewStates.Gone;
                    LayoutIconButtons.Visibility = ViewStates.Visible;

                    // One icon per cta entry. The list has five slots, so cta entries beyond the
                    // fifth are not shown.
                    for (int i = 0; i < teaser.cta.Count && i < icons.Count; i++)
                    {
                        // Each visible icon carries its cta entry as its Tag for IconButton_Click.
                        // With 3 entries, slots 1 to 3 show and slots 4 and 5 stay hidden from the
                        // earlier loop.
                        icons[i].Visibility = ViewStates.Visible;
                        icons[i].Tag = teaser.cta[i];
                        icons[i].Click -= IconButton_Click;
                        icons[i].Click += IconButton_Click;
                        if (IsRecyclerViewItem)
                            icons[i].Clickable = false;
                        // When Icon is null or empty this block is skipped, and the toggle keeps
                        // whatever button drawable it already had.
                        if (!string.IsNullOrEmpty(teaser.cta[i].Icon))
                        {
                            // A new state list is built per bind. The unselected state shows the
                            // Icon drawable and the selected state shows the IconSelected
                            // drawable. It keys on Selected, which IconButton_Click sets, not on
                            // the toggle's checked state.
                            StateListDrawable listDrawable = new StateListDrawable();
                            // GetIdentifier looks the name up among the app's drawable resources
                            // and returns 0 when nothing matches. A 0 id skips that state, so an
                            // unknown IconSelected name leaves the selected state with no picture.
                            int drawableId1 = Android.App.Application.Context.Resources.GetIdentifier(teaser.cta[i].Icon, "drawable",
                               Android.App.Application.Context.PackageName);

                            int drawableId2 = Android.App.Application.Context.Resources.GetIdentifier(teaser.cta[i].IconSelected, "drawable",
                              Android.App.Application.Context.PackageName);

                            //Default
                            if (drawableId1 != 0)
                            {
                                listDrawable.AddState(new int[] { -Android.Resource.Attribute.StateSelected }, ContextCompat.GetDrawable(Android.App.Application.Context, drawableId1));
                            }
                            if (drawableId2 != 0)
                            {
                                listDrawable.AddState(new int[] { Android.Resource.Attribute.StateSelected }, ContextCompat.GetDrawable(Android.App.Application.Context, drawableId2));
                            }
                            icons[i].SetButtonDrawable(listDrawable);
                        }




                    }

                    break;
                // Shows no bottom area at all; the icons are already hidden by the loop above.
                case NumberOfButtons.Default:
                    LayoutButtonCenter.Visibility = ViewStates.Gone;
                    LayoutButtonLeft.Visibility = ViewStates.Gone;
                    LayoutDoubleButton.Visibility = ViewStates.Gone;
                    LayoutIconButtons.Visibility = ViewStates.Gone;
                    break;
            }


        }
        /// <summary>
        /// Raised with the tapped button's cta from the centre, left or two-button layout.
        /// </summary>
        public event Action<CtaTeaser> ButtonClick;
        /// <summary>
        /// Shared by every text button. The cta comes from the Tag set in SetBottomButtons, so a
        /// tap acts on whatever the latest bind stored.
        /// </summary>
        void Button_Click(object sender, EventArgs e)
        {
            View button = sender as View;

            CtaTeaser ctaTeaser = button.Tag as CtaTeaser;
            ButtonClick?.Invoke(ctaTeaser);
        }

        /// <summary>
        /// Raised with the cta of the tapped icon in the icon row.
        /// </summary>
        public event Action<CtaTeaser> IconButtonClick;
        /// <summary>
        /// Keeps one selected icon: it marks the tapped toggle Selected, clears the previously
        /// tapped one, notifies listeners, then remembers the tapped one. For example, tapping icon
        /// 2 and then icon 4 leaves icon 2 unselected and icon 4 showing its IconSelected drawable.
        /// </summary>
        void IconButton_Click(object sender, EventArgs e)
        {
            ToggleButton button = sender as ToggleButton;

            CtaTeaser ctaTeaser = button.Tag as CtaTeaser;

            button.Selected = true;
            if (oldView != null)
                oldView.Selected = false;
            IconButtonClick?.Invoke(ctaTeaser);

            oldView = button;
        }
    }
}
