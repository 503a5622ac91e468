/*
 * Backs the modal dialog that HomePageRfuFailedViewModel opens; its descriptor names the same
 * remote_firmware_dialog_reset destination. It supplies an error image name, four labels, and one
 * tracking method for each choice: reset, leaving the page and booking an appointment. It also has
 * a view-state track. None of these methods navigate.
 */
using System;
using Telriria.NavigationModel;

namespace Telriria.ViewModels.HomePage.HomePageWidget
{
    public class RfuDialogResetViewModel : MyBaseViewModel
    {
        /// <summary>
        /// Resource name handed to the view for the dialog's image.
        /// </summary>
        public string ImageResource = "image_error";
        NavigationDescriptor NavigationDescriptor = NavigationDescriptionBuilder.NavigationDescriptorBy("remote_firmware_dialog_reset");
        
        #region Localizations
        public string TitleText
        {
            get
            {
                return LabelProvider.Get("RFU_51");
            }
        }

        public string BodyText
        {
            get
            {
                return LabelProvider.Get("RFU_52");
            }
        }

        public string ButtonResetText
        {
            get
            {
                return LabelProvider.Get("RFU_53");
            }
        }

        public string ButtonBookText
        {
            get
            {
                return LabelProvider.Get("RFU_47");
            }
        }
        #endregion

        #region Track Adobe
        public void TrackReset()
        {
            // Each action-tracking call passes the same descriptor, both as the page and as the
            // source of the state action.
            AdobeAnalytics.Action.RemoteFirmwareContinue.Track(NavigationDescriptor, null, GetStateAction(NavigationDescriptor));
        }

        public void TrackActionExitPage()
        {
            AdobeAnalytics.Action.RemoteFirmwareExit.Track(NavigationDescriptor, null, GetStateAction(NavigationDescriptor));
        }

        public void TrackBookAppointment()
        {
            AdobeAnalytics.Action.RemoteFirmwareBookAnAppointment.Track(NavigationDescriptor, null, GetStateAction(NavigationDescriptor));
        }

        public void TrackState()
        {
            ((AdobeAnalytics.IStateTracker)this).SendViewStateTrack(NavigationDescriptor);
        }
        #endregion    
    }
}
