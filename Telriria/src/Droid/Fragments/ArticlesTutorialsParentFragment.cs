/*
 * Hosts a two-page pager, with the tutorials list on page 0 and the articles list on page 1, under
 * two tappable headers. Header taps and pager swipes both go through SetViewPagerPage. That method
 * marks the chosen header text as selected and shows only its red underline. It then moves the
 * pager only when the pager is not already on that page, so the swipe callback and the method
 * cannot call each other endlessly. The header labels come from the view model, which is
 * initialised in OnCreate before the view is built.
 */
using Telriria.Droid.Base;
using Telriria.ViewModels;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Java.Lang;

namespace Telriria.Droid.Fragments
{
    public class ArticlesTutorialsParentFragment : BaseFragment<TutorialsAndArticlesViewModel>, ViewPager.IOnPageChangeListener
    {
        FrameLayout tutorials, articles;
        ViewPager viewpager;
        
        TextView articles_tv, tutorials_tv;
        View viewpager_tutorials_redline, viewpager_articles_redline;

        public static Android.Support.V4.App.Fragment NewInstance()
        {
            return new ArticlesTutorialsParentFragment { Arguments = new Bundle() };
        }

        protected override int LayoutResource => Resource.Layout.fragment_articles_tutorials_parent;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Vm.Init();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            viewpager = view.FindViewById<ViewPager>(Resource.Id.viewpager);
            // Pages are managed by the child fragment manager, so they belong to this fragment
            // rather than to the activity.
            viewpager.Adapter = new ArticlesTutorialsParentPagerAdapter(ChildFragmentManager);
            // Swipes now reach OnPageSelected, which keeps the headers in step with the visible
            // page.
            viewpager.AddOnPageChangeListener(this);

            
            articles_tv = view.FindViewById<TextView>(Resource.Id.articles_tv);
            tutorials_tv = view.FindViewById<TextView>(Resource.Id.tutorials_tv);

            tutorials = view.FindViewById<FrameLayout>(Resource.Id.tutorials);
            articles = view.FindViewById<FrameLayout>(Resource.Id.articles);
            viewpager_tutorials_redline = view.FindViewById<View>(Resource.Id.viewpager_tutorials_redline);
            viewpager_articles_redline = view.FindViewById<View>(Resource.Id.viewpager_articles_redline);

            this.AddBinding(() => Vm.TutorialsButtonText, () => tutorials_tv.TextFormatted, BindingMode.TwoWay)
                .ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.ArticlesButtonText, () => articles_tv.TextFormatted, BindingMode.TwoWay)
                .ConvertSourceToTarget(HtmlToTextConverter);

            tutorials.Click += (sender, e) => {
                SetViewPagerPage(0);
            };
            articles.Click += (sender, e) => {
                SetViewPagerPage(1);
            };

            // Starts on the tutorials header; the pager is already on item 0 after the adapter is
            // set, so only the header state changes here.
            SetViewPagerPage(0);
        }
        /// <summary>
        /// Updates the header state for position, then syncs the pager. Positions other than 0 or 1
        /// leave the headers untouched but are still passed on to the pager check.
        /// </summary>
        private void SetViewPagerPage(int position)
        {
            switch (position)
            {
                case 0:
                    tutorials_tv.Selected = true;
                    articles_tv.Selected = false;
                    viewpager_articles_redline.Visibility = ViewStates.Invisible;
                    viewpager_tutorials_redline.Visibility = ViewStates.Visible;
                    break;
                case 1:
                    tutorials_tv.Selected = false;
                    articles_tv.Selected = true;
                    viewpager_articles_redline.Visibility = ViewStates.Visible;
                    viewpager_tutorials_redline.Visibility = ViewStates.Invisible;
                    break;
            }

            // Re-entry guard: SetCurrentItem reports the change through OnPageSelected, which
            // calls this method again; that second call finds CurrentItem already equal to
            // position and stops. For example, tapping articles runs SetViewPagerPage(1), moves
            // the pager, gets OnPageSelected(1), and ends there.
            if (viewpager.CurrentItem != position)
            {
                // The false argument jumps straight to the page without a smooth scroll animation.
                viewpager.SetCurrentItem(position, false);
            }
        }
       

        /// <summary>
        /// Required by IOnPageChangeListener; scroll state is not used.
        /// </summary>
        public void OnPageScrollStateChanged(int state)
        {
           
        }

        /// <summary>
        /// Required by IOnPageChangeListener; scroll offsets are not used.
        /// </summary>
        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
            
        }

        /// <summary>
        /// Fires for swipes and for programmatic page changes alike.
        /// </summary>
        public void OnPageSelected(int position)
        {
            SetViewPagerPage(position);
        }
    }

    /// <summary>
    /// Fixed two-page adapter; each page is an ArticlesFragment created with a different key.
    /// </summary>
    public class ArticlesTutorialsParentPagerAdapter : FragmentPagerAdapter
    {
        public override int Count => 2;

        public ArticlesTutorialsParentPagerAdapter(FragmentManager fm) : base(fm)
        {

        }

        /// <summary>
        /// The pager asks only for positions below Count (0 and 1), so the null default is not
        /// reached through it.
        /// </summary>
        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            switch (position)
            {
                case 0: return ArticlesFragment.NewInstance("tutorials");
                case 1: return ArticlesFragment.NewInstance("services_articles");
                default: return null;
            }
        }
    }
}
