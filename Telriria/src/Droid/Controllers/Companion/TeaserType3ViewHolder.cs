/*
 * Binds a TeaserModel to a teaser card that has no background image, only a title, a subtitle and
 * a bottom action area. Assigning Teaser creates a TeaserViewProperties (Vp) and runs UpdateView.
 * UpdateView finds the views, fills the text and calls SetBottomButtons. SetBottomButtons uses
 * Vp.ButtonNumber to show a centre button, a left button, two buttons, an icon row, or nothing,
 * and tags each control with its call-to-action. Taps are turned back into ButtonClick and
 * IconButtonClick events carrying that tag. Holders created as list items hide the close image and
 * disable clicks on the shown controls.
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
using Telriria.Helpers;
using Telriria.Models;
using Newtonsoft.Json;
using Square.Picasso;
using System;
using System.Collections.Generic;


namespace Telriria.Droid.Controllers.Companion
{
    public class TeaserType3ViewHolder : TeaserBaseViewHolder
    {
        /// <summary>
        /// The layout that NewInstance inflates and TeaserLayout returns. It is a writable static,
        /// so reassigning it changes every later instance.
        /// </summary>
        public static int LayoutResource = Resource.Layout.BaseTeaserType3Layout;

        /// <summary>
        /// Icon toggles, refreshed by SetBottomButtons on each bind. Their order here is the order
        /// in which cta entries fill them.
        /// </summary>
        private ToggleButton FirstIcon;
        private ToggleButton SecondIcon;
        private ToggleButton ThirdIcon;
        private ToggleButton FourthIcon;
        private ToggleButton FifthIcon;
        /// <summary>
        /// Bottom containers assigned in UpdateView. SetBottomButtons uses them, so calling it
        /// before UpdateView has run would find them unset.
        /// </summary>
        private LinearLayout LayoutButtonCenter;
        private LinearLayout LayoutButtonLeft;
        private LinearLayout LayoutDoubleButton;
        private LinearLayout LayoutIconButtons;
        /// <summary>
        /// Fixed when the two-argument constructor runs. The ViewGroup constructor leaves it false.
        /// </summary>
        private bool IsRecyclerViewItem;

        public TeaserType3ViewHolder(View itemView, bool isRecyclerViewItem) : base(itemView)
        {
            IsRecyclerViewItem = isRecyclerViewItem;
        }

        /// <summary>
        /// IsRecyclerViewItem stays false for holders built this way.
        /// </summary>
        public TeaserType3ViewHolder(ViewGroup parent) : base(parent)
        {
        }

        /// <summary>
        /// The inflated view is not attached to parent (attachToRoot false); it only takes the
        /// parent's layout params.
        /// </summary>
        public static TeaserType3ViewHolder NewInstance(ViewGroup parent, bool isRecyclerViewItem)
        {
            View view = LayoutInflater.From(parent.Context).Inflate(LayoutResource, parent, false);

            return new TeaserType3ViewHolder(view, isRecyclerViewItem);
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
        /// The setter drives the bind. Vp has to exist before UpdateView, because everything about
        /// the buttons is read from Vp. Reassigning even the same model redoes the bind.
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
        /// Lazily found on first access and reused from then on.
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
        /// The last icon tapped, remembered so that the next tap on another icon can clear its
        /// Selected state.
        /// </summary>
        private ToggleButton oldView;
        private void UpdateView()
        {
            TextView title = ItemView.FindViewById<TextView>(Resource.Id.TitleTextView);
            TextView subtitle = ItemView.FindViewById<TextView>(Resource.Id.SubtitleTextView);

            // Stored as fields because SetBottomButtons toggles their visibility after this
            // lookup.
            LayoutButtonCenter = ItemView.FindViewById<LinearLayout>(Resource.Id.LayoutButtonCenter);
            LayoutButtonLeft = ItemView.FindViewById<LinearLayout>(Resource.Id.LayoutButtonLeft);
            LayoutDoubleButton = ItemView.FindViewById<LinearLayout>(Resource.Id.LayoutDoubleButton);
            LayoutIconButtons = ItemView.FindViewById<LinearLayout>(Resource.Id.LayoutIconButtons);

            // The close image is hidden, never re-shown here, so its state depends only on how the
            // holder was constructed.
            if (IsRecyclerViewItem)
            {
                CloseImage.Visibility = ViewStates.Invisible;
            }

            SetBottomButtons(Vp.ButtonNumber, ItemView, Teaser);


            title.Text = Teaser.Title;

            subtitle.Text = Teaser.Subtitle;
        }
        /// <summary>
        /// Each case sets all four containers, so the previous bind's choice is overwritten. An
        /// unmatched NumberOfButtons value leaves the containers as they were and only resets the
        /// icons.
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
                // Starting from all icons gone means a bind with fewer cta entries than the last
                // one leaves no stale icons visible.
                toggleButton.Visibility = ViewStates.Gone;
            }

            switch (numberOfButtons)
            {
                case NumberOfButtons.OneButtonCenter:
                    Button FirstButtonCenter = view.FindViewById<Button>(Resource.Id.FirstButtonCenter);

                    // RedButton maps to red_button_round with White text, TransparentRedButton to
                    // transparent_button_red_round with Color1, and any other style to
                    // transparent_button_round with Color11. The same mapping is applied to each
                    // button below.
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

                    // The -= before += keeps one handler per button however many times the holder
                    // is rebound, so each tap raises ButtonClick once.
                    FirstButtonCenter.Click -= Button_Click;
                    FirstButtonCenter.Click += Button_Click;
                    // The cta stored here is what Button_Click passes on; a Tag that is not a
                    // CtaTeaser arrives as null.
                    FirstButtonCenter.Tag = Vp.FirstButton;

                    // The Clickable = false below must stay after the Click subscription, because
                    // subscribing installs an Android click listener, which turns clicking back
                    // on.
                    FirstButtonCenter.Text = Vp.ButtonOneLabel;
                    //enable button clicks only if not from list
                    if (IsRecyclerViewItem)
                        FirstButtonCenter.Clickable = false;
                    break;
                // Mirrors the centre case, using FirstButtonLeft and LayoutButtonLeft.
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
                // Both buttons get their own style, tag and label: the first from
                // ColorFirstButton, FirstButton and ButtonOneLabel, the second from
                // ColorSecondButton, SecondButton and ButtonTwoLabel.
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

                    // At most five icons are filled, one per cta entry. For example, 7 entries
                    // show 5 icons, and 2 entries show icons 1 and 2.
                    for (int i = 0; i < teaser.cta.Count && i < icons.Count; i++)
                    {
                        icons[i].Visibility = ViewStates.Visible;
                        icons[i].Tag = teaser.cta[i];
                        icons[i].Click -= IconButton_Click;
                        icons[i].Click += IconButton_Click;
                        if (IsRecyclerViewItem)
                            icons[i].Clickable = false;
                        // An empty Icon skips the drawable setup, leaving the toggle's current
                        // button drawable in place.
                        if (!string.IsNullOrEmpty(teaser.cta[i].Icon))
                        {
                            StateListDrawable listDrawable = new StateListDrawable();
                            // A returned id of 0 means no drawable with that name exists in the
                            // app package, and the matching state is then left out.
                            int drawableId1 = Android.App.Application.Context.Resources.GetIdentifier(teaser.cta[i].Icon, "drawable",
                               Android.App.Application.Context.PackageName);

                            int drawableId2 = Android.App.Application.Context.Resources.GetIdentifier(teaser.cta[i].IconSelected, "drawable",
                              Android.App.Application.Context.PackageName);

                            //Default
                            if (drawableId1 != 0)
                            {
                                // The negated attribute matches the not-selected state, so Icon
                                // shows by default and IconSelected only while the toggle is
                                // Selected.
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
                // Hides every bottom container, so the card shows only title and subtitle.
                case NumberOfButtons.Default:
                    LayoutButtonCenter.Visibility = ViewStates.Gone;
                    LayoutButtonLeft.Visibility = ViewStates.Gone;
                    LayoutDoubleButton.Visibility = ViewStates.Gone;
                    LayoutIconButtons.Visibility = ViewStates.Gone;
                    break;
            }


        }
        public event Action<CtaTeaser> ButtonClick;
        /// <summary>
        /// Forwards the tapped button's Tag, as a CtaTeaser, to ButtonClick subscribers.
        /// </summary>
        void Button_Click(object sender, EventArgs e)
        {
            View button = sender as View;

            CtaTeaser ctaTeaser = button.Tag as CtaTeaser;
            ButtonClick?.Invoke(ctaTeaser);
        }

        public event Action<CtaTeaser> IconButtonClick;
        /// <summary>
        /// The new icon is selected before the old one is cleared, listeners then receive its cta,
        /// and only afterwards is it stored in oldView. This keeps a single icon selected across
        /// taps.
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
