/*
 * Provides a generic fragment base that resolves its view model, inflates its layout, sends screen
 * and state tracking, and handles back navigation and animation state. The view model comes from
 * its own cached field, from the base class when it is a main fragment or has no main ancestor, or
 * otherwise from the factory using the ancestor main fragment's navigation model. State tracking
 * is sent on resume and after a modal closes, but only when both this fragment and a direct main
 * parent allow it. Back presses pop the navigation model first and then the fragment back stack,
 * raising OnClosed before the pop.
 */
using Android.OS;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using Telriria.AdobeAnalytics;
using Telriria.NavigationModel;
using Telriria.ViewModels;
using System;
using Android.Gms.Analytics;
using Android.Gms.Analytics.HitBuilders;
using Android.Views.Animations;
using static Android.Views.View;

namespace Telriria.Droid.Base
{
    public abstract class BaseFragment<T> : MvvmBaseFragment<T>, ITrackerProvider, IFragmentVisible, IBackHandler, IIsAnimatingHandler, INativeStackElement, IParentMainFragmentHandler where T : MyBaseViewModel, new()
    {
        /// <summary>
        /// Starts enabled; OnModalOpened may clear it and OnModalClosed always restores it.
        /// </summary>
        private bool _IsTrackingEnabled = true;
        protected abstract int LayoutResource { get; }

        /// <summary>
        /// Returns the direct parent if it is a main fragment, otherwise asks the parent for its
        /// own main fragment, so nested fragments resolve through each IParentMainFragmentHandler
        /// level; null when no ancestor supplies one.
        /// </summary>
        public BaseMainFragment ParentMainFragment
        {
            get
            {
                if (ParentFragment is BaseMainFragment)
                {
                    return ParentFragment as BaseMainFragment;
                }

                return (ParentFragment as IParentMainFragmentHandler)?.ParentMainFragment;
            }
        }

        /// <summary>
        /// Subclasses return true to take the parent fragment's view model in OnCreate instead of
        /// resolving their own.
        /// </summary>
        protected virtual bool StealParentVm => false;

        public bool IsTrackingEnabled { get => _IsTrackingEnabled; set => _IsTrackingEnabled = value; }

        public event Action<bool> OnClosed;

        public override T Vm
        {
            get
            {
                if (_Vm != null)
                {
                    return _Vm;
                }

                // Main fragments and fragments outside any main fragment defer to the base
                // resolution; nested fragments get a factory-built view model for the main
                // fragment's navigation model, cached in _Vm so later reads return the same
                // instance.
                if (this is BaseMainFragment || ParentMainFragment == null)
                {
                    return base.Vm;
                }

                return _Vm ?? (_Vm = ViewModelFactory.GetViewModel<T>(ParentMainFragment.NavigationViewModel));
            }

            protected set => _Vm = value;
        }

        protected virtual string ScreenName
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// When blockTrackParent is true and the direct parent is a main fragment, only the
        /// parent's tracking is turned off; in every other case this fragment's own tracking is
        /// turned off.
        /// </summary>
        public virtual void OnModalOpened(bool blockTrackParent = false)
        {
            if (ParentFragment is BaseMainFragment && blockTrackParent)
            {
                (ParentFragment as BaseMainFragment).IsTrackingEnabled = false;
            }
            else
            {
                IsTrackingEnabled = false;
            }
        }

        /// <summary>
        /// Re-enables both the main parent's tracking and this fragment's tracking, whichever one
        /// OnModalOpened disabled, then optionally sends a state track straight away.
        /// </summary>
        public virtual void OnModalClosed(bool triggerTrack = true)
        {
            if (ParentFragment is BaseMainFragment)
            {
                (ParentFragment as BaseMainFragment).IsTrackingEnabled = true;
            }

            IsTrackingEnabled = true;

            if (triggerTrack)
            {
                TrackState();
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // A screen view hit goes to the application's analytics tracker only for subclasses
            // that override ScreenName with a non-null value.
            if (ScreenName != null)
            {
                MainApplication application = (MainApplication)Activity.Application;
                Tracker mTracker = application.DefaultTracker;
                var screenName = new ScreenViewBuilder();

                mTracker.SetScreenName(ScreenName);
                mTracker.Send(screenName.Build());
            }

            if (StealParentVm)
            {
                T vm = GetVm(ParentFragment);

                // If GetVm yields null, the view model resolved by the Vm getter is kept.
                if (vm != null)
                {
                    Vm = vm;
                }
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View v = inflater.Inflate(LayoutResource, container, false);

            // Pushes the view down by the status bar height when the main parent has a transparent
            // toolbar; layouts whose parameters carry no margins are left as inflated.
            if (this.UseFullscreenPadding)
            {
                if (v.LayoutParameters is ViewGroup.MarginLayoutParams)
                {
                    ViewGroup.MarginLayoutParams layout = (ViewGroup.MarginLayoutParams)v.LayoutParameters;
                    layout.TopMargin += (int)Resources.GetDimension(Resource.Dimension.status_bar_margin);
                    v.RequestLayout();
                }
            }

            return v;
        }

        public override void OnResume()
        {
            base.OnResume();
            TrackState();
        }

        public void TrackState()
        {
            var stateTracker = this.GetStateTracker();
            var descriptor = this.CurrentNavigationState();
            var parentFragment = ParentFragment as BaseMainFragment;
            // A missing or non-main parent counts as allowing tracking.
            bool parentFragmentTracking = parentFragment == null || parentFragment.IsTrackingEnabled;

            // Nothing is sent when the tracker or descriptor is null; by default the tracker is Vm
            // and the descriptor is NavigationDescriptor.
            if (stateTracker != null && descriptor != null && parentFragmentTracking && IsTrackingEnabled)
            {
                stateTracker.SendViewStateTrack(descriptor);
            }
        }

        public virtual void BecameVisible()
        {
        }

        /// <summary>
        /// Returns false, leaving the back press unhandled, when the fragment has no
        /// FragmentManager; otherwise pops the navigation model, then the back stack, and reports
        /// the press as handled.
        /// </summary>
        public virtual bool OnBackPressed()
        {
            if (FragmentManager == null)
            {
                return false;
            }

            Vm.NavigationViewModel?.NavigationPop();
            Pop();

            return true;
        }

        /// <summary>
        /// OnClosed receives triggerBack before anything is popped. With a tag the stack pops back
        /// to that entry; mode 0 keeps the tagged entry while the inclusive flag also removes it.
        /// </summary>
        protected void Pop(string destinationTag = null, int mode = 0, bool triggerBack = true)
        {
            OnClosed?.Invoke(triggerBack);
            if (destinationTag == null)
            {
                FragmentManager?.PopBackStack();
            }
            else
            {
                FragmentManager?.PopBackStack(destinationTag, mode);
            }
        }

        public virtual void OnBackPressedWithEntryPage(string pageEntry)
        {
            Vm.NavigationViewModel?.NavigationPopWithPageEntry(pageEntry);
            Pop();
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            // Bindings are detached and the view model is told to clean up when the view goes, not
            // when the fragment itself is destroyed.
            this.DetachAllBindings();
            Vm?.OnDestroy();
        }

        public virtual bool UseFullscreenPadding
        {
            get
            {
                // Comparing to true makes a missing or non-main parent read as false.
                return (ParentFragment as BaseMainFragment)?.HasTransparentToolbar == true;
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public virtual int BackButtonImage
        {
            get { return Resource.Drawable.arrow_back; }
        }

        public virtual bool HideBackInModal => true;

        public bool IsAnimating { get; private set; }

        public NavigationDescriptor NavigationDescriptor { get; set; }

        public virtual bool BackDisabled { get => false; }

        public override Animation OnCreateAnimation(int transit, bool enter, int nextAnim)
        {
            // A zero resource means the transaction supplied no animation, so null leaves the
            // default behaviour in place.
            if (nextAnim == 0)
            {
                return null;
            }

            var anim = AnimationUtils.LoadAnimation(Activity, nextAnim);
            // The start and end handlers keep IsAnimating in step with the running animation.
            anim.AnimationStart += Anim_AnimationStart;
            anim.AnimationEnd += Anim_AnimationEnd;
            return anim;
        }

        void Anim_AnimationStart(object sender, Animation.AnimationStartEventArgs e)
        {
            IsAnimating = true;
        }

        void Anim_AnimationEnd(object sender, Animation.AnimationEndEventArgs e)
        {
            IsAnimating = false;
            // Subscribers are notified after IsAnimating is cleared, so they see the fragment as
            // idle.
            AnimationEnd?.Invoke(sender, e);
        }

        public virtual IStateTracker GetStateTracker() => Vm;

        public virtual NavigationDescriptor CurrentNavigationState()
        {
            return NavigationDescriptor;
        }

        public event EventHandler<Animation.AnimationEndEventArgs> AnimationEnd;
    }
}
