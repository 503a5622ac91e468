/*
 * Shows one teaser inside the companion modal using the type-4 layout. The teaser moves from
 * NewInstance to OnViewCreated as a JSON string in the arguments and is then set on a
 * TeaserType4ViewHolder. The holder's button and icon button events both end in ManageCtaTeaser,
 * and the close image closes the parent CompanionModalMainFragment.
 */
using System;
using Android.OS;
using Android.Views;
using Telriria.Droid.Base;
using Telriria.Droid.Controllers.Companion;
using Telriria.Droid.Fragments.Main;
using Telriria.ViewModels;
using Newtonsoft.Json;

namespace Telriria.Droid.Fragments.Companion
{
    public class TeaserType4Fragment : BaseFragment<TeaserViewModel>
    {
        TeaserType4ViewHolder ViewHolder;

        protected override int LayoutResource => Resource.Layout.teaser_type_4_fragment;

        protected override bool StealParentVm => true;

        /// <summary>
        /// Android needs this parameterless constructor to recreate the fragment, and it then
        /// restores Arguments.
        /// </summary>
        public TeaserType4Fragment() { }

        public static TeaserType4Fragment NewInstance(Models.TeaserModel teaser)
        {
            var bundle = new Bundle();
            bundle.PutString("teaser", JsonConvert.SerializeObject(teaser));

            return new TeaserType4Fragment()
            {
                Arguments = bundle,
            };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var bundle = Arguments;
            // A fresh TeaserModel is deserialized each time the view is created, so the holder
            // always gets the copy stored in the arguments.
            var teaser = JsonConvert.DeserializeObject<Models.TeaserModel>(bundle?.GetString("teaser"));

            ViewHolder = new TeaserType4ViewHolder(view, false);
            ViewHolder.Teaser = teaser;
            ViewHolder.CloseImage.Click += (sender, e) =>
            {
                (ParentMainFragment as CompanionModalMainFragment).Close(true);
            };
            ViewHolder.ButtonClick += ViewHolder_ButtonClick;
            ViewHolder.IconButtonClick += ViewHolder_IconButtonClick;
        }

        private void ViewHolder_ButtonClick(Models.CtaTeaser ctaTeaser)
        {
            ManageCtaTeaser(ctaTeaser);
        }

        private void ViewHolder_IconButtonClick(Models.CtaTeaser ctaTeaser)
        {
            ManageCtaTeaser(ctaTeaser);
        }

        private void ManageCtaTeaser(Models.CtaTeaser ctaTeaser)
        {
            // The `as` cast yields null unless the parent is a CompanionModalMainFragment, so this
            // fragment is meant to be hosted by that modal.
            var dialog = ParentMainFragment as CompanionModalMainFragment;

            switch (Vm.GetTeaserAction(ctaTeaser))
            {
                case TeaserAction.Teaser:
                    dialog.ShowTeaserByDestination(ctaTeaser.Destination);
                    break;
                case TeaserAction.InternalPage:
                    // An empty Destination is skipped, so an InternalPage action without a target
                    // leaves the modal open.
                    if (!String.IsNullOrEmpty(ctaTeaser.Destination))
                        dialog.OpenPage(ctaTeaser.Destination);
                    break;
                case TeaserAction.Close:
                    dialog.Close(true);
                    break;
            }
        }
    }
}
