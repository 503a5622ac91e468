/*
 * Shows one teaser inside the companion modal using the type-5 layout, which adds a list of
 * call-to-action rows. OnViewCreated restores the teaser from its JSON argument, builds
 * TeaserViewProperties from it and wires a TeaserType5ViewHolder. The button, the icon button and
 * a tap on a row all reach ManageCtaTeaser. For a row tap, the tapped position selects the
 * matching entry in vp.ButtonsList. ManageCtaTeaser then asks the view model for the action and
 * calls the parent CompanionModalMainFragment.
 */
using System;
using Telriria.Droid.Base;
using GalaSoft.MvvmLight.Helpers;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Telriria.Droid.Fragments.Main;
using Telriria.Helpers;
using Telriria.ViewModels;
using Newtonsoft.Json;
using Telriria.Droid.Controllers.Companion;

namespace Telriria.Droid.Fragments.Companion
{
    public class TeaserType5Fragment : BaseFragment<TeaserViewModel>
    {
        TeaserType5ViewHolder ViewHolder;

        /// <summary>
        /// Teaser View Properties module
        /// </summary>
        private TeaserViewProperties vp;

        protected override int LayoutResource => Resource.Layout.teaser_type_5_fragment;

        protected override bool StealParentVm => true;

        /// <summary>
        /// Android recreates fragments through this constructor, so the teaser must come from
        /// Arguments.
        /// </summary>
        public TeaserType5Fragment() { }

        public static TeaserType5Fragment NewInstance(Models.TeaserModel teaser)
        {
            var bundle = new Bundle();
            // Serialized as JSON under "teaser", and OnViewCreated reads back exactly this key.
            bundle.PutString("teaser", JsonConvert.SerializeObject(teaser));

            return new TeaserType5Fragment()
            {
                Arguments = bundle,
            };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var bundle = Arguments;
            var teaser = JsonConvert.DeserializeObject<Models.TeaserModel>(bundle?.GetString("teaser"));

            // vp is built from the same deserialized teaser that the holder receives, and
            // Result_Click later indexes its ButtonsList by row position.
            vp = new TeaserViewProperties(teaser);

            ViewHolder = new TeaserType5ViewHolder(view, false);
            ViewHolder.Teaser = teaser;
            ViewHolder.CloseImage.Click += (sender, e) =>
            {
                (ParentMainFragment as CompanionModalMainFragment).Close(true);
            };
            ViewHolder.ButtonClick += ViewHolder_ButtonClick;
            ViewHolder.IconButtonClick += ViewHolder_IconButtonClick;
            // Row taps arrive with the old and new selection positions, and only the new position
            // is used.
            ViewHolder.RecyclerClick += Result_Click;
        }

        private void ViewHolder_ButtonClick(Models.CtaTeaser ctaTeaser)
        {
            ManageCtaTeaser(ctaTeaser);
        }

        private void ViewHolder_IconButtonClick(Models.CtaTeaser ctaTeaser)
        {
            ManageCtaTeaser(ctaTeaser);
        }

        private void Result_Click(int oldPosition, View oldView, int newPosition, View newView)
        {
            // A position of -1 is skipped, so only a real row index reaches the list. For example,
            // tapping row 2 runs ManageCtaTeaser on ButtonsList[2].
            if (newPosition != -1)
            {
                var cta = vp.ButtonsList[newPosition];
                ManageCtaTeaser(cta);
            }
            
        }

        /// <summary>
        /// Writes the call-to-action title into the row's buttonText view, using the holder's
        /// cached view lookup.
        /// </summary>
        private void OnBindViewHolder(CachingViewHolder holder, Models.CtaTeaser cta, int position)
        {
            var btnTxt = holder.FindCachedViewById<TextView>(Resource.Id.buttonText);
            btnTxt.Text = cta.Title;
        }

        private void ManageCtaTeaser(Models.CtaTeaser ctaTeaser)
        {
            var dialog = ParentMainFragment as CompanionModalMainFragment;

            switch (Vm.GetTeaserAction(ctaTeaser))
            {
                case TeaserAction.Teaser:
                    dialog.ShowTeaserByDestination(ctaTeaser.Destination);
                    break;
                case TeaserAction.InternalPage:
                    // An InternalPage action with no Destination does nothing.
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
