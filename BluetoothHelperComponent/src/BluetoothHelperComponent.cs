using System;
using Android.Bluetooth;
using Android.Content;

// Android side of bluetooth state monitoring
namespace BluetoothHelperComponent
{
    public enum BluetoothHelperState
    {
        Unknown,
        Resetting,
        Unsupported,
        Unauthorized,
        PoweredOff,
        PoweredOn,
        // The app's screens name the same states in their own words.
        ApplicationStateUnknown = Unknown,
        ApplicationPoweringUp = Resetting,
        BluetoothCapabilityNotPresent = Unsupported,
        ApplicationNotAuthorizedForBluetoothUse = Unauthorized,
        BluetoothHardwareIsOff = PoweredOff,
        BluetoothHelperStateNotPoweredOn = PoweredOff,
        Disabled = PoweredOff,
        BluetoothSearching = PoweredOff,
        ApplicationStateReady = PoweredOn,
        BluetoothHelperStatePoweredOn = PoweredOn,
        Enabled = PoweredOn,
        On = PoweredOn,
        BluetoothIsOnNotScanning = PoweredOn,
        SuccessfullyConnected = PoweredOn,
        // States the Android helper never reports.
        NotInitialized,
        CoreBluetoothIssue,
        DeviceConnectedBondBlocking
    }

    // The state of authorization for Bluetooth usage for this app
    public enum BluetoothHelperAuthorization
    {
        NotDetermined,
        AllowedAlways,
        Denied,
        Restricted,
        Unknown = NotDetermined,
        Granted = AllowedAlways
    };

    // This is the interface shared in the cross platform code
    public interface IBluetoothHelper
    {
        event Action<BluetoothHelperState> BluetoothHelperStateChanged;

        // Start monitoring bluetooth state
        void StartMonitoringState();

        // Return the current state of bluetooth - accurate after you begin monitoring
        BluetoothHelperState CurrentState { get; }

        // Return the current state of authorization - accurate after you begin monitoring
        BluetoothHelperAuthorization Authorization { get; }
    }
    
    // Implementation of monitoring bluetooth state, exposed as a singleton
    public class BluetoothHelper : IBluetoothHelper
    {
        /// <summary>
        /// Lazy makes first-time construction thread-safe, so the receiver is registered once per
        /// process through Instance; the public constructor can still register more.
        /// </summary>
        private static readonly Lazy<BluetoothHelper> lazy = new Lazy<BluetoothHelper>(() => new BluetoothHelper());
        public static BluetoothHelper Instance { get { return lazy.Value; } }

        private BluetoothAdapter BluetoothAdapter;
        
        [BroadcastReceiver(Enabled = true, Exported = false)]
        public class BluetoothBroadcastReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                string action = intent.Action;
                
                Android.OS.Bundle extras = intent.Extras;

                // A broadcast without extras carries no state to map, so it is dropped without
                // raising the event.
                if (extras is null)
                    return;

                switch (action)
                {
                    case BluetoothAdapter.ActionStateChanged:
                        // ExtraState carries the adapter's new power state as an int; it is cast
                        // to the State enum so it can be mapped like the polled value.
                        State state = (State)extras.GetInt(BluetoothAdapter.ExtraState);
                        BluetoothHelperState helperState = BluetoothHelper.HelperStateFromCentralState(state);

                        // The handler is reached through the singleton, so a broadcast that
                        // arrives before Instance is first read will create the helper here, which
                        // registers the receiver as part of that construction.
                        BluetoothHelper.Instance.BluetoothHelperStateChanged?.Invoke(helperState);
                        break;
                    default:
                        break;
                }
            }
        }
        
        // Receiver used for changes for bluetooth power state
        private BroadcastReceiver BroadcastReceiver = new BluetoothBroadcastReceiver();

        // Constructor to set up our receiver for state change
        public BluetoothHelper()
        {
            // Only ActionStateChanged is subscribed, so the default branch in OnReceive is reached
            // only if another action is matched by the same receiver.
            IntentFilter stateIntentFilter = new IntentFilter(BluetoothAdapter.ActionStateChanged);

            // Register our receiver with the application context
            Android.App.Application.Context.RegisterReceiver(BroadcastReceiver, stateIntentFilter);

            // Start monitoring right away since we can't have states changing, and we want to know when we set up the receiver what the state is
            StartMonitoringState();
        }

        public void StartMonitoringState()
        {
            // DefaultAdapter is null on devices without the radio; CurrentState then reports
            // Unsupported.
            BluetoothAdapter = BluetoothAdapter.DefaultAdapter;
        }

        private static BluetoothHelperState HelperStateFromCentralState(State state)
        {
            BluetoothHelperState helperState = BluetoothHelperState.Unknown;
            
            switch (state)
            {
                case State.Off:
                    helperState = BluetoothHelperState.PoweredOff;
                    break;

                case State.On:
                    helperState = BluetoothHelperState.PoweredOn;
                    break;

                // Transitional states such as turning on or turning off have no helper equivalent
                // and report Unknown, so subscribers may see Unknown between PoweredOff and
                // PoweredOn.
                default:
                    helperState = BluetoothHelperState.Unknown;
                    break;
            }

            return helperState;
        }

        // The current bluetooth state, on or off
        public BluetoothHelperState CurrentState
        {
            get
            {
                // If somehow we fail to get an adapter, bluetooth is unsupported
                if ( BluetoothAdapter != null )
                    return HelperStateFromCentralState(BluetoothAdapter.State);
                else
                    return BluetoothHelperState.Unsupported;
            }
        }
        
        // The state of authorization for Bluetooth usage for this app - always fine on Android
        public BluetoothHelperAuthorization Authorization
        {
            get
            {
                // Constant value, so it does not depend on StartMonitoringState having been
                // called.
                return BluetoothHelperAuthorization.AllowedAlways;
            }
        }

        // Delegate used to indicate a change in state
        public event Action<BluetoothHelperState> BluetoothHelperStateChanged;
    }
}
