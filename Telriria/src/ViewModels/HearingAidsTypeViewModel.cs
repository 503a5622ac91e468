/*
 * Drives the hearing-aid type screens reached from Settings or Services. Init sets the page kind
 * and the origin, which choose the subtitle and the title. The list of form factors and the
 * current selection live in HearingAidTypeProvider, so a selection made here shows wherever that
 * provider is read. Navigation and analytics choose their target from the Destination of the page
 * on top of the navigation stack.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Telriria.AdobeAnalytics;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.NavigationModel;
using Telriria.Providers;
using Adobe_Action = Telriria.AdobeAnalytics.Action;

namespace Telriria.ViewModels
{
    public class HearingAidsTypeViewModel : MyBaseViewModel
    {

        public HearingAidsTypeViewModel()
        {
        }

        private PageIdentifier _PageType;

        private ComingPage _ComingPage;

        public string PageTitle => LabelProvider.Get("SET_02");

        /// <summary>
        /// Single and Multiple each have their own label; any other page kind gives null.
        /// </summary>
        public string Subtitle
        {
            get
            {
                switch (PageType)
                {
                    case PageIdentifier.Single:
                        return LabelProvider.Get("SET_08");
                    case PageIdentifier.Multiple:
                        return LabelProvider.Get("SET_10");
                    default:
                        return null;
                }
            }
        }

        public string ChangeAidButtonTitle => LabelProvider.Get("SET_09");

        public void Init(PageIdentifier identifier, ComingPage comingFragment)
        {
            PageType = identifier;
            ComPage = comingFragment;
            // Origins other than Settings and Services leave Title as it was.
            switch (ComPage)
            {
                case ComingPage.Settings:
                    Title = LabelProvider.Get("TB_02");
                    break;
                case ComingPage.Services:
                    Title = LabelProvider.Get("TB_01");
                    break;
            }
        }

        public PageIdentifier PageType
        {
            get => _PageType;
            set => _PageType = value;
        }

        public ComingPage ComPage
        {
            get => _ComingPage;
            set => _ComingPage = value;
        }

        public ObservableCollection<HAFormFactorDescriptor> DeviceList => HearingAidTypeProvider.DeviceList;

        public HAFormFactorDescriptor SeletctedHearingAidType
        {
            get => HearingAidTypeProvider.SelectedHearingAidType;
            private set => HearingAidTypeProvider.SelectedHearingAidType = value;
        }

        /// <summary>
        /// The index must lie within DeviceList; otherwise the collection's indexer throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void SelectHearingAidTypeByIndex(int index)
        {
            SeletctedHearingAidType = HearingAidTypeProvider.DeviceList[index];
        }

        public void TrackChangeHATypeAction()
        {
            // Tracks only when the top page is the services change-type list; any other page
            // records nothing.
            if (NavigationViewModel.NavigationStack.LastOrDefault().Destination == "services_for_your_ha_change_ha")
                Adobe_Action.ForYouHAChangeHAType.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
        }
        
        
        public void GoToChangeHATypeList()
        {
            // From the services type page the list opens within the services flow; from any other
            // page it opens in settings.
            if(NavigationViewModel.NavigationStack.LastOrDefault().Destination == "services_ha_type")
                GoTo("services_for_your_ha_change_ha");
            else
                GoTo("settings_ha_type_select");
        }

        public void GoToChangeHAType()
        {
            // The services list page is either the change-type list or "services_ha_type" itself,
            // which shows the list while no type is selected.
            var destination = NavigationViewModel.NavigationStack.LastOrDefault().Destination;
            // Any other top page, including the settings list, leads back to the settings type
            // page.
            if(destination == "services_ha_type" || destination == "services_for_your_ha_change_ha")
                GoTo("services_ha_type");
            else
                GoTo("settings_ha_type");
        }
       
            
    }
}
