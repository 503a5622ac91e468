// Stand-in for the vendor's Java SDK, package com.norlebex.mobilesdk.chiavenna: the API that
// ComNorlebexMobilesdkMenaggio binds -- the factory Norlebex, SdkApi with its discovery, pairing and paired-device types,
// RemoteControl with its listener, programs and data logging, and the Java enums. It is Java code
// written in .NET: Java names, so that the Android stand-in's JNI runtime finds each member by its
// class, name and signature. The implementation is in Internal.cs.
using Android.Content;
using Android.OS;

namespace Com.Norlebex.Mobilesdk.Chiavenna
{
    /// <summary>A constant of a Java enum: Java's toString gives its name.</summary>
    public abstract class JavaEnum
    {
        readonly string constant;
        protected JavaEnum(string constant) { this.constant = constant; }
        /// <summary>
        /// Java's toString on an enum constant gives its name, as here, but a Java enum also has
        /// name(), ordinal(), compareTo() and the static values() and valueOf(); this stub gives
        /// none of them, only toString.
        /// </summary>
        public override string ToString() => constant;
    }

    public sealed class HDSide : JavaEnum
    {
        public static readonly HDSide Left = new HDSide("Left");
        public static readonly HDSide Right = new HDSide("Right");
        HDSide(string name) : base(name) { }
    }

    public sealed class HdConnectionState : JavaEnum
    {
        public static readonly HdConnectionState DISCONNECTED = new HdConnectionState("DISCONNECTED");
        public static readonly HdConnectionState CONNECTING = new HdConnectionState("CONNECTING");
        public static readonly HdConnectionState CONNECTED = new HdConnectionState("CONNECTED");
        HdConnectionState(string name) : base(name) { }
    }

    public sealed class ConnectionFailureReason : JavaEnum
    {
        public static readonly ConnectionFailureReason NoFailure = new ConnectionFailureReason("NoFailure");
        public static readonly ConnectionFailureReason Failed = new ConnectionFailureReason("Failed");
        public static readonly ConnectionFailureReason PairingLost = new ConnectionFailureReason("PairingLost");
        ConnectionFailureReason(string name) : base(name) { }
    }

    public sealed class DisconnectReason : JavaEnum
    {
        public static readonly DisconnectReason RemoteTerminated = new DisconnectReason("RemoteTerminated");
        public static readonly DisconnectReason LocalTerminated = new DisconnectReason("LocalTerminated");
        DisconnectReason(string name) : base(name) { }
    }

    public sealed class PairingFailedReason : JavaEnum
    {
        public static readonly PairingFailedReason OperationTimeout = new PairingFailedReason("OperationTimeout");
        public static readonly PairingFailedReason RemoteNotPairable = new PairingFailedReason("RemoteNotPairable");
        public static readonly PairingFailedReason ConnectionFailed = new PairingFailedReason("ConnectionFailed");
        PairingFailedReason(string name) : base(name) { }
    }

    public sealed class RemoteControlReadoutResult : JavaEnum
    {
        public static readonly RemoteControlReadoutResult Success = new RemoteControlReadoutResult("Success");
        public static readonly RemoteControlReadoutResult Error = new RemoteControlReadoutResult("Error");
        public static readonly RemoteControlReadoutResult ObjectsNotSupported = new RemoteControlReadoutResult("ObjectsNotSupported");
        RemoteControlReadoutResult(string name) : base(name) { }
    }

    public class Norlebex
    {
        /// <summary>The SDK, created once; with the whitelist it only sees Norlebex hearing aids.</summary>
        public static SdkApi getSdkApi(Context context, Handler handler, Java.Lang.Boolean useWhiteList)
            => Internal.SdkApiImpl.get(context, handler, useWhiteList);
    }

    public interface SdkApi
    {
        bool isDiscoveryRunning();
        bool isPairingInProcess();
        System.Collections.IList getPairedDevices();
        void startDiscovery(DiscoveryCallback callback);
        void stopDiscovery();
        bool isBinauralSystem(DiscoveryResult resultA, DiscoveryResult resultB);
        void startPairing(DiscoveryResult result, PairingCallback callback);
        void abortPairing();
        void removeAllPairings();
        RemoteControl createRemoteControl(RemoteControl.Listener listener, PairedDeviceInfo leftDevice, PairedDeviceInfo rightDevice);

        public interface DiscoveryCallback
        {
            void onDeviceDiscovered(DiscoveryResult result);
        }

        public interface DiscoveryResult
        {
            string getSerialNumber();
            HDSide getSide();
            string getBluetoothName();
            bool hasContra();
        }

        public interface PairingCallback
        {
            void onPairingSuccess(PairedDeviceInfo deviceInfo);
            void onPairingFailed(PairingFailedReason reason);
            void onPairingAborted();
        }

        public interface PairedDeviceInfo
        {
            string getSerialNumber();
            HDSide getSide();
            string getBluetoothName();
            string getProductId();
            int getPrivateLabel();
            string getDeviceLabel();
        }
    }

    public interface RemoteControl
    {
        HdConnectionState getConnectionState(HDSide side);
        void connect(HDSide side);
        void disconnect(HDSide side);
        void dispose();
        int getVolumeMin();
        int getVolumeMax();
        int getVolume(HDSide side);
        void setVolumeOnSide(HDSide side, int volume);
        bool getMicAttenuation(HDSide side);
        void setMicAttenuationOnSide(HDSide side, bool attenuated);
        int getChargePercent(HDSide side);
        bool getIsCharging(HDSide side);
        bool isRechargeable(HDSide side);
        System.Collections.IList getProgramsOnToggle();
        Program getActiveProgram();
        void activateProgram(Program program);
        RemoteControlReadoutResult readDataLogging(HDSide side, DataLoggingCallback callback);

        public interface Listener
        {
            void onConnectCompleted(HDSide side, ConnectionFailureReason reason);
            void onConnectionClosed(HDSide side, DisconnectReason reason);
            void onHearingSystemStateChanged();
            void onChargePercentChanged(HDSide side, sbyte chargePercent);
        }

        public interface Program
        {
            int getIndex();
            int getProgramType();
            bool hasAmbientBalance();
        }

        public interface DataLogging
        {
            bool isEnabled();
            Java.Util.Date getLastLoggingResetTime();
            int getSecondsOfOperationSinceLastLoggingReset();
        }

        public interface DataLoggingCallback
        {
            void onDataLoggingRead(HDSide side, DataLogging dataLogging);
        }
    }
}
