/*
 * Shows a settings page with a title, a description and one button, all taken from a MenuItem that
 * travels in the fragment's arguments bundle. NewInstance stores the item, and OnViewCreated reads
 * it back and passes it to the view model's Init. It then binds the three texts one way through
 * the HTML converter. The button sends a push command to the view model. Back presses on two
 * account result pages pop to the settings list instead of using the base behaviour.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Telriria.Droid.Base;
using Telriria.Droid.Fragments.StaticNavigation;
using Telriria.Models;
using Telriria.ViewModels;
using GalaSoft.MvvmLight.Helpers;
using static Telriria.Droid.Helpers.DeserializeExtensions;
using static Telriria.Droid.Helpers.AndroidExtensions;
using Telriria.NavigationModel;

namespace Telriria.Droid.Fragments.SettingsNavigation
{
    public class ButtonTextFragment<T> : BaseStaticNavigationFragment<T> where T : MyBaseViewModel, new()
    {

        /// <summary>
        /// Bundle key used by NewInstance to write the item and by OnViewCreated to read it back,
        /// so both sides must use this same string.
        /// </summary>
        const string Key = "MenuItem";
        TextView Title, Description;
        Button Button;
        MenuItem currentItem;
        StaticNavigationViewModel ViewModel;

        protected override int LayoutResource => Resource.Layout.FragmentButtonText;

        public static ButtonTextFragment<T> NewInstance(MenuItem menuItem)
        {
            ButtonTextFragment<T> fragment = new ButtonTextFragment<T>();
            fragment.Arguments = new Bundle();
            fragment.Arguments.PutObject(ButtonTextFragment<T>.Key, menuItem);
            return fragment;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            currentItem = Arguments.GetObject<MenuItem>(ButtonTextFragment<T>.Key);
            // The as cast leaves ViewModel null when Vm is not a StaticNavigationViewModel, so the
            // Init call below relies on T being that type or deriving from it.
            ViewModel = this.Vm as StaticNavigationViewModel;
            ViewModel.Init(currentItem);

            Title = view.FindViewById<TextView>(Resource.Id.text_header_title);
            Description = view.FindViewById<TextView>(Resource.Id.text_description);
            Button = view.FindViewById<Button>(Resource.Id.button_confirm);

            this.AddBinding(() => this.ViewModel.CurrentMenuItem.Title, () => this.Title.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => this.ViewModel.CurrentMenuItem.BodyUno, () => this.Description.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => this.ViewModel.CurrentMenuItem.ButtonText, () => this.Button.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);

            Button.Click += (sender, e) =>
            {
                ViewModel.StaticNavigationCommand(0, NavigationType.Push);
            };
        }

        public override bool OnBackPressed()
        {
            // Only for these two TypeId values does back pop to the SettingsRecyclerFragment entry
            // and return true, so the base handling is skipped; every other item falls through to
            // the base behaviour.
            if (ViewModel.CurrentMenuItem.TypeId == "personal_information_account_saved" || ViewModel.CurrentMenuItem.TypeId == "personal_information_account_notsaved")
            {
                Pop(typeof(SettingsRecyclerFragment).Name);
                return true;
            }
            return base.OnBackPressed();
        }
    }
}
