/*
 * Holds the cloud steps of an update that are queued for retry, and a list of device data models
 * kept alongside them.
 */
using WelriLin.Model;
using System.Collections.Generic;

namespace WelriLin
{
    public enum UpdateStatus
    {
        /// <summary>
        /// No step takes 1, so the steps run 2 to 5.
        /// </summary>
        Idle = 0,
        UpdateRFUHIStatusDownloadingGN = 2,
        UpdateRFUHIStatusCompleteGN = 3,
        LogUpdateTelririaCloud = 4,
        SubmitDhrData = 5,
        // The names the app's retry list uses for the same steps.
        UpdateRFUHIStatusDownloadingGNCloud = UpdateRFUHIStatusDownloadingGN,
        UpdateRFUHIStatusCompleteGNCloud = UpdateRFUHIStatusCompleteGN,
        DHR = SubmitDhrData
    }

    public class RFUStatusRetry
    {
        public List<UpdateStatus> retryList = new List<UpdateStatus>();
        /// <summary>
        /// Unlike retryList, this starts null and must be assigned before use.
        /// </summary>
        public List<CloudHelperHIDataModel> OldDeviceCached;
    }
}
