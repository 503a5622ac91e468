/*
 * Hosts the home screen: once its view exists it pushes "home_page" into its container and opens
 * the companion modal on top. Which companion instance opens depends on TeaserTimerHolder: a held
 * teaser is resumed through the argumentless instance, otherwise a new one is built from
 * TelririaRuleRequest.Instance. A two-finger double tap opens TestRuleFragment as a modal and
 * suppresses the next companion opening.
 */
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using System.Linq.Expressions;
using Telriria.Droid.Fragments.Companion;
using Telriria.ViewModels;
using Android.Views;
using Telriria.RuleEngine;
using Telriria.Droid.Fragments.Home;
using Telriria.Models;

namespace Telriria.Droid.Fragments.Main
{
    public class HomeMainFragment : BaseMainFragment
    {
        #region Fields

        protected SimpleTwoFingerDoubleTapDetector multiTouchListener;

        /// <summary>
        /// Set by the two-finger double-tap handler; ShowTeaser consumes it once, skipping one
        /// companion opening and resetting it.
        /// </summary>
        private bool isTestRule = false;
        #endregion

        #region Properties
        protected override int LayoutResource
        {
            get
            {
                return Resource.Layout.fragment_main_home;
            }
        }

        protected override int ToolbarResource
        {
            get
            {
                return Resource.Id.ServiceTransparentToolbar;
            }
        }
        public override int FragmentContainerLayoutId
        {
            get
            {
                return Resource.Id.HomeContainer;
            }
        }
        public override int FragmentContainerModalLayoutId
        {
            get
            {
                return Resource.Id.HomeContainerModal;
            }
        }

        public override bool HasTransparentToolbar
        {
            get
            {
                return true;
            }
        }
        protected override string ScreenName => "Home";
        #endregion

        #region Public Methods
        public static HomeMainFragment NewInstance() =>
            new HomeMainFragment { Arguments = new Android.OS.Bundle() };

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            view.Touch += View_Touch;
            Vm.GoTo("home_page", Telriria.NavigationModel.NavigationType.Push, "");
            // Runs whenever the view is created, so the companion modal opens again each time the
            // home view is rebuilt.
            ShowTeaser();
        }

        private void ShowTeaser()
        {
            if (isTestRule == true)
            {
                isTestRule = false;
                return;
            }

            // A held teaser means a timer was stopped with that teaser on screen; the argumentless
            // instance resumes it instead of running the rules again.
            if (TeaserTimerHolder.Instance.Teaser != null)
            {
                this.OpenModal(CompanionModalMainFragment.NewInstance(), false, false);
            }
            else
            {
                this.OpenModal(CompanionModalMainFragment.NewInstance(TelririaRuleRequest.Instance), true, false);
            }
        }

        #endregion
        #region Private Methods
        void MultiTouchListener_OnTwoFingerDoubleTap()
        {
            isTestRule = true;
            var fragment = TestRuleFragment.NewInstance();
            this.OpenModal(fragment, true, true);
        }

        void View_Touch(object sender, View.TouchEventArgs e)
        {
            // Forwards raw touches to the two-finger detector when one is set, marking the event
            // handled only when the detector consumed it.
            if (multiTouchListener != null && multiTouchListener.OnTouchEvent(e.Event))
                e.Handled = true;
        }
        #endregion
    }
}
