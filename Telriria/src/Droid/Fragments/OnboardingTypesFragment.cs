/*
 * Shows the onboarding page where the user picks a hearing-aid type from a list built from
 * OnboardingViewModel.DeviceList. OnViewCreated marks the view model as being on the Types page
 * and sets up the recycler; a row tap calls Vm.GoNextPage with the tapped index. It also binds the
 * title and skip texts, wires the info button, and underlines the skip link. The info button opens
 * CustomDialogFragment with this same view model, and the back key opens the skip dialog instead
 * of leaving the page.
 */
using System;
using Telriria.Droid.Base;
using System.Linq.Expressions;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Telriria.Droid.Helpers;
using SdkManager;
using Android.Support.V4.App;
using Telriria.Models;
using Telriria.ViewModels;
using Android.Graphics;
using static Telriria.Droid.Base.BaseMainFragment;
using Telriria.NavigationModel;


namespace Telriria.Droid.Fragments
{
    public class OnboardingTypesFragment : BaseFragment<OnboardingViewModel>
    {
        //title
        TextView TitleTextView;
        TextView onboarding_types_skip_textview;

        //recycler
        RecyclerView Recycler;

        // info Button
        ImageButton info_btn;

        protected override int LayoutResource => Resource.Layout.fragment_on_boarding_types;

        public static OnboardingTypesFragment NewInstance() => new OnboardingTypesFragment { Arguments = new Bundle() };

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Set before any view is bound, so the view model already reports the Types page when
            // the bindings read it.
            Vm.Onboarding_PageType = Onboarding_PageType.Types;

            TitleTextView = view.FindViewById<TextView>(Resource.Id.fragment_onBoarding_types_title_textView);
            onboarding_types_skip_textview = view.FindViewById<TextView>(Resource.Id.onboarding_types_skip_textview);
            Recycler = view.FindViewById<RecyclerView>(Resource.Id.fragment_onBoarding_types_RecyclerView);
            info_btn = view.FindViewById<ImageButton>(Resource.Id.fragment_onBoarding_types_info_imageButton);

            Android.Support.V7.Widget.RecyclerView.LayoutManager layoutManager = new LinearLayoutManager(Context);
            Recycler.SetLayoutManager(layoutManager);

            var adapter = Vm.DeviceList.GetRecyclerAdapter(BindViewHolderItem, Resource.Layout.item_on_boarding_types,
                            ResultClick);
            Recycler.SetAdapter(adapter);

            this.AddBinding(() => Vm.TitleString, () => TitleTextView.TextFormatted, BindingMode.TwoWay).ConvertSourceToTarget(p => HtmlToTextConverter(p));
            this.AddBinding(() => Vm.Button2TextString, () => onboarding_types_skip_textview.TextFormatted, BindingMode.TwoWay).ConvertSourceToTarget(p => HtmlToTextConverter(p));

            info_btn.Click += Info_Btn_Click;
            // Tapping the skip text runs the view model's OpenSkipDialog command rather than a
            // click handler in this fragment.
            onboarding_types_skip_textview.SetCommand("Click", Vm.OpenSkipDialog);

            // ORs the underline into the existing paint flags, which keeps the other flags and
            // makes the skip text look like a link.
            onboarding_types_skip_textview.PaintFlags |= PaintFlags.UnderlineText;
        }

        /// <summary>
        /// Only newIndex is used; the previous selection is ignored, so tapping the second row
        /// calls GoNextPage(1).
        /// </summary>
        private void ResultClick(int oldIndex, View oldView, int newIndex, View newView)
        {
            Vm.GoNextPage(newIndex);
        }

        void BindViewHolderItem(GalaSoft.MvvmLight.Helpers.CachingViewHolder holder, HAFormFactorDescriptor item, int position)
        {
            var image = holder.FindCachedViewById<ImageView>(Resource.Id.item_on_boarding_image);
            var type = holder.FindCachedViewById<TextView>(Resource.Id.item_on_boarding_typeName_textView);

            // Only the last row hides its item_on_boarding_view; with 3 types, only position 2
            // takes this branch.
            if (position == Vm.DeviceList.Count - 1)
            {
                var view = holder.FindCachedViewById<View>(Resource.Id.item_on_boarding_view);
                view.Visibility = ViewStates.Gone;
            }

            holder.AddBinding(item, () => item.Name, type, () => type.TextFormatted, BindingMode.TwoWay).ConvertSourceToTarget(p => HtmlToTextConverter(p));

            // A form factor that SelectorImage does not match gives 0, which clears the row
            // image's background.
            image.SetBackgroundResource(SelectorImage(item.FormFactor));
        }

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

        private void Info_Btn_Click(object sender, EventArgs e)
        {
            // The view model must go through this constructor, because the dialog closes itself
            // when it has none. The dialog is an Android.App.DialogFragment, so it is shown on the
            // activity's platform FragmentManager.
            CustomDialogFragment fragm = new CustomDialogFragment(Vm);
            fragm.Show(Activity.FragmentManager, "alert_on_boarding_types_info");
        }

        public override bool OnBackPressed()
        {
            // Returning true consumes the back press, so the key never leaves this page; what
            // happens next is up to SkipDialog.
            Vm.SkipDialog();
            return true;
        }
    }
}
