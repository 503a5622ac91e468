/*
 * Supplies the title, description, button texts, visibility flags and link for a warning page
 * whose variant is a TypeWarning chosen in Init. Init has to run before the view reads anything,
 * since every property switches on _PageType, which otherwise keeps the enum's default value.
 * Titles and descriptions come from the label provider by key, and the link comes from app
 * configuration. Types not handled by a switch get empty strings and hidden buttons.
 */
using System;
using System.Linq;
using Telriria.NavigationModel;
using Telriria.Providers;
using Telriria.AdobeAnalytics;

namespace Telriria.ViewModels
{
    [Serializable]
    public class WarningViewModel : MyBaseViewModel
    {
        public WarningViewModel()
        {
        }

        /// <summary>
        /// Written only by Init; PageType exposes it read-only, so the variant cannot change
        /// without another Init call.
        /// </summary>
        private TypeWarning _PageType;
        public TypeWarning PageType
        {
            get
            {
                return _PageType;
            }
        }

        /// <summary>
        /// Example: ForceUpdate gives the label for "FU_03"; NoWarning or any unlisted type falls
        /// to the default and gives an empty title.
        /// </summary>
        public string PageTitle
        {
            get
            {
                // Disabled and control-center-forbidden pages share the same title and description
                // labels.
                switch (_PageType)
                {
                    case TypeWarning.Disabled:
                    case TypeWarning.ControlCenterForbidden:
                        return App.LabelProvider.Get("CP_03");
                    case TypeWarning.CourtesyPage:
                        return App.LabelProvider.Get("CP_01");
                    case TypeWarning.ForceUpdate:
                        return App.LabelProvider.Get("FU_03");
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Pairs with PageTitle case by case but uses different keys, e.g. CourtesyPage gives
        /// "CP_00" while its title uses "CP_01".
        /// </summary>
        public string Description
        {
            get
            {
                switch (_PageType)
                {
                    case TypeWarning.Disabled:
                    case TypeWarning.ControlCenterForbidden:
                        return App.LabelProvider.Get("CP_02");
                    case TypeWarning.CourtesyPage:
                        return App.LabelProvider.Get("CP_00");
                    case TypeWarning.ForceUpdate:
                        return App.LabelProvider.Get("FU_00");
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Only the forced-update page shows the main button, which opens ButtonLink.
        /// </summary>
        public bool ButtonVisibility
        {
            get
            {
                switch (_PageType)
                {
                    case TypeWarning.Disabled:
                    case TypeWarning.ControlCenterForbidden:
                        return false;
                    case TypeWarning.CourtesyPage:
                        return false;
                    case TypeWarning.ForceUpdate:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Only the control-center-forbidden page can be dismissed.
        /// </summary>
        public bool DismissButtonVisibility
        {
            get
            {
                switch (_PageType)
                {
                    case TypeWarning.Disabled:
                        return false;
                    case TypeWarning.ControlCenterForbidden:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// NoWarning means "take the type from the navigation parameters": the first parameter of the
        /// top stack entry is cast to TypeWarning.
        /// </summary>
        public void Init(TypeWarning identifier)
        {
            // Any identifier other than NoWarning is taken as given, with no check against the
            // navigation parameters.
            if (identifier == TypeWarning.NoWarning)
            {
                // The cast needs a non-null value; an empty stack or missing parameter makes it
                // throw instead of keeping NoWarning.
                identifier = (TypeWarning)NavigationViewModel?.NavigationStack?.LastOrDefault()?.Parameters.FirstOrDefault();
            }

            // Setting the field does not raise change notification, so values already bound are
            // not refreshed by a later Init.
            _PageType = identifier;
        }

        /// <summary>
        /// Reads through LabelProvider, while the title and description use App.LabelProvider.
        /// </summary>
        public string ButtonText
        {
            get
            {
                switch (_PageType)
                {
                    case TypeWarning.Disabled:
                    case TypeWarning.ControlCenterForbidden:
                        {
                            // Disabled and ControlCenterForbidden get this text even though
                            // ButtonVisibility is false for both.
                            return LabelProvider.Get("FU_04");
                        }
                    case TypeWarning.CourtesyPage:
                        {
                            return "";
                        }
                    case TypeWarning.ForceUpdate:
                        {
                            return LabelProvider.Get("FU_02");
                        }
                }

                // Types with no case here fall out of the switch to an empty string.
                return "";
            }
        }

        /// <summary>
        /// Returns the same configured store URL whatever the page type.
        /// </summary>
        public string ButtonLink
        {
            get
            {
                return AppConfigurationProvider.Instance.Get(AppConfigurationItemKey.UrlAppStoreAndroid);
            }
        }
    }
}
