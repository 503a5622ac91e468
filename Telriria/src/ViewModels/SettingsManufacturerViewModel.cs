/*
 * Supplies the manufacturer and regulatory screen with display text and visibility flags. Each
 * text property calls LabelProvider every time it is read instead of caching the result. The
 * version properties add App.AppVersion to the label text. The visibility flags come straight from
 * ConditionalLogicProvider.Logics. Construction only needs to set Title, so there is no required
 * call order.
 */
using GalaSoft.MvvmLight.Command;
using Telriria.NavigationModel;
using Xamarin.Essentials;
using Telriria.Models;

namespace Telriria.ViewModels
{
    /// <summary>
    /// View model for the manufacturer and regulatory texts screen; all text comes from
    /// LabelProvider.
    /// </summary>
    public class SettingsManufacturerViewModel : MyBaseViewModel
    {
        public SettingsManufacturerViewModel()
        {
            // Title is the one value fixed at construction; every other property looks its text up
            // again on each read.
            Title = LabelProvider.Get("SET_04");
        }
        public string SectionTitle { get => LabelProvider.Get("SET_19"); }
        public string VersionText { get => LabelProvider.Get("SET_78"); }
        public string VersionNumber { get => App.AppVersion; }
        /// <summary>
        /// Gives the same text as VersionText and VersionNumber joined by one space. For example, a
        /// label of Version and an AppVersion of 2.1 give "Version 2.1".
        /// </summary>
        public string VersionComplete { get => LabelProvider.Get("SET_78") + " " + App.AppVersion; }
        public string ManufacturerDate { get => LabelProvider.Get("SET_79"); }
        public string InfoText { get => LabelProvider.Get("SET_80"); }
        public string PhoneNumber { get => LabelProvider.Get("SET_81"); }
        public string DescriptionText { get => LabelProvider.Get("SET_26"); }
        public string LinkTitle { get => LabelProvider.Get("SET_82"); }
        public string LinkText { get => LabelProvider.Get("SET_84"); }
        public string BottomText { get => LabelProvider.Get("SET_83"); }
        public string InstructionDesc { get => LabelProvider.Get("SET_85"); }

        public string ManufacturerSectionTitle { get => LabelProvider.Get("SET_99"); }

        public string SponsorDistributorTitle { get => LabelProvider.Get("SET_100"); }

        public string SponsorDistributorDescription { get => LabelProvider.Get("SET_101"); }

        /// <summary>
        /// These flags come from ConditionalLogicProvider, letting the view show or hide each
        /// regulatory block independently.
        /// </summary>
        public bool HasSponsorDistributor { get => Telriria.Providers.ConditionalLogicProvider.Logics.HasSponsorDistributor; }

        /// <summary>
        /// Like the flag above, each of these getters reads ConditionalLogicProvider.Logics on
        /// every access and stores nothing in this view model.
        /// </summary>
        public bool HasManufacturerLabel { get => Telriria.Providers.ConditionalLogicProvider.Logics.HasManufacturer; }

        public bool HasCEMark { get => Telriria.Providers.ConditionalLogicProvider.Logics.HasManufacturerCEMark; }

        public bool HasManufacturerREF { get => Telriria.Providers.ConditionalLogicProvider.Logics.HasManufacturerREF; }

        public bool HasManufacturerGTIN { get => Telriria.Providers.ConditionalLogicProvider.Logics.HasManufacturerGTIN; }

        public bool HasManufacturerWarningIcon { get => Telriria.Providers.ConditionalLogicProvider.Logics.HasManufacturerWarningIcon; }

        /// <summary>
        /// Only the caption; GTINCode below supplies the code itself under a key that depends on
        /// the platform.
        /// </summary>
        public string GTIN { get => LabelProvider.Get("SET_102"); }

        public string GTINCode
        {
            // Android and every other platform read different label keys for the GTIN code.
            get => DeviceInfo.Platform == DevicePlatform.Android ? LabelProvider.Get("SET_103") : LabelProvider.Get("SET_104");
        }
    }
}
