/*
 * Builds the app tour pages. For each position, InstantiateItem inflates a page and fills its
 * title and description from the HTML in the matching AppTourDetailModel. It then wires a
 * FramesSequenceAnimation from the view model into the page image, controlled by a
 * CustomPageListener registered on the pager. CustomPageListenerList keeps each page's listener by
 * position so that DestroyItem can unregister it. Any change to the list makes the pager refresh
 * through NotifyDataSetChanged.
 */
using Telriria.Models;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Android.Content;
using Android.Net;
using Android.Support.V4.View;
using Android.Text;
using Android.Views;
using Android.Widget;
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using Telriria.ViewModels;

namespace Telriria.Droid.Adapters
{
    /// <summary>
    /// Paged app tour where each page runs a frame animation. A per-position page listener controls
    /// it and is removed in DestroyItem.
    /// </summary>
    public class AppTourViewPagerAdapter : PagerAdapter, FramesSequenceAnimation.FramesSequenceAnimationListener
    {
        /// <summary>
        /// This is the caller's collection itself, so items added or removed elsewhere reach the
        /// pager through List_CollectionChanged.
        /// </summary>
        private ObservableCollection<AppTourDetailModel> List;
        private LayoutInflater mLayoutInflater;
        private readonly ViewPager MyViewPager;
        private AppTourViewModel Vm;
        /// <summary>
        /// A slot holds a listener only between InstantiateItem and DestroyItem for that position,
        /// and is null otherwise.
        /// </summary>
        private CustomPageListener[] CustomPageListenerList;

        public AppTourViewPagerAdapter(ViewPager viewPager, Context context, ObservableCollection<AppTourDetailModel> list, AppTourViewModel Vm)
        {
            this.MyViewPager = viewPager;
            this.List = list;
            this.mLayoutInflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);

            // Without this handler the pager would keep its old Count after items are added or
            // removed.
            this.List.CollectionChanged += List_CollectionChanged;

            // The listener array is sized from the initial count. It grows when positions added
            // later are instantiated.
            this.CustomPageListenerList = new CustomPageListener[List.Count];
            this.Vm = Vm;
        }

        private void List_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyDataSetChanged();
        }

        public override int Count => List.Count;

        /// <summary>
        /// InstantiateItem returns the page view itself, so a reference comparison identifies the
        /// page.
        /// </summary>
        public override bool IsViewFromObject(View view, Java.Lang.Object obj) => view == obj;

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            // Objects that are not Views are skipped entirely, so neither a listener nor a view is
            // removed for them.
            if (!(@object is View)) return;

            var customPageListener = CustomPageListenerList[position];
            if (customPageListener != null)
            {
                // After removal, the destroyed page's listener no longer gets page-change
                // callbacks from the pager.
                MyViewPager.RemoveOnPageChangeListener(customPageListener);
                CustomPageListenerList[position] = null;
            }

            container.RemoveView(@object as View);
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var tip = List[position];
            var itemView = mLayoutInflater.Inflate(Resource.Layout.app_tour_view_holder_layout, null);

            var title = itemView.FindViewById<TextView>(Resource.Id.tvTitle);
            var image = itemView.FindViewById<ImageView>(Resource.Id.tipImageView);
            var description = itemView.FindViewById<TextView>(Resource.Id.tvDescription);


            // A null title or description becomes an empty string before HTML parsing.
            title.TextFormatted = Html.FromHtml(tip.Title ?? "", null, new MyTagHandler());
            description.TextFormatted = Html.FromHtml(tip.Description ?? "", null, new MyTagHandler());

            // Vm.Animation(position) supplies this page's frames, and it is read again on the next
            // line for the repeat count.
            var frameAnimation = new FramesSequenceAnimation(this, image, Vm.Animation(position));

            // Any nonzero repeat count makes the animation one-shot, and zero makes it loop.
            frameAnimation.SetOneShot(Vm.Animation(position).AnimationRepeatCount != 0);

            var customPageListener = new CustomPageListener(frameAnimation, position);
            // Example: the adapter is built with 3 items and the list grows to 5. Position 4 is
            // then instantiated, and since 4 >= 3 the array is resized to 5. The array never
            // shrinks.
            if (position >= CustomPageListenerList.Length)
                System.Array.Resize(ref CustomPageListenerList, List.Count);
            CustomPageListenerList[position] = customPageListener;
            // Each instantiated page adds its own listener, so several offscreen pages listen at
            // once, each knowing its own position.
            MyViewPager.AddOnPageChangeListener(customPageListener);

            // The page already showing gets no page-selected callback, so its animation is started
            // directly here.
            if (MyViewPager.CurrentItem == position)
            {
                frameAnimation?.start();
            }

            
            container.AddView(itemView);
            return itemView;
        }

        /// <summary>
        /// Callback required by FramesSequenceAnimationListener. An animation ending has no effect
        /// here.
        /// </summary>
        public void AnimationStopped()
        {
        }

    }
}
