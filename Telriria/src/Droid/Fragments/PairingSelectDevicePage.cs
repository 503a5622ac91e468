/*
 * Lets the user pick one found hearing instrument during pairing. OnViewCreated binds the page
 * texts one-way and fills a vertical RecyclerView from the view model's HearingInstruments
 * collection. It also wires the continue and search-again buttons to view-model commands and
 * starts the frame animation. The continue button starts disabled. SuggestionClick enables and
 * restyles it once a complete instrument is tapped, stores that instrument on the view model and
 * moves the check mark, with LastCheckedView remembering which row shows it.
 */
using System.Linq;
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using Telriria.ViewModels;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using SdkManager;

namespace Telriria.Droid.Fragments
{
    public class PairingSelectDevicePage : BaseFragment<PairingViewModel>, FramesSequenceAnimation.FramesSequenceAnimationListener
    {
        TextView TitleTextView;
        TextView TextTextView;
        Button ContinueButton;
        Button SearchAgainButton;
        RecyclerView HearingList;
        ProgressBar ProgressBar;
        ImageView animatedImage;
        int IndexOfSelectedHearing;
        FramesSequenceAnimation framesSequenceAnimation;
        /// <summary>
        /// Row view whose check image is visible; null until the first complete instrument is
        /// chosen.
        /// </summary>
        View LastCheckedView;
        IHearingSystem hearingAid;

        protected override int LayoutResource => Resource.Layout.PairingSelectDevicePage;

        public static PairingSelectDevicePage NewInstance()
        {
            return new PairingSelectDevicePage { Arguments = new Bundle() };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            Vm.Init();
            TitleTextView = view.FindViewById<TextView>(Resource.Id.TitleTextView);
            TextTextView = view.FindViewById<TextView>(Resource.Id.TextTextView);
            ContinueButton = view.FindViewById<Button>(Resource.Id.ContinueButton);
            SearchAgainButton = view.FindViewById<Button>(Resource.Id.SearchAgainButton);
            HearingList = view.FindViewById<RecyclerView>(Resource.Id.list_recycler_view);
            ProgressBar = view.FindViewById<ProgressBar>(Resource.Id.progress_horizontal);
            animatedImage = view.FindViewById<ImageView>(Resource.Id.animatedImage);

            this.AddBinding(() => Vm.TitleString,
                    () => TitleTextView.TextFormatted,
                BindingMode.OneWay, null, null).ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.TextString,
                    () => TextTextView.TextFormatted,
                BindingMode.OneWay, null, null).ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.ButtonTextString,
                    () => ContinueButton.TextFormatted,
                BindingMode.OneWay, null, null).ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.SearchAgainButtonText,
                    () => SearchAgainButton.TextFormatted,
                BindingMode.OneWay, null, null).ConvertSourceToTarget(HtmlToTextConverter);

            HearingList.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false));
            // The adapter builds each row from the HearingInstrumentCell layout, filling it
            // through BindViewHolder and reporting taps to SuggestionClick.
            var adapter = Vm.HearingInstruments.GetRecyclerAdapter(BindViewHolder, Resource.Layout.HearingInstrumentCell, SuggestionClick);
            HearingList.SetAdapter(adapter);

            ContinueButton.SetCommand("Click", Vm.ContinueButtonCommand);
            // Disabled after the command is attached, so the page cannot continue until
            // SuggestionClick enables it.
            ContinueButton.Enabled = false;
            SearchAgainButton.SetCommand("Click", Vm.SearchAgainButtonCommand);

            framesSequenceAnimation = new FramesSequenceAnimation(this, animatedImage, Vm.Animation);

            // enable / disable one shot
            if (Vm.Animation.AnimationRepeatCount == 0)
            {
                framesSequenceAnimation.SetOneShot(false);
            }
            else
            {
                framesSequenceAnimation.SetOneShot(true);
            }


            framesSequenceAnimation.start();

        }

        /// <summary>
        /// Binds the row's name text one-way to the model's BluetoothName, so a changed name
        /// updates the row in place.
        /// </summary>
        private void BindViewHolder(CachingViewHolder holder, IHearingSystem model, int position)
        {
            var pairingCheck = holder.FindCachedViewById<ImageView>(Resource.Id.controlcenter_hcp_switchcontrol);
            var name = holder.FindCachedViewById<TextView>(Resource.Id.controlcenter_hcp_hearingtype);

            holder.AddBinding(model,
                () => model.BluetoothName,
                name,
                () => name.Text,
                BindingMode.OneWay);

        }

        private void SuggestionClick(int oldPosition, View oldView, int newPosition, View newView)
        {
            // Rows whose instrument is not complete are ignored, and the previous check mark,
            // selection and button state stay as they were. ElementAt walks the collection up to
            // newPosition.
            if (Vm.HearingInstruments.ElementAt(newPosition).IsComplete)
            {
                // Hides the check on the previously chosen row before showing it on the new one,
                // so this handler leaves the mark on one row at a time.
                if (LastCheckedView != null)
                {
                    var viewToCheck = LastCheckedView.FindViewById(Resource.Id.controlcenter_hcp_switchcontrol) as ImageView;
                    viewToCheck.Visibility = ViewStates.Invisible;
                }

                var imageCheck = newView.FindViewById(Resource.Id.controlcenter_hcp_switchcontrol) as ImageView;
                imageCheck.Visibility = ViewStates.Visible;

                // Stores the chosen instrument on the view model before the continue button is
                // enabled and restyled.
                Vm.selectedAiringsAid = Vm.HearingInstruments.ElementAt(newPosition);


                ContinueButton.Enabled = true;
                LastCheckedView = newView;
                ContinueButton.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.border_rounded_yellow_bg));
                ContinueButton.SetTextColor(Activity.Resources.GetColor(Resource.Color.white));
            }

        }
        /// <summary>
        /// Listener callback with no action.
        /// </summary>
        public void AnimationStopped()
        {

        }
    }
}
