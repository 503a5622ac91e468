/*
 * Feeds the program carousel of the home control-center widget, an infinite pager adapter over the
 * view model's program list that is kept in step with the view model in both directions. When a
 * swipe settles, the real index of the current page is written to Vm.SelectedProgramIndex. When
 * the view model raises CurrentProgramChanged with an offset, the pager is moved to match. Tapping
 * a page either scrolls to it or, if it is already current, raises OnSelectedProgramClicked. A
 * list change reassigns the adapter and calls InitWith with the selected index, and DeInit
 * detaches the two view-model handlers.
 */
using Android.Content;
using Android.Support.V4.View;
using SdkManager;
using System;
using Telriria.Models;
using Telriria.ViewModels;
using Android.OS;
using Android.Views;
using static Android.Support.V4.View.ViewPager;
using Telriria.Droid.Fragments.Home;
using Android.App;
using Android.Text;
using Android.Widget;
using Telriria.Droid.Helpers;
using Square.Picasso;
using Telriria.Helpers;
using Telriria.Droid.Fragments.ControlCenter;
using System.Collections.Specialized;

namespace Telriria.Droid.Adapters
{
    public class ProgramsHomePagerAdapter : InfiniteViewPagerAdapter<ProgramHomeViewHolder>
    {

        public const int AnimationDuration = 700;

        private readonly HomeControlCenterWidgetFragment Fragment;
        private readonly ControlCenterWidgetViewModel Vm;

        readonly LayoutInflater mLayoutInflater;

        public event Action OnSelectedProgramClicked;

        /// <summary>
        /// Set after a list change, so that Vm_CurrentProgramChanged refreshes the pages once more;
        /// the NotifyDataSetChanged override clears it.
        /// </summary>
        bool NeedsNotifyDataSetChanged = false;


        /// <summary>
        /// Subscribes to the view model here, so each instance stays attached until DeInit is
        /// called.
        /// </summary>
        public ProgramsHomePagerAdapter(Context context, HomeControlCenterWidgetFragment fragment, ViewPager viewPager) : base(viewPager)
        {
            this.mLayoutInflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);

            this.Fragment = fragment;
            this.Vm = fragment.Vm;


            ViewPager.PageScrollStateChanged += ViewPager_PageScrollStateChanged;

            Vm.ProgramsList.CollectionChanged += ProgramsList_CollectionChanged;

            Vm.CurrentProgramChanged += Vm_CurrentProgramChanged;
        }

        private void ViewPager_PageScrollStateChanged(object sender, ViewPager.PageScrollStateChangedEventArgs e)
        {
            // 1 is dragging and 2 is settling, and both mark the carousel as scrolling. With a
            // single program CarouselIsScrolling is never changed.
            if (e.State == 1 || e.State == 2) //1 = scroll 
            {
                if (Vm.ProgramsList.Count != 1)
                {
                    Vm.CarouselIsScrolling = true;
                }
            }
            else if (e.State == 0) //0 = stop
            {
                if (Vm.ProgramsList.Count != 1)
                {
                    Vm.CarouselIsScrolling = false;
                }

                // The selection reaches the view model only once the pager is idle, not for each
                // page passed on the way.
                SelectPage((sender as ViewPager).CurrentItem);


                // With 3 or 4 programs the transformer fades side pages; here the neighbours are
                // made fully opaque again. Example: at item 5 it looks up "View4" and "View6".
                if (Vm.ProgramsList.Count == 3 || Vm.ProgramsList.Count == 4)
                {
                    var ViewTag1 = "View" + ((sender as ViewPager).CurrentItem - 1).ToString();
                    var ViewTag2 = "View" + ((sender as ViewPager).CurrentItem + 1).ToString();

                    var view1 = (sender as ViewPager).FindViewWithTag(ViewTag1);
                    var view2 = (sender as ViewPager).FindViewWithTag(ViewTag2);

                    if (view1 != null)
                    {
                        view1.Alpha = 1f;
                    }

                    if (view2 != null)
                    {
                        view2.Alpha = 1f;
                    }

                }
            }
        }



        /// <summary>
        /// The program count; the base adapter maps view positions onto this range.
        /// </summary>
        public override int RealCount => Vm.ProgramsList.Count;

        public override ProgramHomeViewHolder OnCreateViewHolder()
        {
            // Inflated with a null root, so the root layout params from the row XML are not
            // applied.
            var itemLayout = mLayoutInflater.Inflate(Resource.Layout.row_program_zoom, null);
            var viewHolder = new ProgramHomeViewHolder(itemLayout);
            viewHolder.OnClick += ViewHolder_OnClick;
            return viewHolder;
        }

        private void ViewHolder_OnClick(InfiniteViewPagerViewHolder holder)
        {
            // The tapped program is recorded first, so a tap on a side page also updates
            // SelectedRealPosition before the scroll starts.
            SelectedRealPosition = GetRealPosition(holder.Position);

            // A tap on the current page counts as choosing it; a tap on any other page animates to
            // that page.
            if (holder.Position == ViewPager.CurrentItem)
            {
                OnSelectedProgramClicked?.Invoke();
                return;
            }

            ViewPager.SetCurrentItem(holder.Position, true);
        }

        public override void OnInitViewHolder(ProgramHomeViewHolder viewHolder, int realPosition, int viewPosition)
        {
            var program = Vm.ProgramsList[realPosition];

            int drawableResource = program.GetIconName().GetDrawableResourceId();

            if (program.IsPersonalProgram)
            {
                viewHolder.Personal.Text = Vm.LabelPersonalProgramCarousel;
                viewHolder.Personal.Visibility = ViewStates.Visible;
                viewHolder.PersonalBackground.Visibility = ViewStates.Visible;

            }
            else
            {
                viewHolder.Personal.Visibility = ViewStates.Invisible;
                viewHolder.PersonalBackground.Visibility = ViewStates.Invisible;
            }

            viewHolder.SelectedImage.SetImageResource(drawableResource);
            viewHolder.UnselectedImage.SetImageResource(drawableResource);

            // Tags use the view position, not the real one, so each page gets its own tag even
            // when several view positions share a program; the scroll handler finds neighbours by
            // these tags.
            var viewTag = "View" + viewPosition.ToString();

            // The selected image shows only on the current page and only while the control center
            // is enabled; LastActivatedPage then records that page's tag.
            if (Vm.IsControlCenterEnabled && viewPosition == ViewPager.CurrentItem)
            {
                viewHolder.SelectedImage.Alpha = 1;
                viewHolder.UnselectedImage.Alpha = 0;

                LastActivatedPage = viewTag;
            }
            else
            {
                viewHolder.SelectedImage.Alpha = 0;
                viewHolder.UnselectedImage.Alpha = 1;
            }



            viewHolder.ItemView.Tag = viewTag;
        }

        public string LastActivatedPage { get; set; }

        public override void OnDestroyViewHolder(ProgramHomeViewHolder viewHolder, int realPosition)
        {

        }

        private void SelectPage(int position)
        {
            // When the fragment has no activity, the selection is dropped.
            Fragment.Activity?.RunOnUiThread(() =>
            {
                SelectedRealPosition = GetRealPosition(position);
                Vm.SelectedProgramIndex = SelectedRealPosition;
            });
        }

        private void ProgramsList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The flag is set after NotifyDataSetChanged, whose override clears it, so it stays
            // true until the next CurrentProgramChanged.
            ViewPager.Adapter = this;

            InitWith(Vm.SelectedProgramIndex);

            NotifyDataSetChanged();

            NeedsNotifyDataSetChanged = true;
        }

        private void Vm_CurrentProgramChanged(int offset)
        {


            // Nothing to do when the pager already shows the selected program, as after SelectPage
            // has set both values itself.
            if (Vm.SelectedProgramIndex == SelectedRealPosition)
            {
                return;
            }

            Fragment.Activity?.RunOnUiThread(() =>
            {

                // In infinite mode view positions are not program indexes, so the pager moves by
                // the offset from its current item (item 10 with offset -1 goes to 9); otherwise
                // the index is itself a valid page.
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

        /// <summary>
        /// Every refresh clears the pending flag.
        /// </summary>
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

    public class ProgramHomeViewHolder : InfiniteViewPagerViewHolder
    {
        internal readonly ImageView SelectedImage;
        internal readonly ImageView UnselectedImage;
        internal readonly TextView Personal;
        internal readonly ImageView PersonalBackground;

        /// <summary>
        /// All four views must exist in row_program_zoom with the types the casts assume.
        /// </summary>
        public ProgramHomeViewHolder(View itemView) : base(itemView)
        {
            SelectedImage = (ImageView)itemView.FindViewById(Resource.Id.ImageSelected);
            UnselectedImage = (ImageView)itemView.FindViewById(Resource.Id.ImageNotSelected);
            Personal = (TextView)itemView.FindViewById(Resource.Id.tvPersonalCarousel);
            PersonalBackground = (ImageView)itemView.FindViewById(Resource.Id.tvPersonalCarouselBackground);
        }
    }


}
