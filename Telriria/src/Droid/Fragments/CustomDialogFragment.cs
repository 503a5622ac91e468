/*
 * Shows a modal dialog that lists the view model's hearing-aid form factors, each row with a name,
 * a description and an image, above a secondary text and a close button. The rows come from
 * OnboardingViewModel.DeviceList through an MvvmLight recycler adapter. BindViewHolderItem fills
 * each row, and SelectorImage picks the picture for each form factor. The view model must be
 * passed through the one-argument constructor before the dialog is shown; without it OnCreateView
 * dismisses the dialog at once.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Support.V7.Widget;
using Telriria.Droid;
using Telriria.Droid.Helpers;
using GalaSoft.MvvmLight.Helpers;
using Telriria.Models;
using SdkManager;
using Telriria.ViewModels;
using Telriria.NavigationModel;

namespace Telriria.Droid.Fragments
{
    public class CustomDialogFragment: DialogFragment, INativeStackElement
    {
        public NavigationDescriptor NavigationDescriptor { get; set; }

        /// <summary>
        /// Set only by the one-argument constructor. Both OnCreateView and BindViewHolderItem read
        /// it, so the list can only be built when it is non-null.
        /// </summary>
        private OnboardingViewModel vm;

        /// <summary>
        /// Android recreates fragments through the default constructor, which cannot pass the
        /// view model back in, so a recreated dialog closes itself.
        /// </summary>
        public CustomDialogFragment()
        {
        }

        public CustomDialogFragment(OnboardingViewModel vm)
        {
            this.vm = vm;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // This happens when the fragment was created through the parameterless constructor.
            // Dismissing while allowing state loss lets the close go through even if the host has
            // already saved its state, and returning null supplies no content view.
            if (vm == null)
            {
                DismissAllowingStateLoss();
                return null;
            }
            View view = inflater.Inflate(Resource.Layout.alert_on_boarding_types_info, container);
            // A window feature has to be requested before the dialog's content is set, which the
            // DialogFragment does after this method returns; this leaves the dialog without a
            // title bar.
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);

            var tv_text = view.FindViewById<TextView>(Resource.Id.fragment_alert_aars_number_textview);

            var recycler = view.FindViewById<RecyclerView>(Resource.Id.fragment_onBoarding_types_recyclerView);

            ImageButton close_btn = view.FindViewById<ImageButton>(Resource.Id.fragment_alert_aars_number_close_imageButton);
            close_btn.Click += Close_Btn_Click;

            tv_text.Text = vm.Onboarding_types_secondary_text2;

            Android.Support.V7.Widget.RecyclerView.LayoutManager layoutManager = new LinearLayoutManager(Context);
            recycler.SetLayoutManager(layoutManager);

            // The adapter reads vm.DeviceList directly. ResultClick is passed as the row tap
            // handler and its body is empty, so tapping a row has no effect.
            var adapter = vm.DeviceList.GetRecyclerAdapter(BindViewHolderItem, Resource.Layout.item_findmyaid_r, ResultClick);
            recycler.SetAdapter(adapter);

            return view;
        }

        void ResultClick(int oldIndex, View oldView, int newIndex, View newView)
        {
        }

        void BindViewHolderItem(GalaSoft.MvvmLight.Helpers.CachingViewHolder holder, HAFormFactorDescriptor item, int position)
        {
            var ivStep = holder.FindCachedViewById<ImageView>(Resource.Id.item_find_my_aid_recycler_next_imageView);
            var image = holder.FindCachedViewById<ImageView>(Resource.Id.item_frequent_question_image);
            var type = holder.FindCachedViewById<TextView>(Resource.Id.item_find_my_aid_recycler_type_textView);
            var description = holder.FindCachedViewById<TextView>(Resource.Id.item_find_my_aid_recycler_description_textView);

            holder.AddBinding(item, () => item.Name, type, () => type.Text, BindingMode.TwoWay);
            holder.AddBinding(item, () => item.Desc, description, () => description.Text, BindingMode.TwoWay);
            // Invisible rather than Gone, so the image is hidden but still takes up its space in
            // the row.
            ivStep.Visibility = ViewStates.Invisible;            
            image.SetBackgroundResource(SelectorImage(item.FormFactor));

            // Only the last row hides its item_find_my_aid_recycler_view; with 3 items, only
            // position 2 takes this branch.
            if (position == vm.DeviceList.Count - 1)
            {
                var view = holder.FindCachedViewById<View>(Resource.Id.item_find_my_aid_recycler_view);
                view.Visibility = ViewStates.Gone;
            }
        }

        void Close_Btn_Click(object sender, EventArgs e)
        {
            Dismiss();
        }
        
        /// <summary>
        /// Maps a form factor to its mipmap resource. Any other value yields 0, which
        /// SetBackgroundResource treats as removing the background.
        /// </summary>
        public int SelectorImage(HearingAidType type)
        {
            switch (type)
            {
                case HearingAidType.Bte: return Resource.Mipmap.bte;
                case HearingAidType.Cic: return Resource.Mipmap.cic;
                case HearingAidType.Ric: return Resource.Mipmap.ric_iso;
                default: return 0;
            }
        }
    }
}
