/*
 * Runs every page of the remote firmware update flow, one page at a time, reading the current page
 * from the top navigation entry. Init, called after that page is pushed, subscribes to the cloud,
 * update and recovery helpers and starts the page's own work: cloud setup, install, rollback,
 * status check or the reboot wait. Helper state changes come back through the PropertyChanged
 * handlers, which map each state to a next page and call GoTo. GoTo detaches every handler, so
 * each new page needs Init again. Texts, images, animation and visibility are recomputed from the
 * page string. ButtonAction and SkipAction record usage first, then navigate, call the cloud
 * helper or invoke the close callbacks.
 */
using System;
using System.Linq;
using System.Timers;
using static Telriria.AdobeAnalytics.Action;
using Telriria.Helpers;
using Telriria.LogTracker.Entities.Cloud;
using Telriria.Models;
using Telriria.NavigationModel;
using Telriria.Providers;
using WelriLin;
using GalaSoft.MvvmLight.Helpers;
using SdkManager;
using SdkManager.FirmwareUpdate;
using SdkManager.Mvvm;
using Action = System.Action;

namespace Telriria.ViewModels
{
    /// <summary>
    /// Drives every page of the remote firmware update flow from one class; each page is identified
    /// by the Destination of the top navigation entry (PageType), so every text, image and handler
    /// branches on that string.
    /// </summary>
    public class RemoteFirmwareUpdateViewModel : MyBaseViewModel
    {
        /// <summary>
        /// Invoked through a null-conditional call by ButtonAction on the finishing pages and by
        /// SkipAction on the skippable error pages. If nothing has assigned it, those buttons do
        /// nothing.
        /// </summary>
        public Action closePage;
        /// <summary>
        /// Invoked from two places: the main button on the reset-failed page and the skip button on
        /// the status-check-failed page. Like closePage, it is a no-op when unassigned.
        /// </summary>
        public Action CloseAndPushBookAnAppointment;

        /// <summary>
        /// Written only by getParametersOfPreviusNavigation, and only when the stack holds at least
        /// two entries. On the install page it picks the StartFirmwareUpdateFlow call that passes
        /// the extra argument 3.
        /// </summary>
        private bool HasPendingFirmwareUpdate;

        /// <summary>
        /// The four version fields are filled when the detailed state reaches ApplyingFirmwareLeft
        /// or ApplyingFirmwareRight. They are read back when the matching Updated state arrives.
        /// They belong to this instance, so a new instance starts with all four null.
        /// </summary>
        private string LeftNewFirmware;
        private string LeftOldFirmware;
        private string RightNewFirmware;
        private string RightOldFirmware;
        /// <summary>
        /// Looked up through the SDKManager singleton on every access rather than cached. Each
        /// subscribe and unsubscribe therefore targets whatever manager the paired manufacturer
        /// exposes at that moment.
        /// </summary>
        private FirmwareUpdateManager FirmwareUpdateManager => SDKManager.Instance.Manufacturer.FirmwareUpdateManager;
        /// <summary>
        /// Returns the shared singleton, so CloudHelper and CloudHelper.Instance used elsewhere in
        /// this class are the same object.
        /// </summary>
        private CloudHelper CloudHelper => CloudHelper.Instance;

        /// <summary>
        /// The interval is 30 * 1000 milliseconds, which is 30 seconds. It is started only on the
        /// reboot page, and its handler stops and disposes it at the first tick.
        /// </summary>
        private readonly Timer RebootTimer = new Timer(30 * 1000);
        /// <summary>
        /// Backing store for InstallationPercentage. It holds the fraction read from the manager's
        /// progress.
        /// </summary>
        private float _InstallationPercentage;
        /// <summary>
        /// Backing field for SubtitleText. Assigning this field directly skips the Set call, and
        /// with it the change notification the property setter sends.
        /// </summary>
        public string _SubtitleText;

        /// <summary>
        /// Does nothing; all wiring depends on the navigation stack, so it happens in Init once the
        /// page is on the stack.
        /// </summary>
        public RemoteFirmwareUpdateViewModel()
        {

        }

        /// <summary>
        /// Must run after the page is pushed: PageType and the pending-update flag both come from
        /// the navigation stack.
        /// </summary>
        public void Init()
        {
            // Must come before the page switch, because the install case reads
            // HasPendingFirmwareUpdate. It also copies the flag onto the current navigation
            // entry's parameters.
            getParametersOfPreviusNavigation();

            // The same title label is used for every page. The per-page heading comes from
            // TitleString instead.
            Title = LabelProvider.Get("RFU_01");

            // Evitiamo ripetuti "binding" di eventi:
            FirmwareUpdateHelper.Instance.PropertyChanged -= FirmwareUpdateHelper_PropertyChanged;
            // Removing a delegate that was never added is a no-op in C#, so the remove-then-add
            // pair leaves exactly one subscription for this instance. Because the handlers are
            // instance methods, it does not remove handlers added by another instance.
            FirmwareUpdateHelper.Instance.PropertyChanged += FirmwareUpdateHelper_PropertyChanged;
            FirmwareUpdateHelper.Instance.DetailedStateTrigger -= FirmwareUpdateHelper_DetailedStateTrigger;
            // The detailed trigger carries a side and an error flag, which
            // FirmwareUpdateHelper_DetailedStateTrigger turns into installation log entries.
            FirmwareUpdateHelper.Instance.DetailedStateTrigger += FirmwareUpdateHelper_DetailedStateTrigger;

            FirmwareRecoveryHelper.Instance.PropertyChanged -= FirmwareRecoveryHelper_PropertyChanged;
            // Recovery state changes reach OnRecoveryStateChanged. Only the checking-status page
            // acts on them.
            FirmwareRecoveryHelper.Instance.PropertyChanged += FirmwareRecoveryHelper_PropertyChanged;

            CloudHelper.RFUStatusDetailedTrigger -= UpdateDBLog;
            // The detailed cloud trigger feeds UpdateDBLog, which logs cloud check and download
            // results per side.
            CloudHelper.RFUStatusDetailedTrigger += UpdateDBLog;

            // This instance is created but not used later in Init.
            var sampleFirmwareProvider = new SampleFirmwareProvider();


            // Manager progress events are wanted only on the install page, so the subscription is
            // removed first and added back only in that case.
            FirmwareUpdateManager.PropertyChanged -= FirmwareUpdateManager_PropertyChanged;

            // A null PageType, from an empty or missing navigation stack, matches no case, so no
            // page-specific work is started.
            switch (PageType)
            {
                case "remote_firmware_update_please_wait":
                    // Sets up the cloud helper with the paired device's data model. The cloud
                    // states that follow are turned into pages by OnUpdateCloudStateChanged.
                    CloudHelper.Init(SDKManager.Instance.PairedDevice.CloudHelperHIDataModel);
                    break;
                case "remote_firmware_install_update":
                    // A flow already started is not started again, so returning to this page
                    // resumes the same flow and only Upgrade is repeated.
                    if (!FirmwareUpdateHelper.Instance.HasStarted)
                        if (HasPendingFirmwareUpdate)
                            FirmwareUpdateHelper.Instance.StartFirmwareUpdateFlow(CloudHelper.Instance.Packages, 3);
                        else
                            FirmwareUpdateHelper.Instance.StartFirmwareUpdateFlow(CloudHelper.Instance.Packages);

                    // Subscribing to manager progress after Upgrade means progress events raised
                    // synchronously by the Upgrade call are not seen here.
                    FirmwareUpdateHelper.Instance.Upgrade();
                    // This handler has no property name filter, so every manager property change
                    // reruns the full OnUpdateStateChanged, including connection and progress
                    // changes. It is removed again at Completed and in DetachEvents.
                    FirmwareUpdateManager.PropertyChanged += FirmwareUpdateManager_PropertyChanged;
                    break;
                // The reset page also creates a flow if none exists, always without the
                // pending-update argument, before asking for a rollback.
                case "remote_firmware_update_resetting_firmware":
                    if (!FirmwareUpdateHelper.Instance.HasStarted)
                        FirmwareUpdateHelper.Instance.StartFirmwareUpdateFlow(CloudHelper.Instance.Packages);


                    // Rollback is requested on every Init of this page, whether or not the flow
                    // had already started. Results arrive as update helper states handled in the
                    // reset branch of OnUpdateStateChanged.
                    FirmwareUpdateHelper.Instance.Rollback();
                    break;
                case "remote_firmware_checking_hearing_aid_status":
                    // Starts the status check. Its outcome arrives as FirmwareRecoveryHelper state
                    // changes, which OnRecoveryStateChanged maps to pages.
                    FirmwareRecoveryHelper.Instance.CheckStatus();
                    break;
                // The reboot page waits for the hearing aids to reconnect, but moves on to the
                // status check after 30 seconds anyway.
                case "remote_firmware_update_reboot_hearing_aids":
                    // The binding calls OnConnectionStateChanged when the manager's
                    // ConnectionState changes, and that handler acts only on Connected.
                    AddBinding(() => FirmwareUpdateManager.ConnectionState).WhenSourceChanges(OnConnectionStateChanged);
                    // The handler removes itself when it fires, so it runs at most once per tick
                    // of this timer.
                    RebootTimer.Elapsed += OnRebootTimerElapsed;
                    // Whichever comes first, a reconnect or the tick, moves to the status check.
                    // The tick handler rechecks PageType, so a tick after a reconnect does not
                    // push the page a second time.
                    RebootTimer.Start();
                    break;
                // On this page a reconnect ends the flow as failed; there is no timer here.
                case "remote_firmware_update_error_install_reboot":
                    // On this page Connected ends the update flow with false and shows the
                    // after-reboot error page.
                    AddBinding(() => FirmwareUpdateManager.ConnectionState).WhenSourceChanges(OnConnectionStateChanged);
                    break;
            }

            // The cloud state subscription is made after the page-specific work, so cloud state
            // changes raised during CloudHelper.Init are not handled by this instance.
            CloudHelper.PropertyChanged -= CloudHelper_PropertyChanged;
            // Same remove-then-add pattern as the other helpers, so repeated Init calls on one
            // instance do not stack up cloud handlers.
            CloudHelper.PropertyChanged += CloudHelper_PropertyChanged;
        }

        /// <summary>
        /// Records usage events for each side; version values are captured while firmware is being
        /// applied so the completion events can report old and new versions.
        /// </summary>
        void FirmwareUpdateHelper_DetailedStateTrigger(FirmwareUpdateHelperState state, FirmwareUpdateHelper.StateDetail detail)
        {
            // The side is converted once, before the error check, because both the failure and
            // completion logs need it.
            var side = ToSideType(detail.Side);

            // Any error detail is logged as an installation failure whatever the state, and then
            // no version capture or completion logging takes place.
            if (detail.IsErrorState)
                RfuLog.LogRfuInstallationFailed(side, detail.Message);
            else
                switch (state)
                {
                    // If the Applying state is raised more than once for a side, each time
                    // overwrites the captured versions with the helper's current values.
                    case FirmwareUpdateHelperState.ApplyingFirmwareLeft:
                        LeftNewFirmware = FirmwareUpdateHelper.Instance.LeftNewFirmwareVersion;
                        LeftOldFirmware = FirmwareUpdateHelper.Instance.LeftOldFirmwareVersion;
                        break;
                    case FirmwareUpdateHelperState.ApplyingFirmwareRight:
                        RightNewFirmware = FirmwareUpdateHelper.Instance.RightNewFirmwareVersion;
                        RightOldFirmware = FirmwareUpdateHelper.Instance.RightOldFirmwareVersion;
                        break;
                    // Completion logs whatever versions were captured during Applying; if that
                    // state was never seen for this side, both values are still null.
                    case FirmwareUpdateHelperState.UpdatedFirmwareLeft:
                        RfuLog.LogRfuInstallationCompleted(side, LeftNewFirmware, LeftOldFirmware);
                        break;
                    case FirmwareUpdateHelperState.UpdatedFirmwareRight:
                        RfuLog.LogRfuInstallationCompleted(side, RightNewFirmware, RightOldFirmware);
                        break;
                }
        }

        /// <summary>
        /// Unknown and any unlisted side value both map to undefined.
        /// </summary>
        static SideType ToSideType(SdkManager.FirmwareUpdate.HearingAidSide side)
        {
            // Maps the SDK side enum onto the logging enum used by RfuLog.
            switch (side)
            {
                case SdkManager.FirmwareUpdate.HearingAidSide.Left:
                    return SideType.left;
                case SdkManager.FirmwareUpdate.HearingAidSide.Right:
                    return SideType.right;
                case SdkManager.FirmwareUpdate.HearingAidSide.Unknown:
                default:
                    return SideType.undefined;
            }
        }

        /// <summary>
        /// Filters on the property name, so changes to other recovery helper properties do not
        /// rerun the state handler.
        /// </summary>
        private void FirmwareRecoveryHelper_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "State")
                OnRecoveryStateChanged();
        }

        private void FirmwareUpdateHelper_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Progress does not come through this handler; it comes through the manager's
            // PropertyChanged, which calls the same OnUpdateStateChanged.
            if (e.PropertyName == "State")
                OnUpdateStateChanged();
        }

        private void CloudHelper_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the State property drives cloud navigation; other cloud helper property changes
            // are ignored.
            if (e.PropertyName == "State")
                OnUpdateCloudStateChanged();
        }

        /// <summary>
        /// A side other than Left is logged as right, and any availability other than Available is
        /// logged as disabled.
        /// </summary>
        private void UpdateDBLog(RFUStatusDetailed RFULogItem)
        {
            var side = RFULogItem.Side == RFUStatusDetailed.HASide.Left ? SideType.left : SideType.right;
            var enable = RFULogItem.FirmwareAvailability == RFUStatusDetailed.Availability.Available ? EnableType.available : EnableType.notAvailable;
            // Only cloud check and download items are logged; other log types are ignored.
            switch (RFULogItem.Type)
            {
                case RFUStatusDetailed.LogType.CloudCheck:
                    // The check and download log calls take availability first and side second,
                    // the reverse of the installation log calls.
                    RfuLog.LogRfuCheck(enable, side);
                    break;
                case RFUStatusDetailed.LogType.CloudDownload:
                    RfuLog.LogRfuDownload(enable, side);
                    break;
            }
        }

        /// <summary>
        /// Ignores which property changed, so a progress update produces a full state pass and a
        /// new subtitle with the latest percentage.
        /// </summary>
        private void FirmwareUpdateManager_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnUpdateStateChanged();
        }

        /// <summary>
        /// Maps each cloud state to its page. The PageType check keeps the same page from being
        /// pushed twice when the state is raised again.
        /// </summary>
        private void OnUpdateCloudStateChanged()
        {
            // Read once so the switch and the log line at the end report the same state even if
            // the helper changes it meanwhile.
            var state = CloudHelper.State;

            // States with no case here, such as Idle, cause no navigation but are still logged
            // below.
            switch (state)
            {
                case CloudHelper.CloudHelperState.Consent:
                    // Each case compares against the destination it would push. For example,
                    // Consent raised again while the privacy page is already on top pushes
                    // nothing.
                    if (PageType != "remote_firmware_privacy_page")
                        GoTo("remote_firmware_privacy_page", NavigationType.Push);
                    break;
                case CloudHelper.CloudHelperState.CheckingNewFirmware:
                    if (PageType != "remote_firmware_check_update")
                        GoTo("remote_firmware_check_update", NavigationType.Push);
                    break;
                case CloudHelper.CloudHelperState.DeviceNotSupported:
                // Both an unsupported device and a missing update lead to the up-to-date page.
                case CloudHelper.CloudHelperState.NoUpdateAvailable:
                    if (PageType != "remote_firmware_up_to_date")
                        GoTo("remote_firmware_up_to_date", NavigationType.Push);
                    break;
                case CloudHelper.CloudHelperState.GenericError:
                    if (PageType != "remote_firmware_error_something_wrong")
                        GoTo("remote_firmware_error_something_wrong", NavigationType.Push);
                    break;
                case CloudHelper.CloudHelperState.ServiceUnavailable:
                    if (PageType != "remote_firmware_update_unavailable")
                        GoTo("remote_firmware_update_unavailable", NavigationType.Push);
                    break;
                case CloudHelper.CloudHelperState.ReleaseNotes:
                    if (PageType != "remote_firmware_available_update")
                        GoTo("remote_firmware_available_update", NavigationType.Push);
                    break;
                case CloudHelper.CloudHelperState.DownloadingFirmware:
                    if (PageType != "remote_firmware_download_update")
                        GoTo("remote_firmware_download_update", NavigationType.Push);
                    break;
                case CloudHelper.CloudHelperState.RemoteFirmwareDownloadFailed:
                    if (PageType != "remote_firmware_download_failed")
                        GoTo("remote_firmware_download_failed", NavigationType.Push);
                    break;
                // Before leaving, the cloud state is set back to Idle so that a later return to
                // this state can trigger navigation again. This assignment may raise
                // PropertyChanged and re-enter this handler; Idle has no case here.
                case CloudHelper.CloudHelperState.RemoteFirmwareReadyForInstall:
                    if (PageType != "remote_firmware_ready_for_install_update")
                    {
                        CloudHelper.State = CloudHelper.CloudHelperState.Idle;
                        GoTo("remote_firmware_ready_for_install_update", NavigationType.Push);
                    }

                    break;
            }

            // The enum value is appended by name after any navigation has been requested.
            this.Log("UI RFU CLoud Update State" + state);
        }

        /// <summary>
        /// Carries the pending-update flag from the previous page onto the current one, so later
        /// pages can read it the same way. With one entry or fewer on the stack the flag keeps its
        /// earlier value.
        /// </summary>
        private void getParametersOfPreviusNavigation()
        {
            // Count enumerates the stack. The null-conditional chain and ?? 0 turn a missing view
            // model or stack into 0, which skips the copy below.
            var navigationStackNumber = NavigationViewModel?.NavigationStack?.Count() ?? 0;
            // At least two entries are needed because the previous page sits at index count minus
            // 2. For example, a count of 3 reads index 1, while the current page is index 2.
            if (navigationStackNumber > 1)
            {
                // The last element is treated as the top, matching PageType, so the element just
                // before it is the page that pushed this one.
                var prePageNavigation = NavigationViewModel.NavigationStack.ElementAt(navigationStackNumber - 2);
                // The flag is taken from the first parameter of the previous entry only when it is
                // a bool; anything else, or no parameters, counts as false.
                var hasPendingFirmwareUpdate = prePageNavigation.Parameters?.FirstOrDefault() as bool? ?? false;

                // Not null here, because the stack was just counted as having more than one entry.
                var current = NavigationViewModel.NavigationStack.LastOrDefault();
                // Replaces whatever parameters the current entry had with a one-element array. For
                // example, a previous entry with [true, "x"] leaves the current entry with [true].
                current.Parameters = new object[] {hasPendingFirmwareUpdate};
                // Only set inside this branch, so with a short stack the field keeps its earlier
                // value, false on a new instance.
                HasPendingFirmwareUpdate = hasPendingFirmwareUpdate;
            }
        }

        /// <summary>
        /// Runs on every FirmwareUpdateHelper State change and on every FirmwareUpdateManager
        /// property change, so progress refreshes the subtitle as well as state changes. It is
        /// async void: awaited LogUpdateStatus calls delay the GoTo, and exceptions are not
        /// observed by the caller.
        /// </summary>
        private async void OnUpdateStateChanged()
        {
            // Snapshot taken before any await, so a later part of this call still acts on the
            // state that triggered it.
            var state = FirmwareUpdateHelper.Instance.State;

            this.Log("UI RFU Update State" + state);

            double percentageCompleted;
            // Progress is read on every call, whatever the page, so InstallationPercentage keeps
            // following the manager even where no progress bar is shown.
            var p = FirmwareUpdateManager.FirmwareUpdateProgress;
            percentageCompleted = p.PercentageCompleted;
            // The double is narrowed to float. The percent string then relies on Convert.ToInt32
            // rounding halves to even: 0.125 scales to 12.5 and shows "(12%)", while 0.375 scales
            // to 37.5 and shows "(38%)".
            InstallationPercentage = Convert.ToSingle(percentageCompleted);
            // InstallationPercentage is treated as a 0..1 fraction; for example 0.375 becomes "
            // (38%)" after scaling by 100 and rounding with Convert.ToInt32.
            var percentageString = " (" + Convert.ToString(Convert.ToInt32(InstallationPercentage * 100)) + "%)";
            // Only the install and reset pages react to update states; on any other page the
            // progress value is still stored but no navigation happens.
            switch (PageType)
            {
                case "remote_firmware_install_update":
                    switch (state)
                    {
                        // Default leaves the subtitle and page unchanged.
                        case FirmwareUpdateHelperState.Default:
                            break;
                        // These guarded cases sit inside the "remote_firmware_install_update"
                        // branch, so their PageType condition cannot hold there and the unguarded
                        // cases below always supply the subtitle.
                        case FirmwareUpdateHelperState.ApplyingFirmwareLeft
                            when PageType == "remote_firmware_update_resetting_firmware":
                            SubtitleText = LabelProvider.Get("RFU_40") + percentageString;
                            break;
                        case FirmwareUpdateHelperState.ApplyingFirmwareLeft:
                            // The label for the left side is followed by the rounded percent, for
                            // example the label text plus " (38%)".
                            SubtitleText = LabelProvider.Get("RFU_24") + percentageString;
                            break;
                        case FirmwareUpdateHelperState.ApplyingFirmwareRight
                            when PageType == "remote_firmware_update_resetting_firmware":
                            SubtitleText = LabelProvider.Get("RFU_58") + percentageString;
                            break;
                        case FirmwareUpdateHelperState.ApplyingFirmwareRight:
                            // Same pattern for the right side, with its own label.
                            SubtitleText = LabelProvider.Get("RFU_56") + percentageString;
                            break;
                        // A successful result is reported to the cloud only for an upgrade; a
                        // downgrade reaches the success page without that report.
                        case FirmwareUpdateHelperState.Completed:
                            // Both state subscriptions are dropped before the awaited cloud
                            // report. Otherwise more progress or state events arriving during the
                            // await could run this case again and push the success page twice.
                            FirmwareUpdateManager.PropertyChanged -= FirmwareUpdateManager_PropertyChanged;
                            FirmwareUpdateHelper.Instance.PropertyChanged -= FirmwareUpdateHelper_PropertyChanged;
                            if (!FirmwareUpdateHelper.Instance.IsDowngrading)
                                await CloudHelper.Instance.LogUpdateStatus(true, null);

                            // GoTo also detaches the detailed-state, recovery and cloud handlers
                            // that are still attached.
                            GoTo("remote_firmware_successful_complete_update", NavigationType.Push);
                            break;
                        case FirmwareUpdateHelperState.ErrorBluetoothOff:
                            // The failure report is awaited before the page is pushed. While it
                            // runs, the update handlers stay subscribed until GoTo detaches them.
                            await CloudHelper.Instance.LogUpdateStatus(false, null);
                            GoTo("remote_firmware_error_bluetooth_off", NavigationType.Push);
                            break;
                        case FirmwareUpdateHelperState.ErrorDisconnected:
                            await CloudHelper.Instance.LogUpdateStatus(false, null);
                            GoTo("remote_firmware_error_disconnected", NavigationType.Push);
                            break;
                        case FirmwareUpdateHelperState.ErrorGenericRetry:
                            await CloudHelper.Instance.LogUpdateStatus(false, null);
                            GoTo("remote_firmware_error_generic_retry", NavigationType.Push);
                            break;
                        // Rollback, recovery and reboot errors navigate without reporting a
                        // failure to the cloud, unlike the Bluetooth, disconnect and generic
                        // errors above.
                        case FirmwareUpdateHelperState.ErrorRollback:
                            GoTo("remote_firmware_update_failed_reset", NavigationType.Push);
                            break;
                        case FirmwareUpdateHelperState.ErrorRecovery:
                            GoTo("remote_firmware_error_recovery", NavigationType.Push);
                            break;
                        case FirmwareUpdateHelperState.ErrorReboot:
                            // The target page binds to the connection state in Init, so a
                            // reconnect there ends the flow and shows the after-reboot error.
                            GoTo("remote_firmware_update_error_install_reboot", NavigationType.Push);
                            break;
                    }

                    break;
                // While resetting, every error state leads to the same reset-failed page, and only
                // Completed leads to reset-complete.
                case "remote_firmware_update_resetting_firmware":
                    // This branch writes no SubtitleText. On the reset page, progress only updates
                    // InstallationPercentage.
                    switch (state)
                    {
                        case FirmwareUpdateHelperState.Completed:
                            // Reset outcomes are not reported to the cloud, unlike the install
                            // branch.
                            GoTo("remote_firmware_update_reset_complete", NavigationType.Push);
                            break;
                        case FirmwareUpdateHelperState.ErrorBluetoothOff:
                        case FirmwareUpdateHelperState.ErrorGenericRetry:
                        case FirmwareUpdateHelperState.ErrorDisconnected:
                        case FirmwareUpdateHelperState.ErrorRollback:
                        case FirmwareUpdateHelperState.ErrorRecovery:
                        case FirmwareUpdateHelperState.ErrorReboot:
                            GoTo("remote_firmware_update_reset_failed", NavigationType.Push);
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Every navigation from this view model also unsubscribes its handlers, so a later helper
        /// event cannot navigate again from a page that is no longer on top; Init subscribes them
        /// again for the next page.
        /// </summary>
        public override void GoTo(string destId, NavigationType navigationType = NavigationType.Push, string pageEntryPoint = "", params object[] parameters)
        {
            // Navigation happens first and detaching second, so any event raised synchronously
            // during base.GoTo still reaches this instance's handlers.
            base.GoTo(destId, navigationType, pageEntryPoint, parameters);

            DetachEvents();
        }
        /// <summary>
        /// FirmwareUpdateManager.PropertyChanged is also removed here; Init removes it before
        /// deciding whether to subscribe it again.
        /// </summary>
        protected override void DetachEvents()
        {
            // Runs the base cleanup before removing the handlers this class adds. The reboot
            // timer's Elapsed handler is not removed here; it removes itself when it fires.
            base.DetachEvents();

            FirmwareUpdateHelper.Instance.PropertyChanged -= FirmwareUpdateHelper_PropertyChanged;
            FirmwareUpdateHelper.Instance.DetailedStateTrigger -= FirmwareUpdateHelper_DetailedStateTrigger;
            FirmwareRecoveryHelper.Instance.PropertyChanged -= FirmwareRecoveryHelper_PropertyChanged;
            CloudHelper.PropertyChanged -= CloudHelper_PropertyChanged;
            CloudHelper.RFUStatusDetailedTrigger -= UpdateDBLog;
            FirmwareUpdateManager.PropertyChanged -= FirmwareUpdateManager_PropertyChanged;
        }

        /// <summary>
        /// Only the checking-status page reacts to recovery states; Default and Checking mean the
        /// check is still running.
        /// </summary>
        private async void OnRecoveryStateChanged()
        {
            // Snapshot taken before any await, as in OnUpdateStateChanged.
            var state = FirmwareRecoveryHelper.Instance.State;

            this.Log("UI RFU Recovery State" + state);

            switch (PageType)
            {
                case "remote_firmware_checking_hearing_aid_status":
                    switch (state)
                    {
                        case FirmwareRecoveryHelperState.Default:
                        case FirmwareRecoveryHelperState.Checking:
                            break;
                        case FirmwareRecoveryHelperState.FirmwareUpdated:
                            // A recovered update counts as success and is reported before the
                            // success page, like a completed upgrade on the install page.
                            await CloudHelper.Instance.LogUpdateStatus(true, null);
                            GoTo("remote_firmware_successful_complete_update", NavigationType.Push);
                            break;
                        case FirmwareRecoveryHelperState.FirmwareUpdateFailed:
                            await CloudHelper.Instance.LogUpdateStatus(false, null);
                            // The failed, retry and check-failed outcomes each report failure and
                            // go to their own pages.
                            GoTo("remote_firmware_update_failed", NavigationType.Push);
                            break;
                        case FirmwareRecoveryHelperState.FirmwareUpdateRetry:
                            await CloudHelper.Instance.LogUpdateStatus(false, null);
                            GoTo("remote_firmware_update_failed_reinstall", NavigationType.Push);
                            break;
                        case FirmwareRecoveryHelperState.StatusCheckFailed:
                            await CloudHelper.Instance.LogUpdateStatus(false, null);
                            GoTo("remote_firmware_status_check_failed", NavigationType.Push);
                            break;
                        // A status check that asks for a retry sends the user to the reboot page,
                        // which returns to this check on reconnect or after the timer.
                        case FirmwareRecoveryHelperState.StatusCheckRetry:
                            await CloudHelper.Instance.LogUpdateStatus(false, null);
                            GoTo("remote_firmware_update_reboot_hearing_aids", NavigationType.Push);
                            break;
                        // A partial update navigates without reporting a result to the cloud.
                        case FirmwareRecoveryHelperState.FirmwarePartiallyUpdated:
                            GoTo("remote_firmware_update_firmware_partially_updated", NavigationType.Push);
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Only the Connected state matters; disconnect and other states are ignored.
        /// </summary>
        private void OnConnectionStateChanged()
        {
            // Reads the current value from the manager rather than from the binding, so it sees
            // the latest state at the time it runs.
            var state = FirmwareUpdateManager.ConnectionState;

            if (state == ConnectionState.Connected)
                switch (PageType)
                {
                    case "remote_firmware_update_reboot_hearing_aids":
                        // Same destination as the timer path, so either a reconnect or the
                        // 30-second tick moves on to the status check.
                        GoTo("remote_firmware_checking_hearing_aid_status", NavigationType.Push);
                        break;
                    case "remote_firmware_update_error_install_reboot":
                        // The flow is ended with false before navigating.
                        FirmwareUpdateHelper.Instance.EndFirmwareUpdateFlow(false);
                        GoTo("remote_firmware_error_after_reboot", NavigationType.Push);
                        break;
                }
        }

        /// <summary>
        /// The timer fires once: the handler is removed and the timer disposed, so Init on another
        /// instance uses its own timer. Elapsed runs on a thread-pool thread, not the UI thread.
        /// </summary>
        private void OnRebootTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Logs the page at the moment of the tick, which may already differ from the reboot
            // page.
            this.Log($"Reboot timer elapsed in PageType: {PageType}");

            RebootTimer.Elapsed -= OnRebootTimerElapsed;
            RebootTimer.Stop();
            // After Dispose, this instance's timer cannot be started again.
            RebootTimer.Dispose();

            // If the page has already changed, for example because the hearing aids reconnected
            // first, nothing more happens.
            if (PageType == "remote_firmware_update_reboot_hearing_aids") GoTo("remote_firmware_checking_hearing_aid_status", NavigationType.Push);
        }

        /// <summary>
        /// Null when there is no navigation model or the stack is empty; every switch on it then
        /// takes its default.
        /// </summary>
        public string PageType => NavigationViewModel?.NavigationStack?.LastOrDefault()?.Destination;
        /// <summary>
        /// The same top entry that PageType reads. The tracking calls pass it so the event names
        /// the page shown when the button was pressed.
        /// </summary>
        public NavigationDescriptor NavigationDescriptor => NavigationViewModel?.NavigationStack?.LastOrDefault();

        public string CheckBoxTermsText
        {
            // Label for the consent checkbox; the value is fetched on every get.
            get { return LabelProvider.Get("RFU_07"); }
        }

        public string TermsAndConditionTitleString
        {
            get { return LabelProvider.Get("RFU_04"); }
        }

        public string TermsAndConditionTextString
        {
            // Comes from the cloud helper's consent text rather than from LabelProvider, so it
            // reflects whatever consent text the cloud helper holds when read.
            get { return CloudHelper.consentText.content; }
        }

        /// <summary>
        /// Wave animation for waiting pages, a success animation with extra arguments for finished
        /// pages, and the open-close animation for reboot pages; other pages get null.
        /// </summary>
        public AnimatorDescriptor Animation => PageType switch
        {
            "remote_firmware_check_update"     => new AnimatorDescriptor("animation_waves_color_", 8),
            "remote_firmware_download_update"  => new AnimatorDescriptor("animation_waves_color_", 8),
            "remote_firmware_update_please_wait"  => new AnimatorDescriptor("animation_waves_color_", 8),
            "remote_firmware_update_resetting_firmware"  => new AnimatorDescriptor("animation_waves_color_", 8),
            "remote_firmware_checking_hearing_aid_status"  => new AnimatorDescriptor("animation_waves_color_", 8),
            
            "remote_firmware_successful_complete_update" => new AnimatorDescriptor("animation_success_", 1.8, 1),
            "remote_firmware_up_to_date"       => new AnimatorDescriptor("animation_success_", 1.8, 1),
            "remote_firmware_update_reset_complete"       => new AnimatorDescriptor("animation_success_", 1.8, 1),
            
            "remote_firmware_update_error_install_reboot"      => new AnimatorDescriptor("animation_open_close_", 5),
            "remote_firmware_update_reboot_hearing_aids" => new AnimatorDescriptor("animation_open_close_", 5),

            _ => null
        };

        /// <summary>
        /// The privacy page gets its own illustration, every error and failure page shares one
        /// error image, and the two resume pages share one. Anything else, including null PageType,
        /// gets null.
        /// </summary>
        public string ImageResource => PageType switch
        {
            "remote_firmware_privacy_page" => "illustration_terms_2",

            "remote_firmware_download_failed"                  => "image_error",
            "remote_firmware_error_something_wrong"            => "image_error",
            "remote_firmware_update_unavailable"               => "image_error",
            "remote_firmware_update_failed"                    => "image_error",
            "remote_firmware_update_failed_reset"              => "image_error",
            "remote_firmware_update_failed_reinstall"          => "image_error",
            "remote_firmware_update_firmware_partially_updated" => "image_error",
            "remote_firmware_update_reset_failed"              => "image_error",
            "remote_firmware_status_check_failed"              => "image_error",
            "remote_firmware_error_recovery"                   => "image_error",
            "remote_firmware_error_bluetooth_off"              => "image_error",
            "remote_firmware_error_disconnected"               => "image_error",
            "remote_firmware_error_generic_retry"              => "image_error",
            "remote_firmware_error_after_reboot"               => "image_error",

            "remote_firmware_update"               => "rfu_resume_update",
            "remote_firmware_update_resume_start"  => "rfu_resume_update",
            _                                                  => null
        };

        /// <summary>
        /// The progress bar and subtitle are shown on the same two pages that OnUpdateStateChanged
        /// fills with progress.
        /// </summary>
        public bool IsProgressBarVisible => PageType switch
        {
            "remote_firmware_update_resetting_firmware" => true,
            "remote_firmware_install_update" => true,
            _ => false
        };
        
        /// <summary>
        /// Several pages share a label. For example, the unavailable and something-wrong pages both
        /// use RFU_30, and both reboot pages use RFU_36.
        /// </summary>
        public String TitleString
        {
            get
            {
                    
                switch (PageType)
                {
                    case "remote_firmware_update_please_wait":
                        return LabelProvider.Get("RFU_02");
                    case "remote_firmware_privacy_page":
                        return LabelProvider.Get("RFU_05");
                    case "remote_firmware_check_update":
                        return LabelProvider.Get("RFU_10");
                    case "remote_firmware_available_update":
                        return LabelProvider.Get("RFU_15");
                    case "remote_firmware_download_update":
                        return LabelProvider.Get("RFU_17");
                    case "remote_firmware_install_update":
                        return LabelProvider.Get("RFU_25");
                    case "remote_firmware_ready_for_install_update":
                        return LabelProvider.Get("RFU_22");
                    case "remote_firmware_successful_complete_update":
                        return LabelProvider.Get("RFU_28");
                    case "remote_firmware_update_unavailable":
                        return LabelProvider.Get("RFU_30");
                    case "remote_firmware_error_something_wrong":
                        return LabelProvider.Get("RFU_30");
                    case "remote_firmware_up_to_date":
                        return LabelProvider.Get("RFU_12");
                    case "remote_firmware_download_failed":
                        return LabelProvider.Get("RFU_19");
                    case "remote_firmware_checking_hearing_aid_status":
                        return LabelProvider.Get("RFU_54");
                    case "remote_firmware_status_check_failed":
                        return LabelProvider.Get("RFU_32");
                    case "remote_firmware_update_failed":
                        return LabelProvider.Get("RFU_37");
                    case "remote_firmware_update_failed_reset":
                        return LabelProvider.Get("RFU_37");
                    case "remote_firmware_update_failed_reinstall":
                        return LabelProvider.Get("RFU_77");
                    case "remote_firmware_update_firmware_partially_updated":
                        return LabelProvider.Get("RFU_66");
                    case "remote_firmware_update_resume_start":
                        return LabelProvider.Get("RFU_34");
                    case "remote_firmware_update_error_install_reboot":
                        return LabelProvider.Get("RFU_36");
                    case "remote_firmware_update_resetting_firmware":
                        return LabelProvider.Get("RFU_41");
                    case "remote_firmware_update_reset_complete":
                        return LabelProvider.Get("RFU_43");
                    case "remote_firmware_update_reset_failed":
                        return LabelProvider.Get("RFU_45");
                    case "remote_firmware_update_reboot_hearing_aids":
                        return LabelProvider.Get("RFU_36");
                    case "remote_firmware_error_after_reboot":
                        return LabelProvider.Get("RFU_63");
                    case "remote_firmware_error_bluetooth_off":
                        return LabelProvider.Get("RFU_67");
                    case "remote_firmware_error_disconnected":
                        return LabelProvider.Get("RFU_69");
                    case "remote_firmware_error_generic_retry":
                        return LabelProvider.Get("RFU_71");
                    case "remote_firmware_error_recovery":
                        return LabelProvider.Get("RFU_73");
                }
                // Reached for unlisted pages and for a null PageType.
                return null; 
            }
        }

        /// <summary>
        /// Holds the fraction from the update manager, not a 0..100 value.
        /// </summary>
        public float InstallationPercentage
        {
            get => _InstallationPercentage;
            set
            {
                // Set takes the property expression and the backing field, storing the value and
                // sending change notification for InstallationPercentage.
                Set(() => InstallationPercentage, ref _InstallationPercentage, value);
            }
        }

        /// <summary>
        /// Written only by OnUpdateStateChanged while the install page is on top.
        /// </summary>
        public string SubtitleText
        {
            get => _SubtitleText;
            // Goes through Set, unlike a direct write to the public backing field.
            set => Set(() => SubtitleText, ref _SubtitleText, value);
        }


        /// <summary>
        /// Lists the same two pages as IsProgressBarVisible.
        /// </summary>
        public bool SubtitleVisibility => PageType switch
        {
            "remote_firmware_install_update"   => true,
            "remote_firmware_update_resetting_firmware" => true,
            _ => false
        };

        /// <summary>
        /// Page body text. It is null for pages not listed here.
        /// </summary>
        public String TextString
        {
            get
            {
                switch (PageType)
                {
                    case "remote_firmware_ready_for_install_update":
                        return LabelProvider.Get("RFU_76");
                    case "remote_firmware_update":
                        return LabelProvider.Get("RFU_57");
                    case "remote_firmware_update_please_wait": 
                        return LabelProvider.Get("RFU_03"); 
                    case "remote_firmware_privacy_page":
                        return LabelProvider.Get("RFU_06");
                    case "remote_firmware_check_update":
                        return LabelProvider.Get("RFU_11");
                    case "remote_firmware_download_update":
                        return LabelProvider.Get("RFU_18");
                    case "remote_firmware_install_update":
                        return LabelProvider.Get("RFU_26");
                    case "remote_firmware_successful_complete_update":
                        return LabelProvider.Get("RFU_29");
                    case "remote_firmware_update_unavailable":
                        return LabelProvider.Get("RFU_59");
                    case "remote_firmware_error_something_wrong":
                        return LabelProvider.Get("RFU_59");
                    case "remote_firmware_up_to_date":
                        return LabelProvider.Get("RFU_13");
                    case "remote_firmware_download_failed":
                        return LabelProvider.Get("RFU_20");
                    case "remote_firmware_checking_hearing_aid_status":
                        return LabelProvider.Get("RFU_55");
                    case "remote_firmware_status_check_failed":
                        return LabelProvider.Get("RFU_33");
                    case "remote_firmware_update_failed":
                        return LabelProvider.Get("RFU_38");
                    case "remote_firmware_update_failed_reset":
                        return LabelProvider.Get("RFU_38");
                    case "remote_firmware_update_failed_reinstall":
                        return LabelProvider.Get("RFU_78");
                    case "remote_firmware_update_firmware_partially_updated":
                        return LabelProvider.Get("RFU_60");
                    case "remote_firmware_update_resume_start":
                        return LabelProvider.Get("RFU_35");
                    case "remote_firmware_update_resetting_firmware":
                        return LabelProvider.Get("RFU_42");
                    case "remote_firmware_update_reset_complete":
                        return LabelProvider.Get("RFU_44");
                    case "remote_firmware_update_reset_failed":
                        return LabelProvider.Get("RFU_46");
                    case "remote_firmware_available_update":
                        // The only body taken from the cloud helper rather than LabelProvider: the
                        // release notes text the cloud helper holds when the property is read.
                        return CloudHelper.TextRelaseNotes;
                    case "remote_firmware_error_after_reboot":
                        return LabelProvider.Get("RFU_64");
                    case "remote_firmware_error_bluetooth_off":
                        return LabelProvider.Get("RFU_68");
                    case "remote_firmware_error_disconnected":
                        return LabelProvider.Get("RFU_70");
                    case "remote_firmware_error_generic_retry":
                        return LabelProvider.Get("RFU_72");
                    case "remote_firmware_error_recovery":
                        return LabelProvider.Get("RFU_74");
                    case "remote_firmware_update_reboot_hearing_aids":
                    case "remote_firmware_update_error_install_reboot":
                        // Both reboot pages show the same body label.
                        return LabelProvider.Get("PF_08");
                }
                return null;
            }
        }

        /// <summary>
        /// Several pages share one button label, for example RFU_09 on the privacy, reboot, resume,
        /// reinstall and recovery pages. Unlisted pages get null.
        /// </summary>
        public String Buttontext
        {
            get
            {
                switch (PageType)
                {
                    case "remote_firmware_privacy_page":
                        return LabelProvider.Get("RFU_09");
                    case "remote_firmware_available_update":
                        return LabelProvider.Get("RFU_16");
                    case "remote_firmware_update_error_install_reboot":
                    case "remote_firmware_update_reboot_hearing_aids":
                    case "remote_firmware_update":
                    case "remote_firmware_update_resume_start":
                        return LabelProvider.Get("RFU_09");
                    case "remote_firmware_update_failed_reinstall":
                        return LabelProvider.Get("RFU_09");
                    case "remote_firmware_successful_complete_update":
                        return LabelProvider.Get("RFU_14");
                    case "remote_firmware_up_to_date":
                        return LabelProvider.Get("RFU_14");
                    case "remote_firmware_ready_for_install_update":
                        return LabelProvider.Get("RFU_23");
                    case "remote_firmware_error_something_wrong":
                        return LabelProvider.Get("RFU_21");
                    case "remote_firmware_update_unavailable":
                        return LabelProvider.Get("RFU_65");
                    case "remote_firmware_update_failed":
                        return LabelProvider.Get("RFU_65");
                    case "remote_firmware_update_firmware_partially_updated":
                        return LabelProvider.Get("RFU_65");
                    case "remote_firmware_update_failed_reset":
                        return LabelProvider.Get("RFU_39");
                    case "remote_firmware_download_failed":
                        return LabelProvider.Get("RFU_21");
                    case "remote_firmware_status_check_failed":
                        return LabelProvider.Get("RFU_21");
                    case "remote_firmware_update_reset_complete":
                        return LabelProvider.Get("RFU_14");
                    case "remote_firmware_update_reset_failed":
                        // This label matches the skip label on the status-check-failed page, and
                        // on both pages that button invokes CloseAndPushBookAnAppointment.
                        return LabelProvider.Get("RFU_47");
                    case "remote_firmware_error_bluetooth_off":
                    case "remote_firmware_error_disconnected":
                    case "remote_firmware_error_generic_retry":
                        return LabelProvider.Get("RFU_75");
                    case "remote_firmware_error_recovery":
                        return LabelProvider.Get("RFU_09");
                    case "remote_firmware_error_after_reboot":
                        return LabelProvider.Get("RFU_65");
                }
                return null;
            }
        }

        public String SkipText
        {
            get
            {
                // Every page except status-check-failed gets the same skip label; whether it is
                // shown depends on SkipButtonVisibility.
                switch (PageType)
                {
                    case "remote_firmware_status_check_failed":
                        // Same label as the reset-failed main button, since this skip leads to the
                        // same appointment callback.
                        return LabelProvider.Get("RFU_47");
                    default:
                        return LabelProvider.Get("RFU_27");
                }
            }
        }

        /// <summary>
        /// The idle timer is disabled only during installation, so the device does not sleep while
        /// firmware is written.
        /// </summary>
        public bool IsIdleTimerDisabled
        {
            get
            {
                switch (PageType)
                {
                    case "remote_firmware_install_update":
                        return true;
                    default:
                        return false;
                }
            }
        }


        /// <summary>
        /// True for exactly five pages: reset-failed, Bluetooth off, disconnected, generic retry
        /// and status-check-failed. These are the same five that SkipAction and
        /// TrackSkipButtonAction handle.
        /// </summary>
        public bool SkipButtonVisibility
        {
            get
            {
                switch (PageType)
                {
                    case "remote_firmware_update":
                    case "remote_firmware_update_resume_start":
                    case "remote_firmware_update_resetting_firmware":
                    case "remote_firmware_update_please_wait": return false;
                    case "remote_firmware_privacy_page": return false;
                    case "remote_firmware_check_update": return false;
                    case "remote_firmware_available_update": return false;
                    case "remote_firmware_ready_for_install_update": return false;
                    case "remote_firmware_download_update": return false;
                    case "remote_firmware_install_update": return false;
                    case "remote_firmware_update_failed": return false;
                    case "remote_firmware_update_failed_reset": return false;
                    case "remote_firmware_update_failed_reinstall": return false;
                    case "remote_firmware_update_firmware_partially_updated": return false;
                    case "remote_firmware_update_reset_failed": return true;
                    case "remote_firmware_update_error_install_reboot": return false;
                    case "remote_firmware_update_reboot_hearing_aids": return false;
                    case "remote_firmware_update_unavailable": return false;
                    case "remote_firmware_error_something_wrong": return false;
                    case "remote_firmware_up_to_date": return false;
                    case "remote_firmware_download_failed": return false;
                    case "remote_firmware_error_bluetooth_off": return true;
                    case "remote_firmware_error_disconnected": return true;
                    case "remote_firmware_error_generic_retry": return true;
                    case "remote_firmware_status_check_failed": return true;
                    case "remote_firmware_checking_hearing_aid_status": return false;
                    case "remote_firmware_successful_complete_update": return false;
                    case "remote_firmware_update_reset_complete": return false;
                    case "remote_firmware_error_recovery": return false;
                    case "remote_firmware_error_after_reboot": return false;
                }
                // Unlisted pages and a null PageType also get false, so the explicit false cases
                // do not change the result.
                return false;
            }
        }

        /// <summary>
        /// ButtonAction does not read this property, and it has cases for pages where this returns
        /// false, such as the privacy, available update, ready for install and both reboot pages.
        /// </summary>
        public bool ButtonVisibility
        {
            get
            {
                switch (PageType)
                {
                    case "remote_firmware_update":
                    case "remote_firmware_update_resume_start": return true;
                    case "remote_firmware_update_please_wait": return false;
                    case "remote_firmware_privacy_page": return false;
                    case "remote_firmware_check_update": return false;
                    case "remote_firmware_available_update": return false;
                    case "remote_firmware_ready_for_install_update": return false;
                    case "remote_firmware_download_update": return false;
                    case "remote_firmware_install_update": return false;
                    case "remote_firmware_update_failed": return true;
                    case "remote_firmware_checking_hearing_aid_status": return false;
                    case "remote_firmware_update_firmware_partially_updated": return true;
                    case "remote_firmware_update_failed_reset": return true;
                    case "remote_firmware_update_failed_reinstall": return true;
                    case "remote_firmware_update_resetting_firmware": return false;
                    case "remote_firmware_update_reset_complete": return true;
                    case "remote_firmware_update_reset_failed": return true;
                    case "remote_firmware_update_error_install_reboot": return false;
                    case "remote_firmware_update_reboot_hearing_aids": return false;
                    case "remote_firmware_update_unavailable": return true;
                    case "remote_firmware_error_something_wrong": return true;
                    case "remote_firmware_error_bluetooth_off": return true;
                    case "remote_firmware_error_disconnected": return true;
                    case "remote_firmware_error_generic_retry": return true;
                    case "remote_firmware_up_to_date": return true;
                    case "remote_firmware_download_failed": return true;
                    case "remote_firmware_error_recovery": return true;
                    case "remote_firmware_successful_complete_update": return true;
                    case "remote_firmware_status_check_failed": return true;
                    case "remote_firmware_error_after_reboot": return true;
                }
                // Unlisted pages and a null PageType hide the main button.
                return false;
            }
        }

        /// <summary>
        /// The close button is hidden only on the install page, the same page where
        /// IsIdleTimerDisabled is true.
        /// </summary>
        public bool CloseButtonVisibility
        {
            get
            {
                switch (PageType)
                {
                    case "remote_firmware_install_update":
                        return false;
                }
                return true;
            }
        }


        /// <summary>
        /// Usage tracking runs before the action, so it records the page the button was pressed on
        /// rather than the page that follows.
        /// </summary>
        public void ButtonAction()
        {
            TrackButtonAction();
            // Pages with no case here do nothing beyond the tracking call above.
            switch (PageType)
            {
                case "remote_firmware_update":
                    // The please-wait page's Init calls CloudHelper.Init, which starts the cloud
                    // states that drive the following pages.
                    GoTo("remote_firmware_update_please_wait", NavigationType.Push);
                    break;
                // Accepting consent does not navigate here; the next page follows from the cloud
                // state change handled in OnUpdateCloudStateChanged.
                case "remote_firmware_privacy_page":
                    CloudHelper.AcceptPatientConsent("");
                    break;
                case "remote_firmware_available_update":
                    // No navigation here. The cloud helper's DownloadingFirmware state pushes the
                    // download page through OnUpdateCloudStateChanged.
                    CloudHelper.DownloadFirmware();
                    break;
                case "remote_firmware_download_failed":
                    // A retry uses the same download call as the first attempt, so the flow
                    // re-enters through the cloud state handler.
                    CloudHelper.DownloadFirmware();
                    break;
                case "remote_firmware_ready_for_install_update":
                    // The install page's Init starts the flow, if not already started, and calls
                    // Upgrade.
                    GoTo("remote_firmware_install_update", NavigationType.Push);
                    break;
                case "remote_firmware_successful_complete_update":
                case "remote_firmware_up_to_date":
                case "remote_firmware_update_failed":
                case "remote_firmware_update_reset_complete":
                case "remote_firmware_update_firmware_partially_updated":
                case "remote_firmware_error_after_reboot":
                case "remote_firmware_update_unavailable":
                    // All these pages end the flow by closing through the callback rather than
                    // navigating within it.
                    closePage?.Invoke();
                    break;
                case "remote_firmware_update_failed_reset":
                    // The resetting page's Init requests the rollback.
                    GoTo("remote_firmware_update_resetting_firmware", NavigationType.Push);
                    break;
                case "remote_firmware_update_failed_reinstall":
                    // Reinstall goes back through the ready page, whose main button leads to the
                    // install page again.
                    GoTo("remote_firmware_ready_for_install_update", NavigationType.Push);
                    break;
                case "remote_firmware_error_something_wrong":
                    // Starts again from please-wait, whose Init calls CloudHelper.Init again.
                    GoTo("remote_firmware_update_please_wait", NavigationType.Push);
                    break;
                case "remote_firmware_update_resume_start":
                case "remote_firmware_status_check_failed":
                    // Both pages rerun the recovery status check through the checking page's Init.
                    GoTo("remote_firmware_checking_hearing_aid_status", NavigationType.Push);
                    break;
                case "remote_firmware_update_reboot_hearing_aids":
                    // Skips the remaining reboot wait and goes straight to the status check.
                    GoTo("remote_firmware_checking_hearing_aid_status", NavigationType.Push);
                    break;
                case "remote_firmware_error_generic_retry":
                    // A generic retry offers installation again from the ready page.
                    GoTo("remote_firmware_ready_for_install_update", NavigationType.Push);
                    break;
                // After a Bluetooth or connection error, a downgrade in progress goes back to the
                // reset offer, and an upgrade goes back to the install offer.
                case "remote_firmware_error_bluetooth_off":
                case "remote_firmware_error_disconnected":
                    if (FirmwareUpdateHelper.Instance.IsDowngrading)
                        GoTo("remote_firmware_update_failed_reset", NavigationType.Push);
                    else
                        GoTo("remote_firmware_ready_for_install_update", NavigationType.Push);

                    break;
                case "remote_firmware_error_recovery":
                    // The resume-start page's main button then leads to the status check.
                    GoTo("remote_firmware_update_resume_start", NavigationType.Push);
                    break;
                case "remote_firmware_update_reset_failed":
                    // The main button here books an appointment, matching its RFU_47 label.
                    CloseAndPushBookAnAppointment?.Invoke();
                    break;
            }
        }

        /// <summary>
        /// Its cases match SkipAction and SkipButtonVisibility, so every visible skip button press
        /// is tracked.
        /// </summary>
        private void TrackSkipButtonAction()
        {
            switch (PageType)
            {
                case "remote_firmware_error_bluetooth_off":
                case "remote_firmware_error_disconnected":
                case "remote_firmware_error_generic_retry":
                case "remote_firmware_status_check_failed":
                case "remote_firmware_update_reset_failed":
                    // The same top descriptor is both the tracked page and the input to
                    // GetStateAction.
                    RemoteFirmwareSkip.Track(NavigationDescriptor, null, GetStateAction(NavigationDescriptor));
                    break;
            }
        }

        /// <summary>
        /// Public so it can be called outside ButtonAction. Pages with no case, such as
        /// remote_firmware_update, are not tracked.
        /// </summary>
        public void TrackButtonAction()
        {
            switch (PageType)
            {
                case "remote_firmware_update_resume_start":
                case "remote_firmware_update_failed_reinstall":
                case "remote_firmware_update_reboot_hearing_aids":
                case "remote_firmware_update_error_install_reboot":
                case "remote_firmware_privacy_page":
                case "remote_firmware_error_recovery":
                    // Every page whose main button continues the flow is tracked as the same
                    // continue event.
                    RemoteFirmwareContinue.Track(NavigationDescriptor, null, GetStateAction(NavigationDescriptor));
                    break;
                case "remote_firmware_available_update":
                    RemoteFirmwareDownload.Track(NavigationDescriptor, null, GetStateAction(NavigationDescriptor));
                    break;
                case "remote_firmware_successful_complete_update":
                case "remote_firmware_up_to_date":
                case "remote_firmware_update_reset_complete":
                    RemoteFirmwareDone.Track(NavigationDescriptor, null, GetStateAction(NavigationDescriptor));
                    break;
                case "remote_firmware_ready_for_install_update":
                case "remote_firmware_error_bluetooth_off":
                case "remote_firmware_error_disconnected":
                case "remote_firmware_error_generic_retry":
                    // Bluetooth and disconnect error pages are tracked as install even when
                    // ButtonAction sends a downgrade to the reset offer.
                    RemoteFirmwareInstall.Track(NavigationDescriptor, null, GetStateAction(NavigationDescriptor));
                    break;
                case "remote_firmware_error_something_wrong":
                case "remote_firmware_download_failed":
                case "remote_firmware_status_check_failed":
                    RemoteFirmwareTryAgain.Track(NavigationDescriptor, null, GetStateAction(NavigationDescriptor));
                    break;
                case "remote_firmware_update_failed":
                case "remote_firmware_update_firmware_partially_updated":
                case "remote_firmware_error_after_reboot":
                case "remote_firmware_update_unavailable":
                    RemoteFirmwareClose.Track(NavigationDescriptor, null, GetStateAction(NavigationDescriptor));
                    break;
                case "remote_firmware_update_failed_reset":
                    RemoteFirmwareReset.Track(NavigationDescriptor, null, GetStateAction(NavigationDescriptor));
                    break;
                case "remote_firmware_update_reset_failed":
                    RemoteFirmwareBookAnAppointment.Track(NavigationDescriptor, null, GetStateAction(NavigationDescriptor));
                    break;
            }
        }

        public void TrackActionExitPage(NavigationDescriptor descriptor = null)
        {
            // With no argument it falls back to the current top entry. A caller can pass a
            // descriptor to track a page that is no longer on top.
            var nd = descriptor ?? NavigationDescriptor;

            // The exit event is tracked with the same null second argument as the button events.
            RemoteFirmwareExit.Track(nd, null, GetStateAction(nd));
        }

        public override string[] GetStateParameters()
        {
            // Adds nothing to the base parameters.
            return base.GetStateParameters();
        }

        /// <summary>
        /// Tracking runs first for the same reason as in ButtonAction. On the status-check-failed
        /// page skipping books an appointment, the reverse of the reset-failed page, where the main
        /// button does that.
        /// </summary>
        public void SkipAction()
        {
            TrackSkipButtonAction();
            // Pages not handled here ignore the skip press, after the tracking call.
            switch (PageType)
            {
                case "remote_firmware_error_bluetooth_off":
                case "remote_firmware_error_disconnected":
                case "remote_firmware_error_generic_retry":
                case "remote_firmware_update_reset_failed":
                    closePage?.Invoke();
                    break;
                case "remote_firmware_status_check_failed":
                    CloseAndPushBookAnAppointment?.Invoke();
                    break;
            }
        }

        public bool ButtonPrivacyPolicyEnabled
        {
            get => _ButtonPrivacyPolicyEnabled;
            // Uses the property-name overload of Set, unlike InstallationPercentage, which passes
            // an expression.
            set => Set(nameof(ButtonPrivacyPolicyEnabled), ref _ButtonPrivacyPolicyEnabled, value);
        }

        /// <summary>
        /// Changed by this property's setter and also by the FirstFieldAccepted setter.
        /// </summary>
        private bool _ButtonPrivacyPolicyEnabled;

        /// <summary>
        /// Accepting the first field also sets the privacy button enabled state to match, so
        /// unticking disables it again.
        /// </summary>
        public bool FirstFieldAccepted
        {
            get => _FirstFieldAccepted;
            set {
                // Stores the checkbox value first, so the getter read on the next line already
                // returns the new value.
                Set(nameof(FirstFieldAccepted), ref _FirstFieldAccepted, value);
                // Copies that value into the privacy button state. For example, setting true makes
                // both true and setting false makes both false; setting ButtonPrivacyPolicyEnabled
                // directly does not touch this field.
                Set(nameof(ButtonPrivacyPolicyEnabled), ref _ButtonPrivacyPolicyEnabled, FirstFieldAccepted);
            }
        }

        /// <summary>
        /// Backing field for FirstFieldAccepted, false on a new instance, so the privacy button
        /// also starts disabled.
        /// </summary>
        private bool _FirstFieldAccepted;
    }
}
