/*
 * Shows a generic two-button info dialog that dims the screen behind it and sends a view-state
 * track each time it resumes. The view model comes from ViewModelFactory with the parent
 * fragment's navigation view model, or from new T() when the parameterless constructor is used.
 * OnCreateView stores the title, text, close, yes and no widgets in public fields, so subclasses
 * or callers can fill them after the view exists. LayoutId, ManageWindowsAttribute,
 * GetStateTracker and CurrentNavigationState are virtual, so a subclass can swap the layout, the
 * window look or the tracking inputs.
 */
using System;
using System.Linq.Expressions;
using Telriria.AdobeAnalytics;
using Telriria.Droid.Base;
using Telriria.ViewModels;
using Telriria.NavigationModel;
using Android.App;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using static Android.Views.Window;
using Android.Graphics;

namespace Telriria.Droid.Fragments.CustomDialog
{
    /// <summary>
    /// T needs a parameterless constructor because the fallback constructor builds the view model
    /// with new T().
    /// </summary>
    public class CustomDialogFragmentSkip<T> : DialogFragment, INativeStackElement where T : MyBaseViewModel, new()
    {
        public T vm;

        BaseMainFragment parentMainFragment;

        public NavigationDescriptor NavigationDescriptor { get; set; }

        public TextView title, text;

        public ImageButton close_btn;

        public Button yes_btn, no_btn;

        public virtual int LayoutId => Resource.Layout.cast_info_layout;

        public CustomDialogFragmentSkip(BaseMainFragment parentMainFragment)
        {
            vm = ViewModelFactory.GetViewModel<T>(parentMainFragment.NavigationViewModel);
            this.parentMainFragment = parentMainFragment;
        }

        /// <summary>
        /// Android re-creates fragments through a parameterless constructor; on this path
        /// parentMainFragment stays null.
        /// </summary>
        public CustomDialogFragmentSkip()
        {
            vm = new T();
        }

        public override void OnStart()
        {
            base.OnStart();

            ManageWindowsAttribute();
        }

        /// <summary>
        /// DimAmount runs from 0 (no dimming) to 1 (black); the changed attributes are assigned
        /// back to the window so the change takes effect.
        /// </summary>
        protected virtual void ManageWindowsAttribute()
        {
            var window = Dialog.Window;
            var attributes = window.Attributes;
            attributes.DimAmount = 0.25f;
            attributes.Flags |= WindowManagerFlags.DimBehind;
            window.Attributes = attributes;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var v = inflater.Inflate(LayoutId, container);
            // The title bar is removed here because the feature must be requested before the
            // dialog sets its content view, which happens after OnCreateView returns.
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            title = v.FindViewById<TextView>(Resource.Id.TitleCollect);
            text = v.FindViewById<TextView>(Resource.Id.TextCollect);
            close_btn = v.FindViewById<ImageButton>(Resource.Id.CloseCollect);
            yes_btn = v.FindViewById<Button>(Resource.Id.UpdateMyDataButton);
            no_btn = v.FindViewById<Button>(Resource.Id.ButtonSkipOrCancel);
            return v;
        }

        public override void OnResume()
        {
            base.OnResume();

            IStateTracker stateTracker = GetStateTracker();
            NavigationDescriptor navigationDescriptor = CurrentNavigationState();

            // NavigationDescriptor is null until someone sets it, and an override may return a
            // null tracker; in either case no track is sent.
            if (stateTracker != null && navigationDescriptor != null)
            {
                stateTracker.SendViewStateTrack(navigationDescriptor);
            }
        }

        private void DismissPage()
        {
            Dismiss();
        }

        public virtual IStateTracker GetStateTracker()
        {
            return vm;
        }

        public virtual NavigationDescriptor CurrentNavigationState()
        {
            return this.NavigationDescriptor;
        }
    }
}
