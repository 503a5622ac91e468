/*
 * Hosts the control center screen and the screen for saving or editing a personal program, both
 * driven by view models through BaseFragment. ControlCenterFragment pairs a programs pager with a
 * three-page bottom-sheet pager by making the latter its Slave, and ControlCenterProgramsPager
 * snaps that slave back to its middle page when scrolling stops. ControlCenterControlsPagerAdaper
 * caches one ControlCenterControlsFragment per page, creating the middle one at construction.
 * SaveProgramFragment binds a name field, texts and a feature list to its view model, and in edit
 * mode hooks the parent toolbar button to a delete dialog while resumed. Event handlers added in
 * one lifecycle step are removed in a later one, so the order of these callbacks matters.
 */
using System;
using Telriria.Droid.Adapters;
using Telriria.Droid.Base;
using Telriria.Droid.Fragments.ControlCenter;
using Telriria.Droid.Helpers;
using Telriria.Droid.Views;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.NavigationModel;
using Telriria.ViewModels;
using Page = Telriria.ViewModels.Page;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Fragment = Android.Support.V4.App.Fragment;

namespace Telriria.Droid.Fragments
{
    public class ControlCenterFragment : BaseFragment<ControlCenterViewModel>
    {
        protected override int LayoutResource => Resource.Layout.control_center_fragment;

    
        /// <summary>
        /// Filled from color resources in OnViewCreated; they hold default color values until that
        /// has run.
        /// </summary>
        public Android.Graphics.Color Color1;
        public Android.Graphics.Color Color12;
        public static ControlCenterFragment NewInstance() => new ControlCenterFragment { Arguments = new Bundle() };

        public override void OnViewCreated(Android.Views.View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            Color1 = new Android.Graphics.Color(view.Context.GetColor(Resource.Color.dark_sky_blue));
            Color12 = new Android.Graphics.Color(view.Context.GetColor(Resource.Color.nyanza));

            // Consuming every touch here stops the overlay from passing gestures to the views it
            // covers.
            view.FindViewById<View>(Resource.Id.touch_intercept_view).Touch += (sender, e) => { e.Handled = true; };

            // Init runs before any view model value is read below, and is paired with DeInitialize
            // in OnDestroy.
            Vm.Init();

            ParentMainFragment.TitleText.Text = App.LabelProvider.Get("CC_00");
            var bottomSheetPager = view.FindViewById<ViewPager>(Resource.Id.bottomSheetViewPager);
            // Leaving the touch unhandled lets the pager's own scrolling still run after this
            // listener.
            bottomSheetPager.Touch += (sender, e) => { e.Handled = false; };
            bottomSheetPager.Adapter = new ControlCenterControlsPagerAdaper(ChildFragmentManager);
            // Starts on the middle page, the one the adapter builds with NewInstance(false); false
            // skips the scroll animation.
            bottomSheetPager.SetCurrentItem(1, false);
            // Unsubscribed both in Vm_ClosePage and in OnDestroy, so the handler runs at most once
            // per subscription.
            Vm.closePage += Vm_ClosePage;

            var programsScrollView = view.FindViewById<SynchronizableViewPager>(Resource.Id.programs_pager);
            var pagerAdapter = new ProgramsPagerAdapter(Context, this, programsScrollView);
            programsScrollView.Adapter = pagerAdapter;
            var marginSizes = (int)Resources.GetDimension(Resource.Dimension.preset_program_icon_margin);
            var marginOverlap = (int)Resources.GetDimension(Resource.Dimension.pager_overlap_margin);
            // Each side is padded by the icon margin plus the overlap, e.g. 16 px and 8 px give 24
            // px of padding, so neighbouring pages show at the edges.
            var margin = marginSizes + marginOverlap;
            // Without this the neighbouring pages would be cut off at the padding instead of
            // drawing into it.
            programsScrollView.SetClipToPadding(false);
            programsScrollView.PageMargin = marginOverlap;
            programsScrollView.SetPadding(margin, 0, margin, 0);

            // Opens the programs pager at the program the view model has selected.
            pagerAdapter.InitWith(Vm.SelectedProgramIndex);
            programsScrollView.SetPageTransformer(true,
                                                  new ProgramsPagerTransformer(Activity, margin, 0.9f));
            // Links the bottom sheet to the programs pager, so scrolling one can drive the other.
            programsScrollView.Slave = bottomSheetPager;
        }

        public override void OnResume()
        {
            base.OnResume();
            // When the device is charging, the screen closes itself as soon as it becomes visible
            // again.
            if (Vm.IsCharging)
                Vm_ClosePage();
        }


        public override NavigationDescriptor CurrentNavigationState()
        {
            return Vm.SetActualPageNavigationDescriptor();
        }

        
        
        #region Private methods
        /// <summary>
        /// Goes back through the parent fragment and then drops its own subscription. If
        /// OnBackPressed throws, the error is only logged and the handler stays subscribed until
        /// OnDestroy removes it.
        /// </summary>
        private void Vm_ClosePage()
        {
            try
            {
                ParentMainFragment?.OnBackPressed();
                Vm.closePage -= Vm_ClosePage;
            }
            catch (Exception e)
            {
                this.Log(e.ToString());
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Removing a handler that is already gone does nothing, so this is harmless after
            // Vm_ClosePage has run.
            Vm.closePage -= Vm_ClosePage;
            Vm.DeInitialize();
        }
        #endregion
    }

    /// <summary>
    /// Programs pager that returns its linked slave pager to the middle page, without animation,
    /// whenever a scroll settles.
    /// </summary>
    public class ControlCenterProgramsPager : SynchronizableViewPager
    {
        public ControlCenterProgramsPager(Context context) : base(context)
        {
        }

        public ControlCenterProgramsPager(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// Xamarin needs this JNI handle constructor to wrap a Java-side instance of the view.
        /// </summary>
        protected ControlCenterProgramsPager(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(
                javaReference, transfer)
        {

        }

        protected override void OnScrollIdle()
        {
            base.OnScrollIdle();
            Slave?.SetCurrentItem(1, false);
        }
    }
    /// <summary>
    /// Serves three controls pages and caches each fragment in Pages, so GetItem returns the same
    /// instance for a position every time.
    /// </summary>
    public class ControlCenterControlsPagerAdaper : FragmentPagerAdapter
    {
        public ControlCenterControlsFragment Current
        {
            get => Pages[1];
            private set => Pages[1] = value;
        }

        const int CountInternal = 3;

        public override int Count => CountInternal;

        readonly ControlCenterControlsFragment[] Pages = new ControlCenterControlsFragment[CountInternal];

        public ControlCenterControlsPagerAdaper(FragmentManager fm) : base(fm)
        {
            // Creates the middle page up front so Current is set before the pager asks for any
            // item.
            Current = ControlCenterControlsFragment.NewInstance(false);
        }

        public override Fragment GetItem(int position)
        {
            var fragment = Pages[position];
            if (fragment != null)
                return fragment;

            // Positions 0 and 2 get NewInstance(true) and position 1 gets NewInstance(false); a
            // position outside 0 to 2 throws from the array index.
            return Pages[position] = ControlCenterControlsFragment.NewInstance(!(position == 1));
        }
    }

    /// <summary>
    /// Form for naming and saving a program, or, with the "edit" argument, for editing or deleting
    /// one.
    /// </summary>
    class SaveProgramFragment : BaseFragment<SaveProgramViewModel>
    {
        private TextView Heading;
        private TextView ProgramNameLength;
        private TextView Summary;
        private EditText EditText;
        private Button ButtonSave;
        private Android.Support.V7.Widget.RecyclerView RecyclerViewFeature;
        private Android.Support.Constraints.ConstraintLayout Root;
        private Android.Support.Design.Widget.TextInputLayout TextInputLayout;
        private ImageView cleartext;
        private System.Collections.ObjectModel.ObservableCollection<HearingAidFeature> List;
        private bool edit = false;
        private Android.App.AlertDialog DeletePersonalProgram;
        protected override int LayoutResource => Resource.Layout.save_program_fragment;

        public static SaveProgramFragment NewInstance(bool edit = false)
        {
            var bundle = new Bundle();
            bundle.PutBoolean("edit", edit);
            return new SaveProgramFragment { Arguments = bundle };
        }

        public override void OnViewCreated(Android.Views.View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Reset first so a missing Arguments bundle means create mode.
            edit = false;
            if (Arguments != null)
            {
                edit = Arguments.GetBoolean("edit");
            }

            // Init must come before the bindings, because the OneTime ones read their source value
            // only once.
            if (edit)
            {
                Vm.Init(Page.Edit);
            }
            else
            {
                Vm.Init(Page.New);
            }

            Root = view.FindViewById<Android.Support.Constraints.ConstraintLayout>(Resource.Id.root);
            var nestedScroll = view.FindViewById<Android.Support.V4.Widget.NestedScrollView>(Resource.Id.nested_scroll);
            cleartext = view.FindViewById<ImageView>(Resource.Id.cleartext);
            Heading = view.FindViewById<TextView>(Resource.Id.header_title);
            ProgramNameLength = view.FindViewById<TextView>(Resource.Id.programNameLength);
            Summary = view.FindViewById<TextView>(Resource.Id.summary_title);
            EditText = view.FindViewById<EditText>(Resource.Id.edit_text);
            ButtonSave = view.FindViewById<Button>(Resource.Id.button_save);
            TextInputLayout = view.FindViewById<Android.Support.Design.Widget.TextInputLayout>(Resource.Id.materialTextEdit);
            RecyclerViewFeature = view.FindViewById<Android.Support.V7.Widget.RecyclerView>(Resource.Id.recycler_view);

            this.AddBinding(() => Vm.Heading, () => Heading.TextFormatted, GalaSoft.MvvmLight.Helpers.BindingMode.OneTime)
                .ConvertSourceToTarget(value => HtmlToTextConverter(value));

            this.AddBinding(() => Vm.ProgramNameLength, () => ProgramNameLength.TextFormatted, GalaSoft.MvvmLight.Helpers.BindingMode.TwoWay)
                .ConvertSourceToTarget(value => HtmlToTextConverter(value));

            
            this.AddBinding(() => Vm.Summary, () => Summary.TextFormatted, GalaSoft.MvvmLight.Helpers.BindingMode.OneTime)
                .ConvertSourceToTarget(value => HtmlToTextConverter(value));

            this.AddBinding(() => Vm.SummaryVisibility, () => Summary.Visibility, GalaSoft.MvvmLight.Helpers.BindingMode.OneTime)
                .ConvertSourceToTarget(value => BoolToVisibilityConverter(value));

            this.AddBinding(() => Vm.Hint, () => TextInputLayout.Hint, GalaSoft.MvvmLight.Helpers.BindingMode.OneTime);

            this.AddBinding(() => Vm.ButtonText, () => ButtonSave.TextFormatted, GalaSoft.MvvmLight.Helpers.BindingMode.OneTime)
                .ConvertSourceToTarget(value => HtmlToTextConverter(value));

            // Two-way, so text typed into the field is written back to the program name in the
            // view model.
            this.AddBinding(() => Vm.ProgramName, () => EditText.Text, GalaSoft.MvvmLight.Helpers.BindingMode.TwoWay);
            this.AddBinding(() => Vm.IsButtonEnabled, () => ButtonSave.Enabled, GalaSoft.MvvmLight.Helpers.BindingMode.OneWay);
            this.AddBinding(() => Vm.ErrorMessageLabel, () => TextInputLayout.Error, GalaSoft.MvvmLight.Helpers.BindingMode.OneWay);

            // Touching outside the field takes focus away from it and closes the keyboard.
            Root.Touch += RemoveFocus;
            nestedScroll.Touch += RemoveFocus;

            EditText.EditorAction += HandleEditorAction;
            EditText.FocusChange += NameEditTextOnFocusChanged;
            cleartext.Click += (s, e) => Vm.ClearNameProgram();
            List = Vm.List;
            ButtonSave.Click += ButtonPressed;

            var layout_manager = new Android.Support.V7.Widget.LinearLayoutManager(Context);
            RecyclerViewFeature.SetLayoutManager(layout_manager);

            // Builds the list adapter from the view model's collection; each row is filled by
            // BindViewHolderHours.
            var recyclerAdapter = Vm.List.GetRecyclerAdapter(BindViewHolderHours, Resource.Layout.save_program_feature_view_cell);
            RecyclerViewFeature.SetAdapter(recyclerAdapter);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The soft input mode belongs to the whole activity window, so OnDestroy sets it back
            // to AdjustPan for the screens that follow.
            Activity.Window.SetSoftInputMode(SoftInput.AdjustResize);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            Activity.Window.SetSoftInputMode(SoftInput.AdjustPan);
        }

        public override void OnResume()
        {
            base.OnResume();

            // The toolbar button and its click handler exist only in edit mode; OnPause and
            // OnBackPressed hide it and remove the handler again.
            if (edit)
            {
                ParentMainFragment.ImageButtonToolbar.Visibility = ViewStates.Visible;
                ParentMainFragment.ImageButtonToolbar.Click += Cancel_Click;
            }
        }

        private void RemoveFocus(object sender, View.TouchEventArgs e)
        {
            // Left unhandled so the scroll view still receives the gesture.
            e.Handled = false;
            Root.RequestFocus();
            Activity.HideSoftKeyboard();
        }
        private void HandleEditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            if (e.ActionId == Android.Views.InputMethods.ImeAction.Done)
            {
                EditText.ClearFocus();
                Activity.HideSoftKeyboard();
            }
            // Left unhandled so the editor's default action processing still runs.
            e.Handled = false;
        }

        private void NameEditTextOnFocusChanged(object sender, View.FocusChangeEventArgs e)
        {
            // The clear icon is visible only while the name field has focus, and the name is
            // checked each time focus enters or leaves.
            cleartext.Visibility = BoolToVisibilityConverter(e.HasFocus);
            Vm.VerifyProgramName();
        }

        /// <summary>
        /// Clears the toolbar state that OnResume set up before popping, and returns true so the
        /// back press is treated as handled here.
        /// </summary>
        public override bool OnBackPressed()
        {
            Activity.HideSoftKeyboard();
            ParentMainFragment.ImageButtonToolbar.Visibility = ViewStates.Gone;
            ParentMainFragment.ImageButtonToolbar.Click -= Cancel_Click;
            Pop(triggerBack: false);
            return true;
        }

        public override bool HideBackInModal => false;

        private void ButtonPressed(object sender, EventArgs e)
        {
            // Unsubscribing first means a second tap before the pop cannot save twice.
            ButtonSave.Click -= ButtonPressed;
            
            Vm.SaveProgram(edit);
           
            // In create mode the pop also triggers a back navigation; in edit mode it does not.
            Pop(triggerBack: !edit);
            (ParentFragment as IToastHandlerHolder)?.ShowToast(Vm.ToastMessageProgramSaved);
        }

        /// <summary>
        /// Binds one feature row: title, value and old value follow the feature one way, and the
        /// value is enabled only while the feature is modified.
        /// </summary>
        private void BindViewHolderHours(GalaSoft.MvvmLight.Helpers.CachingViewHolder holder, HearingAidFeature feature, int position)
        {
            var title = holder.FindCachedViewById<TextView>(Resource.Id.featureTitle);
            var value = holder.FindCachedViewById<TextView>(Resource.Id.featureValue);
            var icon = holder.FindCachedViewById<ImageView>(Resource.Id.feature_icon);

            var oldValue = holder.FindCachedViewById<TextView>(Resource.Id.oldValue);
            // Assigning replaces all paint flags on the view with strike-through alone.
            oldValue.PaintFlags = Android.Graphics.PaintFlags.StrikeThruText;
            holder.AddBinding(feature, () => feature.Title, title, () => title.Text,
                GalaSoft.MvvmLight.Helpers.BindingMode.OneWay);
            holder.AddBinding(feature, () => feature.Value, value, () => value.Text,
                GalaSoft.MvvmLight.Helpers.BindingMode.OneWay);
            holder.AddBinding(feature, () => feature.IsModified, value, () => value.Enabled,
                GalaSoft.MvvmLight.Helpers.BindingMode.OneWay);

            holder.AddBinding(feature, () => feature.OldValue, oldValue, () => oldValue.Text,
                GalaSoft.MvvmLight.Helpers.BindingMode.OneWay);

            icon.SetImageResource(SelectorFeatureImage(feature.FeatureType));
            icon.SetColorFilter(Resources.GetColor(Resource.Color.brand_secondary), Android.Graphics.PorterDuff.Mode.SrcAtop);
        }

        /// <summary>
        /// Maps a feature type to its icon drawable; several types share an icon, and any type not
        /// listed returns 0.
        /// </summary>
        int SelectorFeatureImage(HearingAidFeatureType type)
        {
            switch (type)
            {
                case HearingAidFeatureType.LeftVolume:
                case HearingAidFeatureType.RightVolume:
                case HearingAidFeatureType.StreamerLeftVolume:
                case HearingAidFeatureType.StreamerRightVolume:
                    return Resource.Drawable.jewel_gs_volumecontrol_white;
                case HearingAidFeatureType.Balance:
                    return Resource.Drawable.jewel_gs_balance_white;
                
                case HearingAidFeatureType.HearingDirection:
                case HearingAidFeatureType.SpatialConfiguratorIntelliZoom:
                case HearingAidFeatureType.SpatialConfiguratorSideLookNarrowfocus:
                    return Resource.Drawable.jewel_gs_hc_white;
                case HearingAidFeatureType.NoiseReduction:
                case HearingAidFeatureType.WindReduction:
                    return Resource.Drawable.jewel_gs_nn_white;
                case HearingAidFeatureType.EqualizerBass:
                case HearingAidFeatureType.EqualizerMiddle:
                case HearingAidFeatureType.EqualizerTreble:
                    return Resource.Drawable.jewel_gs_sl_white;
                default:
                    return 0;
            }
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            // The dialog is kept in DeletePersonalProgram so both of its buttons and OnPause can
            // dismiss it.
            var alert = new Android.App.AlertDialog.Builder(Activity);
            var description = Vm.AlertMessage;
            alert.SetTitle(Vm.AlertTitle);
            alert.SetMessage(description);
            alert.SetPositiveButton(Vm.AlertConfirmButtonText, (obj, a) =>
            {
                Vm.DeleteProgram();
                DeletePersonalProgram.Dismiss();
                // Goes through OnBackPressed so the toolbar button is hidden and its handler
                // removed before the screen is popped.
                OnBackPressed();
                (ParentFragment as IToastHandlerHolder)?.ShowToast(Vm.ToastMessageProgramDeleted);
            });
            alert.SetNeutralButton(Vm.AlertCancelButtonText, (obj, a) => { DeletePersonalProgram.Dismiss(); });
            DeletePersonalProgram = alert.Create();
            DeletePersonalProgram.Show();
        }

        public override void OnPause()
        {
            base.OnPause();
            // Closes a delete dialog that is still open, so it does not outlive the screen that
            // created it.
            DeletePersonalProgram?.Dismiss();
            Activity.HideSoftKeyboard();
            ParentMainFragment.ImageButtonToolbar.Visibility = ViewStates.Gone;
            ParentMainFragment.ImageButtonToolbar.Click -= Cancel_Click;
        }


    }
}
