/*
 * Shows a courtesy notice with a title, message and accept button whose texts come from the view
 * model, over a root view that swallows touches. Accepting pops this page and pushes the privacy
 * policy page. Detaching clears PrivacyPolicyGroup.PrivacyPolicyIsShowing, and pressing back
 * closes the host activity. MyTouchListener stops the accept button's parent from intercepting
 * touches on the button until the finger lifts.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Telriria.Droid.Base;
using Telriria.NavigationModel;
using Telriria.ViewModels;
using Telriria.Models;
using GalaSoft.MvvmLight.Helpers;
using Java.Lang;
using Telriria.Droid.Activities;

namespace Telriria.Droid.Fragments
{
    public class MyTouchListener : Java.Lang.Object, View.IOnTouchListener
    {
        public bool OnTouch(View v, MotionEvent e)
        {
            if (v.Id == Resource.Id.btnAcceptButton)
            {
                // Mask drops the pointer index bits, so multi-touch variants compare as their base
                // action.
                var action = e.Action & MotionEventActions.Mask;
                // Every event on the button asks the parent again not to intercept, and only Up
                // releases this. A scrolling parent therefore cannot take over a press that is
                // still in progress.
                v.Parent.RequestDisallowInterceptTouchEvent(true);
                if (action == MotionEventActions.Up)
                {
                    v.Parent.RequestDisallowInterceptTouchEvent(false);
                }
            }
            // Returning false leaves the event unconsumed, so the button's own click handling
            // still runs.
            return false;
        }
    }
    
    public class PrivacyPolicyCourtesyPage : BaseFragment<PrivacyPolicyCourtesyViewModel>
    {
        TextView TitleTextView;
        TextView TextTextView;
        Button Button;

        #region Properties
        protected override int LayoutResource => Resource.Layout.fragment_tablet_courtesy_privacypolicy;
        public override bool HideBackInModal => false;
        #endregion

        public static PrivacyPolicyCourtesyPage NewInstance()
        {
            return new PrivacyPolicyCourtesyPage() { Arguments = new Bundle() };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
     
            base.OnViewCreated(view, savedInstanceState);


            // Marking each touch on the root view as handled stops taps from passing through to
            // views beneath this page.
            view.Touch += (sender, e) =>
            {
                //disable fragment interaction
                e.Handled = true;
            };
            Vm.Init();
            TitleTextView = view.FindViewById<TextView>(Resource.Id.tv_courtesy_title_privacypolicy);
            TextTextView = view.FindViewById<TextView>(Resource.Id.tv_courtesy_text_privacypolicy);
            Button = view.FindViewById<Button>(Resource.Id.btnAcceptButton);

            // OneWay keeps these labels following the view model after the first copy, unlike the
            // OneTime bindings used elsewhere.
            this.AddBinding(() => Vm.CourtesyTitle, () => TitleTextView.TextFormatted, GalaSoft.MvvmLight.Helpers.BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.CourtesyMessage, () => TextTextView.TextFormatted, GalaSoft.MvvmLight.Helpers.BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.CourtesyButtonTitle, () => Button.TextFormatted, GalaSoft.MvvmLight.Helpers.BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            Vm.Title = "";

            Button.Click += Button_Click;
            HomeActivity home = this.Activity as HomeActivity;
            if(home != null)
            {
                home.bottomNavigationView.Visibility = ViewStates.Gone; //hide the menu of the tablet
            }
        }


        private void Button_Click(object sender, EventArgs e)
        {
            // The courtesy page is popped first, so the privacy policy page is pushed in its place
            // rather than on top of it.
            Pop();

            Vm.GoTo("PrivacyPolicyFromSettings", NavigationType.Push);
        }

        public override void OnDetach()
        {
            base.OnDetach();
            // The flag is cleared on detach so that it follows the fragment's lifetime, however
            // the fragment is removed.
            PrivacyPolicyGroup.PrivacyPolicyIsShowing = false;
        }

        public override bool OnBackPressed()
        {
            // Back finishes the whole host activity, and returning true reports that the press was
            // handled.
            Activity.Finish();
            return true;
        }
    }
}
