/*
 * Backs the home-page widget for a failed remote firmware update, supplying three labels and a
 * reset button action. The descriptor is built once from the reset home page destination. It is
 * reused for both the button's action tracking and the view-state tracking.
 */
using System;
using Telriria.AdobeAnalytics;
using Telriria.NavigationModel;
using Action = Telriria.AdobeAnalytics.Action;

namespace Telriria.ViewModels.HomePage.HomePageWidget
{
    public class HomePageRfuFailedViewModel : MyBaseViewModel
    {
        NavigationDescriptor descriptor = NavigationDescriptionBuilder.NavigationDescriptorBy("remote_firmware_update_reset_home_page");
        
        public void ButtonAction()
        {
            // Tracks the action before navigating, passing the page state from the same
            // descriptor, and then opens the reset dialog modally.
            Action.RemoteFirmwareReset.Track(descriptor, null, GetStateAction(descriptor));
            GoTo("remote_firmware_dialog_reset", NavigationType.Modal);

        }

        public string RfuFailedTitle
        {
            get
            {
                return LabelProvider.Get("RFU_37");
            }
        }

        public string RfuFailedDescription
        {
            get
            {
                return LabelProvider.Get("RFU_50");
            }
        }

        public string ButtonResetTitle
        {
            get
            {
                return LabelProvider.Get("RFU_39");
            }
        }

        /// <summary>
        /// Reaches SendViewStateTrack through the IStateTracker interface.
        /// </summary>
        public void TrackState()
        {
            ((IStateTracker)this).SendViewStateTrack(descriptor);
        }
    }
}
