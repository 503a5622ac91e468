/*
 * Runs the screen where the user picks a country and a language, then continues. On the first view
 * creation a full-screen loader is shown and GetCountriesAsync starts; the view model's HideLoader
 * callback then re-runs Init and hides the loader, while later view creations hide it at once.
 * isFirstLaunch is the state shared by OnCreateView and OnViewCreated, so OnCreateView must read
 * it before OnViewCreated clears it. On resume the navigation stack is cut back to this screen,
 * and on detach the view model's temporary languages are cleaned. A nested dialog fragment shows
 * the view model's confirmation alert.
 */
using System;
using System.Collections.Generic;
using Telriria.AdobeAnalytics;
using Telriria.Models;
using Telriria.NavigationModel;
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using Telriria.Droid.Views;
using Android.App;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;

namespace Telriria.Droid.Fragments.MultiCountry
{
    public class MultiCountryHomeFragment : BaseFragment<MultiCountryViewModel>
    {
        private FrameLayout progressFullScreen;

        private ImageView TopImageView;
        private TextView TitleTextView;
        private Android.Widget.Space SpaceToolbar;
        private MultiCountrySelectView ButtonCountry;
        private MultiCountrySelectView ButtonLanguage;
        private Button ButtonContinue;

        protected override int LayoutResource => Resource.Layout.fragment_multicountry_home;

        public static MultiCountryHomeFragment NewInstance()
        {
            return new MultiCountryHomeFragment { Arguments = new Bundle() };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            progressFullScreen = view.FindViewById<FrameLayout>(Resource.Id.progress_full_screen);

            // The fragment instance outlives its view, so a view rebuilt later, for example on
            // return from the list screen, finds the flag already false and shows no loader.
            if (isFirstLaunch)
            {
                progressFullScreen.Visibility = ViewStates.Visible;
            }

            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Init runs before any view-model string below is read, so the texts reflect the
            // initialised state.
            Vm.Init();

            TopImageView = view.FindViewById<ImageView>(Resource.Id.TopImage);
            TitleTextView = view.FindViewById<TextView>(Resource.Id.TitleTextView);
            ButtonCountry = view.FindViewById<MultiCountrySelectView>(Resource.Id.FirstButton);
            ButtonLanguage = view.FindViewById<MultiCountrySelectView>(Resource.Id.SecondButton);
            ButtonContinue = view.FindViewById<Button>(Resource.Id.ContinueButton);

            TopImageView.SetImageResource(Vm.ImageResource.GetDrawableResourceId());
            // Only the title follows later changes through a binding; the select-view texts below
            // are copied once, and HtmlToTextConverter turns their HTML markup into formatted
            // text.
            this.AddBinding(() => Vm.TitleTextString, () => TitleTextView.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            ButtonCountry.TitleTextFormat = HtmlToTextConverter(Vm.CountryFirstString);
            ButtonCountry.DescrTextFormat = HtmlToTextConverter(Vm.CountrySecondString);
            ButtonLanguage.TitleTextFormat = HtmlToTextConverter(Vm.LanguageFirstString);
            ButtonLanguage.DescrTextFormat = HtmlToTextConverter(Vm.LanguageSecondString);
            ButtonCountry.StringArrowImageView = ButtonLanguage.StringArrowImageView = Vm.ArrowImageName;
            // Only the country button shows a flag, set by SetIconCountryFlag; the language button
            // hides its icon.
            ButtonLanguage.HideAlwaysIconFlag();
            ButtonCountry.ClickAction = Vm.GoToCountryList;
            ButtonLanguage.ClickAction = Vm.GoToLanguageList;
            SetIconCountryFlag();
            // The button states are read once here; nothing in this fragment applies them again
            // when the view model changes.
            stateCountryChanged();
            stateLanguageChanged();

            ButtonContinue.Text = Vm.ButtonTextString;
            // The continue button stays disabled until IsContinueButtonEnabled turns true in the
            // view model.
            this.AddBinding(() => Vm.IsContinueButtonEnabled, () => ButtonContinue.Enabled, BindingMode.OneWay);
            ButtonContinue.Click += (sender, e) => Vm.Continue_Button_tapped();

            // The choice is offered from the countries just fetched.
            Vm.HideLoader = () =>
            {
                Vm.Init();
                progressFullScreen.Visibility = ViewStates.Gone;
            };
            // The null-conditional call does nothing if the fragment is no longer attached to an
            // activity when the view model calls this.
            Vm.DismissAction = () => Activity?.Finish();

            // The countries are fetched once; a single country with a single language is then
            // confirmed at once, otherwise the loader goes and the choice is shown.
            if (isFirstLaunch)
            {
                isFirstLaunch = false;
                // The task is discarded, so OnViewCreated returns without waiting for it, and any
                // exception the task ends with is not observed here.
                _ = Vm.GetCountriesAsync();
            }
            else
                progressFullScreen.Visibility = ViewStates.Gone;
        }
        private void SetIconCountryFlag()
        {
            // The pattern matches only when the lowercased flag name yields a resource id; a null
            // flag leaves the icon unchanged, and so does a null Icon.
            if ((Vm.CurrentCountryFlag?.ToLower()?.GetDrawableResourceId()) is int resource)
            {
                ButtonCountry.Icon?.SetImageResource(resource);
            }
        }

        /// <summary>
        /// Set to false by the first OnViewCreated and never set back, so the countries are fetched
        /// once per fragment instance.
        /// </summary>
        bool isFirstLaunch = true;

        public override void OnResume()
        {
            base.OnResume();

            // A null stack gives -1 through the ?? fallback, and so does a descriptor that is not
            // in the stack; both leave the stack as it is.
            var navigationDescriptorIndex = Vm.NavigationViewModel.NavigationStack?.IndexOf(NavigationDescriptor) ?? -1;

            // With a stack of 5 entries and this screen at index 2, 2 < 4 holds, so GetRange(0, 3)
            // keeps entries 0 to 2 and drops the two screens above; if this screen is last (index
            // 4), nothing changes.
            if (navigationDescriptorIndex >= 0 && navigationDescriptorIndex < Vm.NavigationViewModel.NavigationStack.Count - 1)
                Vm.NavigationViewModel.NavigationStack = Vm.NavigationViewModel.NavigationStack
                    .GetRange(0, navigationDescriptorIndex + 1);
        }

        public override void OnDetach()
        {
            // Cleanup runs before base.OnDetach, and the null check covers a view model that was
            // never created.
            Vm?.CleanTMPLanguages();

            base.OnDetach();
        }

        private void stateCountryChanged()
        {
            // Any state other than these three cases leaves the button as it is.
            switch (Vm.StateButtonCountry)
            {
                case StateButton.Disabled:
                    ButtonCountry.disableView();
                    break;
                case StateButton.Enabled:
                    ButtonCountry.enableView();
                    break;
                case StateButton.Selected:
                    ButtonCountry.setSelectedView();
                    break;
            }
        }

        private void stateLanguageChanged()
        {
            switch (Vm.StateButtonLanguage)
            {
                case StateButton.Disabled:
                    ButtonLanguage.disableView();
                    break;
                case StateButton.Enabled:
                    ButtonLanguage.enableView();
                    break;
                case StateButton.Selected:
                    ButtonLanguage.setSelectedView();
                    break;
            }
        }

        #region Dialog

        /// <summary>
        /// Shows the view model's alert in the shared cast_info_layout; the buttons call the view
        /// model, and the view model closes the dialog by raising DismissAlert.
        /// </summary>
        public class MultiCountryDialogFragment : DialogFragment, INativeStackElement
        {
            private MultiCountryViewModel vm;
            private BaseMainFragment parentMainFragment;

            public NavigationDescriptor NavigationDescriptor { get; set; }

            public MultiCountryDialogFragment(BaseMainFragment parentMainFragment)
            {
                vm = ViewModelFactory.GetViewModel<MultiCountryViewModel>(parentMainFragment.NavigationViewModel);
                this.parentMainFragment = parentMainFragment;
            }


            /// <summary>
            /// Uses the same dimming as the generic dialog.
            /// </summary>
            public override void OnStart()
            {
                base.OnStart();
                var window = Dialog.Window;
                var attributes = window.Attributes;
                attributes.DimAmount = 0.25f;
                attributes.Flags |= Android.Views.WindowManagerFlags.DimBehind;
                window.Attributes = attributes;
            }

            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                var view = inflater.Inflate(Resource.Layout.cast_info_layout, container);
                Dialog.Window.RequestFeature(WindowFeatures.NoTitle);

                // When Cancelable is false, back presses and outside taps do not close the dialog,
                // so only the view model's DismissAlert or the base Dismiss can close it.
                Cancelable = false;

                var TitleTextView = view.FindViewById<TextView>(Resource.Id.TitleCollect);
                var DescriptionTextView = view.FindViewById<TextView>(Resource.Id.TextCollect);
                var CloseButton = view.FindViewById<ImageButton>(Resource.Id.CloseCollect);
                var ConfirmButton = view.FindViewById<Button>(Resource.Id.UpdateMyDataButton);
                var CancelButton = view.FindViewById<Button>(Resource.Id.ButtonSkipOrCancel);

                // Removing the handler before adding it keeps this instance subscribed only once
                // if OnCreateView runs again, so each event calls DismissPage once.
                vm.DismissAlert -= DismissPage;
                vm.DismissAlert += DismissPage;

                TitleTextView.Text = vm.TitleTextAlert;
                // The body is HTML, so it is converted to formatted text, while the title and
                // button captions are set as plain strings.
                DescriptionTextView.TextFormatted = Html.FromHtml(vm.BodyTextAlert);
                ConfirmButton.Text = vm.ButtonTextConfirmAlert;
                CancelButton.Text = vm.ButtonTextCancelAlert;
                CloseButton.Visibility = ViewStates.Visible;

                CloseButton.Click += (sender, e) =>
                {
                    vm.AlertCloseTapped();
                };

                ConfirmButton.Click += (sender, e) =>
                {
                    vm.ConfirmAndSet();
                };

                CancelButton.Click += (sender, e) =>
                {
                    vm.AlertCancelTapped();
                };

                return view;
            }

            private void DismissPage()
            {
                Dismiss();
            }

            public override void OnResume()
            {
                base.OnResume();

                TrackState();
            }

            public void TrackState()
            {
                IStateTracker stateTracker = vm;
                NavigationDescriptor navigationDescriptor = this.CurrentNavigationState();

                stateTracker.SendViewStateTrack(navigationDescriptor);
            }

            /// <summary>
            /// Besides closing the dialog, this removes its descriptor from the navigation stack;
            /// List.Remove leaves the stack unchanged if the descriptor is absent.
            /// </summary>
            public override void Dismiss()
            {
                base.Dismiss();
                vm.NavigationViewModel.NavigationStack.Remove(this.CurrentNavigationState());
            }

            public virtual NavigationDescriptor CurrentNavigationState()
            {
                return this.NavigationDescriptor;
            }
        }
        #endregion
    }
}
