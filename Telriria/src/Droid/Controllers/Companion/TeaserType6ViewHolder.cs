/*
 * Binds one TeaserModel to the teaser layout, which has a title, a subtitle, HTML content and a
 * row of call-to-action controls. Assigning Teaser rebuilds Vp from the model and calls
 * UpdateView, which fills in the text and then calls SetBottomButtons. SetBottomButtons uses
 * Vp.ButtonNumber to show one of four button areas (centre, left, double or icons), or none of
 * them. Each shown control stores a CtaTeaser in its Tag, and a tap passes that CtaTeaser out
 * through ButtonClick or IconButtonClick. When the holder is built as a recycler item, the close
 * image is hidden and the main layout and the shown buttons are made non-clickable.
 */
using Telriria.Models;
using Telriria.Helpers;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using Telriria.Droid.Helpers;
using System;
using System.Collections.Generic;


namespace Telriria.Droid.Controllers.Companion
{
    public class TeaserType6ViewHolder : TeaserBaseViewHolder
    {
        #region Variables
        // VARS
        private ToggleButton FirstIcon, SecondIcon, ThirdIcon, FourthIcon, FifthIcon;
        private RelativeLayout LayoutMain;
        private LinearLayout LayoutButtonCenter, LayoutButtonLeft, LayoutDoubleButton, LayoutIconButtons;
        /// <summary>
        /// Only the two-argument constructor sets this; a holder built through the ViewGroup
        /// constructor keeps it false, so its close image and buttons stay interactive.
        /// </summary>
        private bool IsRecyclerViewItem;
        /// <summary>
        /// Inflated by NewInstance and reported through TeaserLayout, so both always agree on the
        /// layout.
        /// </summary>
        public static int LayoutResource = Resource.Layout.SingleImageTeaserView;
        private TeaserModel _Teaser;

        // WIDGETS
        private ImageView _CloseImage;
        #endregion

        //GETTERS AND SETTERS
        #region Getters and Setters
        public TeaserType6ViewHolder(View itemView, bool isRecyclerViewItem) : base(itemView)
        {
            this.IsRecyclerViewItem = isRecyclerViewItem;
        }
        public TeaserType6ViewHolder(ViewGroup parent) : base(parent) { }

        // FACTORY
        public static TeaserType6ViewHolder NewInstance(ViewGroup parent, bool isRecyclerViewItem)
        {
            // Passing the parent with attachToRoot false gives the view the parent's layout
            // parameters without adding it, leaving the recycler or the caller to attach it.
            var itemView = LayoutInflater.From(parent.Context).Inflate(LayoutResource, parent, false);
            return new TeaserType6ViewHolder(itemView, isRecyclerViewItem);
        }
        public override int TeaserLayout => LayoutResource;

        public override TeaserModel Teaser
        {
            get => _Teaser;
            set
            {
                // The order matters: Vp must be rebuilt before UpdateView runs, because
                // SetBottomButtons reads the button count, styles, tags and labels from Vp and not
                // from the model.
                _Teaser = value;
                Vp = new Telriria.Helpers.TeaserViewProperties(_Teaser);
                UpdateView();
            }
        }

        /// <summary>
        /// The image is looked up on first access and cached. UpdateView reads it only in recycler
        /// mode.
        /// </summary>
        public ImageView CloseImage
        {
            get
            {
                if (_CloseImage == null)
                {
                    _CloseImage = ItemView.FindViewById<ImageView>(Resource.Id.closeImage);
                }
                return _CloseImage;
            }
        }
        #endregion


        /// <summary>
        /// This is replaced on every Teaser assignment, so a value set from outside lasts only
        /// until the next bind.
        /// </summary>
        public TeaserViewProperties Vp { get; set; }
        #region Private methods
        private void UpdateView()
        {
            //WIDGETS
            TextView title = ItemView.FindViewById<TextView>(Resource.Id.title);
            TextView subtitle = ItemView.FindViewById<TextView>(Resource.Id.subtitle);
            TextView contentHtml = ItemView.FindViewById<TextView> (Resource.Id.content);
            // These layout fields must be assigned before SetBottomButtons runs, because each case
            // there switches their visibility.
            LayoutMain = ItemView.FindViewById<RelativeLayout>(Resource.Id.layoutMain);            
            LayoutButtonCenter = ItemView.FindViewById<LinearLayout>(Resource.Id.layoutCenter);
            LayoutButtonLeft = ItemView.FindViewById<LinearLayout>(Resource.Id.layoutLeft);
            LayoutDoubleButton = ItemView.FindViewById<LinearLayout>(Resource.Id.layoutDoubleButton);
            LayoutIconButtons = ItemView.FindViewById<LinearLayout>(Resource.Id.layoutIconButtons);

            if(IsRecyclerViewItem)
            {
                // Invisible, not Gone, keeps the close image's space, so the layout of a recycler
                // row matches the stand-alone teaser.
                CloseImage.Visibility = ViewStates.Invisible;
                LayoutMain.Clickable = false;
            }

            SetBottomButtons(Vp.ButtonNumber, ItemView, Teaser);


            title.Text = Teaser.Title;
            subtitle.Text = Teaser.Subtitle;
            // The content is rendered as HTML through the FromHtml call, not assigned as plain
            // text like the title and subtitle.
            contentHtml.FromHtml(Teaser.Content);
        }

        /// <summary>
        /// The view and teaser are passed in explicitly. Only the ImageButton case reads the
        /// teaser, because icon actions come from teaser.cta; every other case takes its labels and
        /// tags from Vp.
        /// </summary>
        private void SetBottomButtons(NumberOfButtons numberOfButtons, View view, TeaserModel teaser)
        {
            FirstIcon = view.FindViewById<ToggleButton>(Resource.Id.iconButton1);
            SecondIcon = view.FindViewById<ToggleButton>(Resource.Id.iconButton2);
            ThirdIcon = view.FindViewById<ToggleButton>(Resource.Id.iconButton3);
            FourthIcon = view.FindViewById<ToggleButton>(Resource.Id.iconButton4);
            FifthIcon = view.FindViewById<ToggleButton>(Resource.Id.iconButton5);

            List<ToggleButton> iconButtonsList = new List<ToggleButton>();
            iconButtonsList.Add(FirstIcon);
            iconButtonsList.Add(SecondIcon);
            iconButtonsList.Add(ThirdIcon);
            iconButtonsList.Add(FourthIcon);
            iconButtonsList.Add(FifthIcon);

            // All five icons are hidden first, so icons left visible by an earlier teaser with
            // more actions disappear when the holder is rebound to one with fewer.
            foreach (var icon in iconButtonsList)
                icon.Visibility = ViewStates.Gone;

            switch (numberOfButtons)
            {
                case NumberOfButtons.OneButtonCenter:
                    var button = view.FindViewById<Button>(Resource.Id.btnCenter); 
                    // Style mapping used for every button below: RedButton gives the accent colour
                    // background with White text, TransparentRedButton gives the
                    // noRoundedButtonRed drawable with Color1, and any other style gives the
                    // bordered drawable with Color11.
                    if (Vp.ColorFirstButton.Equals(ButtonStyle.RedButton))
                    {
                        button.SetBackgroundResource(Resource.Color.cAccent);
                        button.SetTextColor(White);
                    }
                    else if (Vp.ColorFirstButton.Equals(ButtonStyle.TransparentRedButton))
                    {
                        button.SetBackgroundResource(Resource.Drawable.noRoundedButtonRed);
                        button.SetTextColor(Color1);
                    }
                    else
                    {
                        button.SetBackgroundResource(Resource.Drawable.noRoundedButtonBorderRed);
                        button.SetTextColor(Color11);
                    }
                    LayoutButtonCenter.Visibility = ViewStates.Visible;
                    LayoutButtonLeft.Visibility = ViewStates.Gone;
                    LayoutDoubleButton.Visibility = ViewStates.Gone;
                    LayoutIconButtons.Visibility = ViewStates.Gone;
                    // The handler is removed before it is added, so a rebound holder raises
                    // ButtonClick once per tap.
                    button.Click -= Button_Click;
                    button.Click += Button_Click;
                    // Button_Click reads this CtaTeaser back from the sender and hands it to
                    // ButtonClick subscribers.
                    button.Tag = Vp.FirstButton;
                    button.Text = Vp.ButtonOneLabel;
                    // Clickable is cleared after the handler is attached because in Android,
                    // attaching a click listener makes a view clickable again; with the opposite
                    // order the button would still respond.
                    if(IsRecyclerViewItem)
                    {
                        button.Clickable = false;
                    }
                    break;
                case NumberOfButtons.OneButtonLeft:
                    // This case has the same styling and wiring as the centre case, but uses the
                    // left-aligned button and layout.
                    var buttonLeft = view.FindViewById<Button>(Resource.Id.btnLeft);
                    if (Vp.ColorFirstButton.Equals(ButtonStyle.RedButton))
                    {
                        buttonLeft.SetBackgroundResource(Resource.Color.cAccent);
                        buttonLeft.SetTextColor(White);
                    }
                    else if (Vp.ColorFirstButton.Equals(ButtonStyle.TransparentRedButton))
                    {
                        buttonLeft.SetBackgroundResource(Resource.Drawable.noRoundedButtonRed);
                        buttonLeft.SetTextColor(Color1);
                    }
                    else
                    {
                        buttonLeft.SetBackgroundResource(Resource.Drawable.noRoundedButtonBorderRed);
                        buttonLeft.SetTextColor(Color11);
                    }
                    LayoutButtonCenter.Visibility = ViewStates.Gone;
                    LayoutButtonLeft.Visibility = ViewStates.Visible;
                    LayoutDoubleButton.Visibility = ViewStates.Gone;
                    LayoutIconButtons.Visibility = ViewStates.Gone;
                    buttonLeft.Click -= Button_Click;
                    buttonLeft.Click += Button_Click;
                    buttonLeft.Tag = Vp.FirstButton;
                    buttonLeft.Text = Vp.ButtonOneLabel;
                    if (IsRecyclerViewItem)
                    {
                        buttonLeft.Clickable = false;
                    }
                    break;
                case NumberOfButtons.TwoButtons:
                    var buttonOne = view.FindViewById<Button>(Resource.Id.btnOne);
                    var buttonTwo = view.FindViewById<Button>(Resource.Id.btnTwo);

                    // The two buttons are styled independently, the first by ColorFirstButton and
                    // the second by ColorSecondButton, and are tagged with FirstButton and
                    // SecondButton respectively.
                    if (Vp.ColorFirstButton.Equals(ButtonStyle.RedButton))
                    {
                        buttonOne.SetBackgroundResource(Resource.Color.cAccent);
                        buttonOne.SetTextColor(White);
                    }
                    else if (Vp.ColorFirstButton.Equals(ButtonStyle.TransparentRedButton))
                    {
                        buttonOne.SetBackgroundResource(Resource.Drawable.noRoundedButtonRed);
                        buttonOne.SetTextColor(Color1);
                    }
                    else
                    {
                        buttonOne.SetBackgroundResource(Resource.Drawable.noRoundedButtonBorderRed);
                        buttonOne.SetTextColor(Color11);
                    }
                    if (Vp.ColorSecondButton.Equals(ButtonStyle.RedButton))
                    {
                        buttonTwo.SetBackgroundResource(Resource.Color.cAccent);
                        buttonTwo.SetTextColor(White);
                    }
                    else if (Vp.ColorSecondButton.Equals(ButtonStyle.TransparentRedButton))
                    {
                        buttonTwo.SetBackgroundResource(Resource.Drawable.noRoundedButtonRed);
                        buttonTwo.SetTextColor(Color1);
                    }
                    else
                    {
                        buttonTwo.SetBackgroundResource(Resource.Drawable.noRoundedButtonBorderRed);
                        buttonTwo.SetTextColor(Color11);
                    }
                    LayoutButtonCenter.Visibility = ViewStates.Gone;
                    LayoutButtonLeft.Visibility = ViewStates.Gone;
                    LayoutDoubleButton.Visibility = ViewStates.Visible;
                    LayoutIconButtons.Visibility = ViewStates.Gone;
                    buttonTwo.Click -= Button_Click;
                    buttonTwo.Click += Button_Click;
                    buttonTwo.Tag = Vp.SecondButton;
                    buttonTwo.Text = Vp.ButtonTwoLabel;
                    buttonOne.Click -= Button_Click;
                    buttonOne.Click += Button_Click;
                    buttonOne.Tag = Vp.FirstButton;
                    buttonOne.Text = Vp.ButtonOneLabel;
                    if (IsRecyclerViewItem)
                    {
                        buttonTwo.Clickable = false;
                        buttonOne.Clickable = false;
                    }
                    break;
                case NumberOfButtons.ImageButton:
                    // Only the icon row is shown. The loop makes visible as many icons as there
                    // are cta entries, up to five, and the rest stay Gone from the reset above.
                    LayoutButtonCenter.Visibility = ViewStates.Gone;
                    LayoutButtonLeft.Visibility = ViewStates.Gone;
                    LayoutDoubleButton.Visibility = ViewStates.Gone;
                    LayoutIconButtons.Visibility = ViewStates.Visible;
                    // Only the first cta.Count icons are shown; actions beyond the five-item list
                    // are not displayed.
                    for (int i = 0; i < teaser.cta.Count && i < iconButtonsList.Count; i++)
                    {                        
                        iconButtonsList[i].Visibility = ViewStates.Visible;
                        // IconButton_Click reads the CtaTeaser back from this tag.
                        iconButtonsList[i].Tag = teaser.cta[i];
                        iconButtonsList[i].Click -= IconButton_Click;
                        iconButtonsList[i].Click += IconButton_Click;
                        if (IsRecyclerViewItem)
                        {
                            iconButtonsList[i].Clickable = false;
                        }
                        // An empty Icon name leaves the toggle's current button drawable in place.
                        // Otherwise, Icon and IconSelected are resolved as drawable names in the
                        // app package. GetIdentifier returns 0 for an unknown name, and that state
                        // is then skipped, so if both names are unknown the toggle gets an empty
                        // StateListDrawable.
                        if (!string.IsNullOrEmpty(teaser.cta[i].Icon))
                        {
                            StateListDrawable stateListDrawable = new StateListDrawable();
                            var idDr = Android.App.Application.Context.Resources.GetIdentifier(teaser.cta[i].Icon, "drawable", Android.App.Application.Context.PackageName);
                            var idSelectedDr = Android.App.Application.Context.Resources.GetIdentifier(teaser.cta[i].IconSelected, "drawable", Android.App.Application.Context.PackageName);
                            if (idDr != 0)
                            {
                                // A negated state attribute matches when the view is not selected,
                                // so this drawable shows while Selected is false and the
                                // IconSelected drawable shows while it is true.
                                stateListDrawable.AddState(new int[] { -Android.Resource.Attribute.StateSelected }, ContextCompat.GetDrawable(Android.App.Application.Context, idDr));
                            }
                            if (idSelectedDr != 0)
                            {
                                stateListDrawable.AddState(new int[] { Android.Resource.Attribute.StateSelected }, ContextCompat.GetDrawable(Android.App.Application.Context, idSelectedDr));
                            }
                            iconButtonsList[i].SetButtonDrawable(stateListDrawable);
                        }
                    }
                    break;

                case NumberOfButtons.Default:
                    // Default hides all four areas, so the teaser shows only its text.
                    LayoutButtonCenter.Visibility = ViewStates.Gone;
                    LayoutButtonLeft.Visibility = ViewStates.Gone;
                    LayoutDoubleButton.Visibility = ViewStates.Gone;
                    LayoutIconButtons.Visibility = ViewStates.Gone;
                    break;
            }
        }
        #endregion
        #region Events
        public event Action<CtaTeaser> ButtonClick;
        void Button_Click(object sender, EventArgs e)
        {
            // If the tag is not a CtaTeaser, the as-cast yields null and subscribers receive null.
            var senderView = sender as View;
            var tag = senderView.Tag as CtaTeaser;
            this.ButtonClick?.Invoke(tag);
        }

        public event Action<CtaTeaser> IconButtonClick;
        /// <summary>
        /// Holds the most recently tapped icon so the next tap can clear its Selected flag, which
        /// keeps at most one highlighted icon in the usual case.
        /// </summary>
        ToggleButton oldView;
        void IconButton_Click(object sender, EventArgs e)
        {
            var senderView = sender as ToggleButton;
            var tag = senderView.Tag as CtaTeaser;            
            // The Selected flag, not the toggle's Checked state, drives the selected and
            // unselected drawables built in SetBottomButtons.
            senderView.Selected = true;
            if(oldView!=null)
            {
                oldView.Selected = false;
            }
            this.IconButtonClick?.Invoke(tag);
            oldView = senderView;
        }
        #endregion
    }
}
