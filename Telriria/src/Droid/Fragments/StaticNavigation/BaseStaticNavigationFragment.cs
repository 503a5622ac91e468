/*
 * Base class for static navigation menu fragments. It maps string keys from menu items to drawable
 * resource ids, binds each menu row's icon and title, and forwards a selected index to
 * StaticNavigationViewModel. OnCreate casts Vm to that view model, and ResultClick uses the
 * result, so selection handling depends on OnCreate having run. Choosing the app_version item
 * while PreferencesProdOK is false also shows an alert with a close button.
 */
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using Telriria.ViewModels;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Telriria.Models;
using Android.App;
using Android.Content;

namespace Telriria.Droid.Fragments.StaticNavigation
{
    public abstract class BaseStaticNavigationFragment<T> : BaseFragment<T>
        where T : MyBaseViewModel, new()
    {
        /// <summary>
        /// Vm cast once in OnCreate; with "as", it is null when Vm is not a
        /// StaticNavigationViewModel.
        /// </summary>
        private StaticNavigationViewModel ViewModel;
        
        /// <summary>
        /// Most recently shown dialog, kept so the button handler can dismiss it.
        /// </summary>
        AlertDialog alert;

        /// <summary>
        /// Returns 0 for any key not listed, e.g. "chat" gives 0 here because it is an icon key,
        /// not a background key.
        /// </summary>
        public int SelectorBackgroundImage(string type)
        {
            switch (type)
            {
                case "services_background": return Resource.Drawable.services_background;
                case "man": return Resource.Drawable.man;
                case "couple": return Resource.Drawable.couple;
                case "woman": return Resource.Drawable.woman;
                default: return 0;
            }
        }
        /// <summary>
        /// Maps an item's Icon key to a drawable; any unlisted key gives 0.
        /// </summary>
        public int SelectorIconImage(string type)
        {
            switch (type)
            {
                case "chat": return Resource.Drawable.ic_chat;
                case "knowledge_centre": return Resource.Drawable.ic_knowledge_center;
                // Both hearing aid keys share one icon.
                case "hearing_aid":
                case "hearing_aid_type": return Resource.Drawable.hearing_aid_option_icon;
                case "my_appointments": return Resource.Drawable.services_appointment;
                case "book_appointment_icon": return Resource.Drawable.book_appointment_icon;
                case "app_tour": return Resource.Drawable.app_introduction;
                case "my_statistics_icon": return Resource.Drawable.ic_stats;
                case "contact_us": return Resource.Drawable.ic_contact;
                case "store_locator": return Resource.Drawable.ic_store;
                case "info": return Resource.Drawable.ha_information;
                case "guidance": return Resource.Drawable.ic_gide;
                case "find_hearing_aid" : return Resource.Drawable.find_it;
				case "articles": return Resource.Drawable.librarianIcon;
				case "connect_hearing_aid": return Resource.Drawable.connect_ha;
                case "usage_history": return Resource.Drawable.usage_history;
                case "companion": return Resource.Drawable.companionIcon;
                case "hearing_health": return Resource.Drawable.hearing_health;
                case "personal_information": return Resource.Drawable.personal_information;
                case "connect_hearing_aid_icon": return Resource.Drawable.connect_hearing_aid_icon;
                case "imprint_icon": return Resource.Drawable.imprint_icon;
                case "privacy_policy_icon": return Resource.Drawable.privacy_policy_icon;
                case "icon_firmware_update": return Resource.Drawable.icon_firmware_update;
                case "multi_country_icon_settings": return Resource.Drawable.multi_country_icon_settings;
                case "manufacturer": return Resource.Drawable.manufacturer_icon;
                case "about_telriria_icon": return Resource.Drawable.about_telriria_icon;
                case "app_version": return Resource.Drawable.icon_about_telriria;
                case "change_hearing_aid_type": return Resource.Drawable.change_hearing_aid_type;
                case "connect_ha_icon_settings": return Resource.Drawable.connect_ha_settings;
                default:  return 0;
            }
        }

        public virtual void BindViewHolderItem(CachingViewHolder holder, MenuItem item, int position)
        {
            var imageIcon = holder.FindCachedViewById<ImageView>(Resource.Id.image);
            var description = holder.FindCachedViewById<TextView>(Resource.Id.item_description);

            // Only the contact-us row gets 10 px of top padding on its description.
            if (item.TypeId == "services_contact_us")
            {
                description.SetPadding(0, 10, 0, 0);
            }

            // The title binding is registered on the cached holder, so it belongs to the row that
            // holder is drawing.
            holder.AddBinding(item, () => item.Title, description, () => description.Text);
            // SetImageResource is called only when Icon is set; otherwise the image view is left
            // as it is.
            if (item.Icon != null)
                imageIcon.SetImageResource(SelectorIconImage(item.Icon));
        }

        public virtual void ResultClick(int oldIndex, View oldView, int newIndex, View newView)
        {
            // The navigation command runs first, whatever the item; the alert check comes
            // afterwards.
            ViewModel.StaticNavigationCommand(newIndex);

            // The item is looked up by the new index in the same list the command received.
            var menuItem = (Vm as StaticNavigationViewModel)?.MenuItemList[newIndex];

            // Only the app_version item with PreferencesProdOK false shows the alert, using
            // PreferencesAlertTextProd as its message.
            if (menuItem.TypeId == "app_version" &&  !ViewModel.PreferencesProdOK)
            {
                PresentAlert(ViewModel.PreferencesAlertTextProd, "close");
            }
        }

        /// <summary>
        /// Builds a dialog with an empty title and a single negative button labelled buttonText;
        /// Show returns the dialog, which is kept so the button can close it.
        /// </summary>
        public void PresentAlert(string message, string buttonText)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(Context);
            builder.SetTitle("");
            builder.SetMessage(message);

            builder.SetNegativeButton(buttonText, (sender, e) =>
            {
                dismissAlert();
            });
            alert = builder.Show();
        }

        /// <summary>
        /// Closes whichever dialog PresentAlert stored last.
        /// </summary>
        private void dismissAlert()
        {
            alert.Dismiss();
        }

        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Cast after base.OnCreate so Vm is available; ResultClick uses this field.
            ViewModel = Vm as StaticNavigationViewModel;
        }
    }

}
