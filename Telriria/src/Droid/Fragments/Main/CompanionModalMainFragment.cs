/*
 * Hosts a modal that shows one companion teaser as a child fragment and lets the user step on to
 * further teasers or leave. The teaser comes from a fragment argument (a serialized rule request,
 * a serialized Telriria rule request or a watched teaser). With none of these it comes from the
 * teaser still held by the shared TeaserTimerHolder. OnViewCreated resolves it, subscribes to the
 * holder's force-close event and passes it to ShowTeaser, which picks the child fragment by teaser
 * type and reports the display to TeaserViewModel. Close is reached from the back key, the holder
 * event, OpenPage or an unknown type, and always stops the close timer. OnDetach unsubscribes and
 * clears the holder's teaser and response.
 */
using Telriria.Droid.Base;
using Telriria.Droid.Fragments.Companion;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.NavigationModel;
using Telriria.RuleEngine;
using Telriria.ViewModels;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Content;
using Android.Support.V4.App;
using GalaSoft.MvvmLight.Helpers;
using Newtonsoft.Json;
using RuleEngine;
using Binding = GalaSoft.MvvmLight.Helpers.Binding;

namespace Telriria.Droid.Fragments.Main
{
    public class CompanionModalMainFragment : BaseMainFragment
    {
        /// <summary>
        /// Backing field of Teaser, which OnViewCreated binds two-way to TeaserViewModel.Teaser.
        /// </summary>
        private TeaserModel _Teaser;
        private RuleRequest _Request;
        /// <summary>
        /// Stays true unless the watched-teaser arguments say otherwise; while true, Close(false)
        /// from the back key leaves the modal open and reports the key as not handled.
        /// </summary>
        private bool IsInHome = true;

        public CompanionModalMainFragment()
        {

        }

        protected override int LayoutResource => Resource.Layout.fragment_main_companion_modal;

        protected override int ToolbarResource => Resource.Id.GreenBackToolbar;

        public override int FragmentContainerLayoutId => Resource.Id.CompanionModal;

        public override bool UseFullscreenPadding => false;

        /// <summary>
        /// Empty arguments make OnViewCreated fall through to the teaser kept in TeaserTimerHolder,
        /// shown as already displayed; with no held teaser it only logs.
        /// </summary>
        public static CompanionModalMainFragment NewInstance()
        {
            var b = new Bundle();
            return new CompanionModalMainFragment { Arguments = b };
        }

        /// <summary>
        /// Fills the "telririaRequest" key, so OnViewCreated rebuilds the request as the
        /// TelririaRuleRequest subtype.
        /// </summary>
        public static CompanionModalMainFragment NewInstance(TelririaRuleRequest request)
        {
            var b = new Bundle();

            // Arguments can only carry primitive type. TelririaRuleRequest serialization has been performed manually.
            b.PutString("telririaRequest", JsonConvert.SerializeObject(request));
            return new CompanionModalMainFragment { Arguments = b };
        }

        /// <summary>
        /// Stored as JSON under "request" and read back as the base RuleRequest type.
        /// </summary>
        public static CompanionModalMainFragment NewInstance(RuleRequest request)
        {

            var b = new Bundle();

            b.PutString("request", JsonConvert.SerializeObject(request));
            return new CompanionModalMainFragment { Arguments = b };
        }

        /// <summary>
        /// Also sets "isInHome" to false, so OnViewCreated dims the backdrop and Close(false) does
        /// leave the modal.
        /// </summary>
        public static CompanionModalMainFragment NewInstance(WatchedTeaser watchedTeaser)
        {

            var b = new Bundle();

            b.PutString("watchedTeaser", JsonConvert.SerializeObject(watchedTeaser));
            b.PutBoolean("isInHome", false);
            return new CompanionModalMainFragment { Arguments = b };
        }

        public TeaserViewModel TeaserViewModel => Vm as TeaserViewModel;

        public Telriria.Models.TeaserModel Teaser
        {
            get { return _Teaser; }
            set { _Teaser = value; }
        }

        public RuleRequest Request
        {
            get { return _Request; }
            set { _Request = value; }
        }

        public WatchedTeaser WatchedTeaser { get; set; }

        public override void OnDetach()
        {
            base.OnDetach();
            // Unsubscribing pairs with the subscription in OnViewCreated; clearing Teaser and
            // Response means a later argumentless instance finds nothing to resume unless the
            // holder is filled again.
            TeaserTimerHolder.Instance.ForceCloseTeaserAction -= Instance_ForceCloseTeaserAction;
            TeaserTimerHolder.Instance.Teaser = null;
            TeaserTimerHolder.Instance.Response = null;
        }
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {

            base.OnViewCreated(view, savedInstanceState);

            // The view model has to exist before any branch below, since GetTeaser and the binding
            // both go through TeaserViewModel.
            Vm = ViewModelFactory.GetViewModel<TeaserViewModel>(NavigationViewModel);

            var arguments = this.Arguments;
            TeaserModel currentTeaser;
            bool alreadyDisplayed = false;

            // Keys are checked in a fixed order, so "request" would win if several were present;
            // each NewInstance writes at most one of them.
            if (arguments.GetString("request") != null)
            {
                Request = JsonConvert.DeserializeObject<RuleRequest>(arguments.GetString("request"));
                currentTeaser = TeaserViewModel.GetTeaser(Request);
            }
            else if (arguments.GetString("telririaRequest") != null)
            {
                // Deserializing into TelririaRuleRequest keeps the subtype, which reading it as
                // RuleRequest would lose.
                Request = JsonConvert.DeserializeObject<TelririaRuleRequest>(arguments.GetString("telririaRequest"));
                currentTeaser = TeaserViewModel.GetTeaser(Request);
            }
            else if (arguments.GetString("watchedTeaser") != null)
            {
                WatchedTeaser = JsonConvert.DeserializeObject<WatchedTeaser>(arguments.GetString("watchedTeaser"));
                IsInHome = arguments.GetBoolean("isInHome");

                currentTeaser = WatchedTeaser.Teaser;

                var cmainContainer = view.FindViewById<FrameLayout>(Resource.Id.CommonModal_Root);
                cmainContainer.SetBackgroundColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.gpg_black)));
                // Alpha 95 of 255 leaves the black backdrop about 37% opaque.
                cmainContainer.Background.Alpha = 95;

                var fragCompanion = view.FindViewById<FrameLayout>(Resource.Id.CompanionModal);
                ViewGroup.MarginLayoutParams p = (ViewGroup.MarginLayoutParams)fragCompanion.LayoutParameters;
                // The bottom margin lifts the teaser container; RequestLayout below makes the view
                // lay out again so the new margin applies.
                p.BottomMargin = (int)this.Resources.GetDimension(Resource.Dimension.companionModal_teaserMargin);

                view.RequestLayout();
                // A clickable root takes taps on the backdrop itself, so they don't pass to views
                // behind the modal.
                cmainContainer.Clickable = true;


            }
            //case when timer was stopped
            else if (TeaserTimerHolder.Instance.Teaser != null)
            {
                // The timer was stopped and resumed with this teaser on screen, so ShowTeaser
                // restores it through SetPreviousDisplayedTeaser with the held response instead of
                // reporting a new display.
                currentTeaser = TeaserTimerHolder.Instance.Teaser;
                alreadyDisplayed = true;
            }
            else
            {
                // Returns before subscribing or binding, so the modal stays empty; the unsubscribe
                // in OnDetach then has nothing to remove.
                this.Log("*** INCONGRUENT STATE");
                return;
            }

            //to check time after close and stop and resume
            TeaserTimerHolder.Instance.ForceCloseTeaserAction += Instance_ForceCloseTeaserAction;

            // Two-way, so a teaser set on the view model appears in Teaser and the reverse.
            this.AddBinding(() => TeaserViewModel.Teaser, () => Teaser, BindingMode.TwoWay);

            // Response is passed on every path but ShowTeaser only uses it when alreadyDisplayed
            // is true.
            ShowTeaser(currentTeaser, WatchedTeaser, alreadyDisplayed, response: TeaserTimerHolder.Instance.Response);
        }

        public void ShowTeaser(TeaserModel teaser, WatchedTeaser watchedTeaser, bool isAlreadyDisplayed, global::RuleEngine.Model.RuleResponse response = null)
        {
            Fragment fragment = null;

            // A null teaser or a Type outside "type1" to "type6" leaves fragment null and closes
            // the modal; e.g. "type3" yields a TeaserType3Fragment tagged "TeaserType3Fragment".
            switch (teaser?.Type)
            {
                case "type1":
                    fragment = TeaserType1Fragment.NewInstance(teaser);
                    break;
                case "type2":
                    fragment = TeaserType2Fragment.NewInstance(teaser);
                    break;
                case "type3":
                    fragment = TeaserType3Fragment.NewInstance(teaser);
                    break;
                case "type4":
                    fragment = TeaserType4Fragment.NewInstance(teaser);
                    break;
                case "type5":
                    fragment = TeaserType5Fragment.NewInstance(teaser);
                    break;
                case "type6":
                    fragment = TeaserType6Fragment.NewInstance(teaser);
                    break;
            }

            if (fragment != null)
            {
                // Exactly one view-model report per shown teaser: a restore, a watched teaser, or
                // a fresh one.
                if (isAlreadyDisplayed)
                {
                    TeaserViewModel.SetPreviousDisplayedTeaser(teaser, response);
                }
                else if (watchedTeaser != null)
                {
                    TeaserViewModel.DisplayedTeaser(watchedTeaser);
                }
                else
                {
                    TeaserViewModel.DisplayedTeaser(teaser);
                }

                // Replace swaps out any earlier teaser child, so the CompanionModal container
                // holds one teaser fragment at a time.
                ChildFragmentManager.BeginTransaction().SetTransition((int)Android.App.FragmentTransit.FragmentFade).Replace(FragmentContainerLayoutId, fragment, fragment.GetType().Name).Commit();
            }
            else
            {
                Close(true);
            }
        }

        /// <summary>
        /// Moves from the current teaser to the one linked by destination; in watched-teaser mode
        /// WatchedTeaser is replaced by the next one, so later steps follow that chain. The result
        /// goes through ShowTeaser as a new display, so a null or unknown next teaser closes the
        /// modal.
        /// </summary>
        public void ShowTeaserByDestination(string destination)
        {
            TeaserModel teaser = null;
            if (WatchedTeaser != null)
            {
                WatchedTeaser = TeaserViewModel.GetNextWatchedTeaser(destination, WatchedTeaser);
                teaser = WatchedTeaser.Teaser;
            }
            else
            {
                teaser = TeaserViewModel.GetNextTeaser(destination);
            }
            ShowTeaser(teaser, WatchedTeaser, false);
        }

        public void OpenPage(string pageDestination)
        {
            Close(true);

            // Close runs first, then the target is the parent main fragment or, failing that, the
            // fragment tagged with the second-to-last back-stack entry's name, which needs at
            // least two entries.
            var frag = ParentMainFragment ?? (this.FragmentManager.FindFragmentByTag(this.FragmentManager.GetBackStackEntryAt(this.FragmentManager.BackStackEntryCount - 2).Name) as BaseMainFragment);
            frag.NavigationViewModel.GoTo(pageDestination, NavigationModel.NavigationType.Push, null);
        }

        void Instance_ForceCloseTeaserAction()
        {
            // Raised by TeaserTimerHolder; closes as if the X was tapped.
            this.Close(true);
        }

        void TeaserDictionary_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {

        }

        public override bool OnBackPressed()
        {
            return Close(false);
        }

        /// <summary>
        /// Stops the close timer on each call, even when nothing closes; isFromX true or being
        /// outside home pops through base back handling and returns true, otherwise returns false.
        /// </summary>
        public bool Close(bool isFromX)
        {
            TeaserViewModel.StopTimerForCloseTeaser();
            if (isFromX || !IsInHome)
            {
                base.OnBackPressed();
                return true;
            }

            return false;
        }

        public override NavigationDescriptor CurrentNavigationState()
        {
            // Reports "home_companion" whatever teaser is shown.
            return NavigationDescriptionBuilder.NavigationDescriptorBy("home_companion");
        }
    }
}
