/*
 * Selectable row control built from the country layout, with a title, a description, an optional
 * icon with spacer, and a trailing arrow image. disableView, enableView and setSelectedView switch
 * it between three states by changing text colours, visibility and whether the row reacts to
 * clicks. OnClick forwards to ClickAction only while a click listener is registered.
 * HideAlwaysIconFlag suppresses the icon in the selected state, and the text and arrow properties
 * push their values into the child views as they are set.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Telriria.Droid.Helpers;
using Java.Lang;
using Org.Json;

namespace Telriria.Droid.Views
{
    public class MultiCountrySelectView : Android.Support.Constraints.ConstraintLayout, View.IOnClickListener
    {
        View RootLayout;
        public TextView Title_text, Descr_text;
        public ImageView Icon;
        public Space SpaceIcon;
        public ImageView ArrowImageView;

        Color ColorDisable;
        Color ColorTitleActive;
        Color ColorActive;
        Color ColorSelected;

        bool hideAlwaysIconFlag;


        string _stringArrowImageView;
        /// <summary>
        /// The value is a drawable name, resolved to a resource id by GetDrawableResourceId before
        /// it is set on the arrow.
        /// </summary>
        public string StringArrowImageView
        {
            get => _stringArrowImageView;
            set {
                _stringArrowImageView = value;
                ArrowImageView.SetImageResource(AndroidExtensions.GetDrawableResourceId(value));
            }
        }

        ICharSequence _titleTextFormat;
        public ICharSequence TitleTextFormat
        {
            get { return _titleTextFormat; }
            set {
                Title_text.TextFormatted = value;
                _titleTextFormat = value;
            }
        }

        ICharSequence _descrTextFormat;
        public ICharSequence DescrTextFormat
        {
            get { return _descrTextFormat; }
            set {
                Descr_text.TextFormatted = value;
                _descrTextFormat = value;
            }
        }
        public Action ClickAction { get; set; }

        public MultiCountrySelectView(Context context) : base(context)
        {
            Init(context);
        }

        public MultiCountrySelectView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context, attrs);
        }

        public MultiCountrySelectView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init(context, attrs);
        }


        void Init(Context context, IAttributeSet attrs = null)
        {
            var inflater = LayoutInflater.From(context);
            var v = inflater.Inflate(Resource.Layout.country, this, true);
            // Inflate with attachToRoot true returns the root passed in, so RootLayout is this
            // view and click handling covers the whole row.
            this.RootLayout = v;
            Title_text = v.FindViewById<TextView>(Resource.Id.title);
            Descr_text = v.FindViewById<TextView>(Resource.Id.descr);
            Icon = v.FindViewById<ImageView>(Resource.Id.button_add_new);
            SpaceIcon = v.FindViewById<Space>(Resource.Id.SpaceIcon);
            ArrowImageView = v.FindViewById<ImageView>(Resource.Id.ArrowImage);


            // telririaColor is shared by the active title and the selected description, so those
            // two always match.
            ColorDisable = base.Context.Resources.GetColor(Resource.Color.telriria_gray);
            ColorTitleActive = base.Context.Resources.GetColor(Resource.Color.telririaColor);
            ColorActive = base.Context.Resources.GetColor(Resource.Color.telriria_dark_gray);
            ColorSelected = base.Context.Resources.GetColor(Resource.Color.telririaColor);

        }

        /// <summary>
        /// The flag is never cleared, so after this call setSelectedView keeps the icon and spacer
        /// hidden for the life of the view.
        /// </summary>
        public void HideAlwaysIconFlag() {
            hideAlwaysIconFlag = true;
            Icon.Visibility = ViewStates.Gone;
            SpaceIcon.Visibility = ViewStates.Gone;
        }

        public void disableView()
        {
            Title_text.SetTextColor(ColorDisable);
            Descr_text.SetTextColor(ColorDisable);
            // Removing the listener makes the row inert: ClickAction is not invoked until
            // enableView or setSelectedView registers this view again.
            RootLayout.SetOnClickListener(null);
            Icon.Visibility = ViewStates.Gone;
            SpaceIcon.Visibility = ViewStates.Gone;
            ArrowImageView.Visibility = ViewStates.Gone;
        }

        public void enableView()
        {
            Title_text.SetTextColor(ColorTitleActive);
            Descr_text.SetTextColor(ColorActive);
            RootLayout.SetOnClickListener(this);
            // Enabled rows show the arrow but never the icon; only setSelectedView can show the
            // icon.
            Icon.Visibility = ViewStates.Gone;
            SpaceIcon.Visibility = ViewStates.Gone;
            ArrowImageView.Visibility = ViewStates.Visible;
        }

        public void setSelectedView()
        {
            Title_text.SetTextColor(ColorTitleActive);
            // The selected state differs from the enabled state only in the description colour and
            // in the icon, which is shown unless HideAlwaysIconFlag was called.
            Descr_text.SetTextColor(ColorSelected);
            RootLayout.SetOnClickListener(this);
            if (!hideAlwaysIconFlag)
            {
                Icon.Visibility = ViewStates.Visible;
                SpaceIcon.Visibility = ViewStates.Visible;
            }
            ArrowImageView.Visibility = ViewStates.Visible;
        }

        public void OnClick(View v)
        {
            // When ClickAction is null, a click does nothing.
            ClickAction?.Invoke();
        }

    }
}
