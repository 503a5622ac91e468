/*
 * Turns the left and right instrument states of the current hearing system into one
 * ConnectionState, stored through SetProperty. A single lazily created instance reads the hearing
 * model and connection manager from the registered GnManufacturer. Init must run before tracking
 * starts: it takes the current system, subscribes to discovery, trusted-bond and system-change
 * events, and computes a first state. Afterwards the state is recomputed when the current system
 * changes or when an instrument's State or BatteryChargerState changes. Discovery statuses listed
 * as failed force NotFound.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Model;
using Dranoza.Sdk;
using SdkManager.Mvvm;
using IHearingInstrument = Model.IHearingInstrument;
using HearingInstrument = Model.HearingInstrument;

namespace SdkManager
{
    [global::Android.Runtime.Preserve]
    public class GnConnectionManager : SdkObservableObject
    {
        /// <summary>
        /// Lazy defers construction to the first read of Instance, and with the default mode the
        /// constructor runs once even under concurrent reads.
        /// </summary>
        private static Lazy<GnConnectionManager> LazyInstance =
            new Lazy<GnConnectionManager>(() => new GnConnectionManager());

        public static GnConnectionManager Instance => LazyInstance.Value;

        /// <summary>
        /// Both lookups run again on every access and cast the SDK's manufacturer to
        /// GnManufacturer, so a GnManufacturer must be the registered manufacturer.
        /// </summary>
        private IHearingModel HearingModel =>
            (BaseSDKManager.Instance.Manufacturer as GnManufacturer).HearingModel;

        private IConnectionManager ConnectionManager =>
            (BaseSDKManager.Instance.Manufacturer as GnManufacturer).ConnectionManager;

        private Model.IHearingSystem _HearingSystem;

        internal Model.IHearingSystem HearingSystem
        {
            get
            {
                return _HearingSystem;
            }
            set
            {
                // Listeners move from the old system to the new one before the field changes.
                // Setting the same system again detaches and then reattaches, so its handlers are
                // not doubled.
                DetachListeners(_HearingSystem);
                AttachListeners(value);
                _HearingSystem = value;
            }
        }

        private GnConnectionManager() { }

        private ConnectionState _ConnectionState;
        internal ConnectionState ConnectionState
        {
            get => _ConnectionState;
            set => SetProperty(ref _ConnectionState, value);
        }

        /// <summary>
        /// Each handler is removed before it is added, so calling Init more than once leaves a
        /// single subscription per event.
        /// </summary>
        internal Task Init()
        {
            // The current system may be null; the setter then only detaches the previous system's
            // listeners.
            HearingSystem = HearingModel?.CurrentHearingSystem;

            ConnectionManager.DiscoverStateChanged -= ConnectionManager_DiscoverStateChanged;
            ConnectionManager.DiscoverStateChanged += ConnectionManager_DiscoverStateChanged;

            ConnectionManager.TrustedBondPhaseChanged -= ConnectionManager_TrustedBondPhaseChanged;
            ConnectionManager.TrustedBondPhaseChanged += ConnectionManager_TrustedBondPhaseChanged;

            HearingModel.CurrentHearingSystemChanged -= HearingModel_CurrentHearingSystemChanged;
            HearingModel.CurrentHearingSystemChanged += HearingModel_CurrentHearingSystemChanged;

            // Unlike UpdateConnectionState, which keeps the old value when no state is determined,
            // this takes Value directly from the result.
            ConnectionState = GetConnectionState().Value;

            return Task.CompletedTask;
        }

        /// <summary>
        /// Any status contained in BaseGnPairer.FailedStatuses sets NotFound; other statuses leave
        /// ConnectionState unchanged.
        /// </summary>
        private void ConnectionManager_DiscoverStateChanged(Model.ConnectionManagerDiscoverState discoverState, Model.ConnectionManagerDiscoverIdleStatus discoverIdleStatus)
        {
            LogUtils.SdkLog(this, $"DiscoverState: {discoverState} \t DiscoverIdleStatus: {discoverIdleStatus}");
            if (BaseGnPairer.FailedStatuses.Contains(discoverIdleStatus))
            {
                ConnectionState = ConnectionState.NotFound;
            }
        }

        private void ConnectionManager_TrustedBondPhaseChanged(ConnectionManagerTrustedBondPhase trustedBondPhase)
        {
            LogUtils.SdkLog(this, $"TrustedBondPhase: {trustedBondPhase}");
        }

        /// <summary>
        /// The new system is stored before the state is recomputed, because GetConnectionState
        /// reads HearingSystem.
        /// </summary>
        private void HearingModel_CurrentHearingSystemChanged(Model.IHearingSystem oldHearingSystem, Model.IHearingSystem newHearingSystem)
        {
            LogUtils.SdkLog(this, "Hearing System Changed!");
            HearingSystem = newHearingSystem;
            UpdateConnectionState();
        }

        /// <summary>
        /// Instruments that are NotUsed at attach time get no handler, so their later state
        /// changes do not update ConnectionState until the system is set again.
        /// </summary>
        private void AttachListeners(Model.IHearingSystem system)
        {
            if (system == null)
            {
                return;
            }

            foreach (var instrument in new[] { system.HILeft, system.HIRight })
            {
                if (instrument.State != HearingInstrumentState.NotUsed)
                {
                    instrument.PropertyChanged += InstrumentProperty_Changed;
                }
            }
        }

        private void DetachListeners(Model.IHearingSystem system)
        {
            if (system == null)
            {
                return;
            }

            // Both sides are detached, including any side that got no handler at attach time.
            foreach (var instrument in new[] { system.HILeft, system.HIRight })
            {
                instrument.PropertyChanged -= InstrumentProperty_Changed;
            }
        }

        /// <summary>
        /// Only State and BatteryChargerState changes trigger a recompute; other property changes
        /// are ignored.
        /// </summary>
        private void InstrumentProperty_Changed(object sender, PropertyChangedEventArgs e)
        {
            var instrument = sender as HearingInstrument;

            if (e.PropertyName == nameof(HearingInstrument.State) ||
                e.PropertyName == nameof(HearingInstrument.BatteryChargerState))
            {
                UpdateConnectionState();
                return;
            }
        }

        /// <summary>
        /// A null result, which means no case in GetConnectionState matched, keeps the previous
        /// ConnectionState.
        /// </summary>
        private void UpdateConnectionState()
        {
            var state = GetConnectionState();

            if (state != null)
            {
                ConnectionState = state.Value;
            }
        }

        /// <summary>
        /// A single-sided fitting maps the fitted instrument's state directly, while a pair
        /// combines both states through the table below. In both branches, a side connected while
        /// charging takes precedence and gives Charging. Null comes back when nothing matches, for
        /// example a single fitted instrument in NotUsed or any state other than the four listed.
        /// </summary>
        private ConnectionState? GetConnectionState()
        {
            ConnectionState? state = null;

            LogUtils.SdkLog(this, $"FittingConfiguration: {FittingConfiguration}");

            if (FittingConfiguration != HearingSystemFittingConfiguration.Pair)
            {
                IHearingInstrument instrumentFitted;

                // Any configuration other than SingleLeft that reaches here is SingleRight, since
                // Pair takes the other branch.
                if (FittingConfiguration == HearingSystemFittingConfiguration.SingleLeft)
                {
                    instrumentFitted = HearingSystem.HILeft;
                }
                else
                {
                    instrumentFitted = HearingSystem.HIRight;
                }

                LogUtils.SdkLog(this, $"instrument {instrumentFitted.Side} : {instrumentFitted.State} BatteryChargerState: {instrumentFitted.BatteryChargerState}");

                // Checked before the state switch, so charging overrides Connected or any other
                // instrument state.
                if (instrumentFitted.IsConnectedWhileCharging())
                {
                    return ConnectionState.Charging;
                }

                // Each state maps one step along: Paired gives Connecting, Connecting gives Found
                // and Connected gives Connected. NotUsed matches no case and falls through to
                // null.
                switch (instrumentFitted.State)
                {
                    case HearingInstrumentState.Paired:
                        {
                            return ConnectionState.Connecting;
                        }
                    case HearingInstrumentState.Connecting:
                        {
                            return ConnectionState.Found;
                        }
                    // Connected counts as fully Connected, while Connecting alone only means Found.
                    case HearingInstrumentState.Connected:
                        {
                            return ConnectionState.Connected;
                        }
                }
            }
            else
            {
                var leftInstrument = HearingSystem.HILeft;
                var rightInstrument = HearingSystem.HIRight;

                LogUtils.SdkLog(this, $"instrument {leftInstrument.Side} : {leftInstrument.State} BatteryChargerState: {leftInstrument.BatteryChargerState}");
                LogUtils.SdkLog(this, $"instrument {rightInstrument.Side} : {rightInstrument.State} BatteryChargerState: {rightInstrument.BatteryChargerState}");

                // Either side charging is enough for Charging, before the left and right states
                // are compared.
                if (leftInstrument.IsConnectedWhileCharging() || rightInstrument.IsConnectedWhileCharging())
                {
                    return ConnectionState.Charging;
                }

                // Binaural table: left state picks the row, right state the column. For example,
                // left Connected and right Paired gives ConnectionLost, but left Paired and
                // right Connected gives PartiallyConnected.
                switch (leftInstrument.State)
                {
                    // With the left side unused, the result follows the right side alone, as in a
                    // single fitting; both unused gives Unknown.
                    case HearingInstrumentState.NotUsed:
                        {
                            switch (rightInstrument.State)
                            {
                                case HearingInstrumentState.NotUsed:
                                    {
                                        return ConnectionState.Unknown;
                                    }
                                case HearingInstrumentState.Paired:
                                    {
                                        return ConnectionState.Connecting;
                                    }
                                case HearingInstrumentState.Connecting:
                                    {
                                        return ConnectionState.Found;
                                    }
                                case HearingInstrumentState.Connected:
                                    {
                                        return ConnectionState.Connected;
                                    }
                            }
                            break;
                        }
                    // Left Paired reads as Connecting unless the right side is further along:
                    // right Connecting gives Found and right Connected gives PartiallyConnected.
                    case HearingInstrumentState.Paired:
                        {
                            switch (rightInstrument.State)
                            {
                                case HearingInstrumentState.NotUsed:
                                    {
                                        return ConnectionState.Connecting;
                                    }
                                case HearingInstrumentState.Paired:
                                    {
                                        return ConnectionState.Connecting;
                                    }
                                case HearingInstrumentState.Connecting:
                                    {
                                        return ConnectionState.Found;
                                    }
                                case HearingInstrumentState.Connected:
                                    {
                                        return ConnectionState.PartiallyConnected;
                                    }
                            }
                            break;
                        }
                    // A left side in Connecting gives Found whatever the right state is.
                    case HearingInstrumentState.Connecting:
                        {
                            switch (rightInstrument.State)
                            {
                                case HearingInstrumentState.NotUsed:
                                    {
                                        return ConnectionState.Found;
                                    }
                                case HearingInstrumentState.Paired:
                                    {
                                        return ConnectionState.Found;
                                    }
                                case HearingInstrumentState.Connecting:
                                    {
                                        return ConnectionState.Found;
                                    }
                                case HearingInstrumentState.Connected:
                                    {
                                        return ConnectionState.Found;
                                    }
                            }
                            break;
                        }
                    // Left Connected with the right side unused or connected gives Connected.
                    // Right Connecting gives Found, and only right Paired gives ConnectionLost.
                    case HearingInstrumentState.Connected:
                        {
                            switch (rightInstrument.State)
                            {
                                case HearingInstrumentState.NotUsed:
                                    {
                                        return ConnectionState.Connected;
                                    }
                                case HearingInstrumentState.Paired:
                                    {
                                        return ConnectionState.ConnectionLost;
                                    }
                                case HearingInstrumentState.Connecting:
                                    {
                                        return ConnectionState.Found;
                                    }
                                case HearingInstrumentState.Connected:
                                    {
                                        return ConnectionState.Connected;
                                    }
                            }
                            break;
                        }
                    // Left states other than the four handled above fall through with state still
                    // null.
                    default:
                        {
                            break;
                        }
                }
            }

            // state is not assigned after its declaration, so every path that reaches here returns
            // null.
            return state;
        }


        /// <summary>
        /// FittingConfiguration reads both of these properties on each access.
        /// </summary>
        public bool HasLeft => HearingSystem.HasLeft();

        public bool HasRight => HearingSystem.HasRight();

        /// <summary>
        /// Exactly one side present gives SingleLeft or SingleRight; both sides or neither count as
        /// Pair.
        /// </summary>
        private HearingSystemFittingConfiguration FittingConfiguration
        {
            get
            {
                var fittingConfiguration = HearingSystemFittingConfiguration.Pair;

                // Example: left present and right absent makes the XOR true and gives SingleLeft.
                // Both present makes it false and keeps Pair.
                if (HasLeft ^ HasRight)
                {
                    if (HasLeft)
                    {
                        fittingConfiguration = HearingSystemFittingConfiguration.SingleLeft;
                    }
                    else
                    {
                        fittingConfiguration = HearingSystemFittingConfiguration.SingleRight;
                    }
                }

                return fittingConfiguration;
            }
        }
    }
}
