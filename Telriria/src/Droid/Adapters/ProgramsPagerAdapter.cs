/*
 * Presents the view model's program list as pages of an infinite-scrolling ViewPager and keeps the
 * pager position and the view model's selected index in step in both directions. The constructor
 * subscribes to pager scroll state, list changes and the view model's current-program event, and
 * DeInit removes the last two of these. When a scroll comes to rest, the page under the pager is
 * mapped to a list index and written to the view model. When the view model moves, the pager is
 * scrolled either by the given offset or to the index. A list change rebuilds the pages and sets a
 * flag so that the next view-model-driven move refreshes once more.
 */
using Telriria.Droid.Fragments;
using Telriria.ViewModels;
using Android.Content;
using Android.Support.V4.View;
using Android.Views;
using System.Collections.Specialized;

namespace Telriria.Droid.Adapters
{
    public class ProgramsPagerAdapter : InfiniteViewPagerAdapter<CustomViewHolder>
    {
        readonly ControlCenterFragment Fragment;
        readonly ControlCenterViewModel Vm;
        Android.Views.LayoutInflater mLayoutInflater;

        /// <summary>
        /// Set after a list change and cleared by every NotifyDataSetChanged, so it stays true
        /// until the next refresh happens.
        /// </summary>
        bool NeedsNotifyDataSetChanged;

        public ProgramsPagerAdapter(Context context, ControlCenterFragment controlCenterFragment, ViewPager viewPager) : base(viewPager)
        {
            mLayoutInflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            Fragment = controlCenterFragment;

            Vm = controlCenterFragment.Vm;
            viewPager.PageScrollStateChanged += ViewPager_PageScrollStateChanged;
            Vm.ProgramsList.CollectionChanged += ProgramsList_CollectionChanged;
            Vm.CurrentProgramChanged += Vm_CurrentProgramChanged;
        }

        private void ViewPager_PageScrollStateChanged(object sender, ViewPager.PageScrollStateChangedEventArgs e)
        {
            // Dragging or settling marks the carousel as scrolling; with exactly one program the
            // flag is left as it is.
            if (e.State == ViewPager.ScrollStateDragging || e.State == ViewPager.ScrollStateSettling)
            {
                if (Vm.ProgramsList.Count != 1)
                    Vm.CarouselIsScrolling = true;
            }
            else if (e.State == ViewPager.ScrollStateIdle)
            {
                if (Vm.ProgramsList.Count != 1)
                    Vm.CarouselIsScrolling = false;

                // The landing page is committed only at idle, so pages passed while settling do
                // not change the selection.
                ViewPager viewPager = sender as ViewPager;
                SelectPage(viewPager.CurrentItem);
            }
        }

        public override int RealCount { get { return Vm.ProgramsList.Count; } }

        public override CustomViewHolder OnCreateViewHolder()
        {
            View programView = mLayoutInflater.Inflate(Resource.Layout.control_center_program_layout, null);
            return new CustomViewHolder(programView, Vm, Fragment);
        }

        public override void OnInitViewHolder(CustomViewHolder viewHolder, int realPosition, int viewPosition)
        {
            var program = Vm.ProgramsList[realPosition];
            viewHolder.Init(program);
        }

        public override void OnDestroyViewHolder(CustomViewHolder viewHolder, int realPosition)
        {
            viewHolder.Destroy();
        }

        /// <summary>
        /// Converts the pager position with GetRealPosition and shows the holder cached under that
        /// pager position, if any. It then publishes the list index to the view model, all on the
        /// UI thread because it touches views.
        /// </summary>
        void SelectPage(int position)
        {
            Fragment.Activity.RunOnUiThread(() =>
            {
                SelectedRealPosition = GetRealPosition(position);
                CustomViewHolder viewHolder;
                if (ViewHolders.TryGetValue(position, out viewHolder))
                    viewHolder?.Show();
                // SelectedRealPosition is set first, so if this assignment raises
                // CurrentProgramChanged, that handler finds both indexes equal and returns without
                // moving the pager again.
                Vm.SelectedProgramIndex = SelectedRealPosition;
            });
        }

        void ProgramsList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ViewPager.Adapter = this; //HACK: For some reason, views are not reloaded if we don't do this
            // The pages are reinitialised around the view model's current selection.
            InitWith(Vm.SelectedProgramIndex);
            NotifyDataSetChanged();
            // This is set after the notify, which clears the flag, so it survives and forces one
            // more refresh on the next view-model-driven move.
            NeedsNotifyDataSetChanged = true;
        }

        void Vm_CurrentProgramChanged(int offset)
        {
            if (Vm.SelectedProgramIndex == SelectedRealPosition)
                return;

            Fragment.Activity?.RunOnUiThread(() =>
            {
                // In infinite mode the offset is applied relative to the current pager position;
                // for example, item 1003 with offset -1 scrolls to 1002. Otherwise the list index
                // is used directly as the pager position.
                if (IsInfiniteModeActive)
                {
                    ViewPager.SetCurrentItem(ViewPager.CurrentItem + offset, true);
                }
                else
                {
                    ViewPager.SetCurrentItem(Vm.SelectedProgramIndex, true);
                }

                if (NeedsNotifyDataSetChanged)
                {
                    NotifyDataSetChanged();
                }
            });
        }

        public override void NotifyDataSetChanged()
        {
            base.NotifyDataSetChanged();
            NeedsNotifyDataSetChanged = false;
        }

        public void DeInit()
        {
            Vm.CurrentProgramChanged -= Vm_CurrentProgramChanged;
            Vm.ProgramsList.CollectionChanged -= ProgramsList_CollectionChanged;
        }
    }
}
