/*
 * Responds to connection-state events from the BLE adapter by reconnecting and re-pairing the
 * paired devices and switching the configured AppMode between Talrotro and Acoustic. Each change
 * is reported to every resolved IBleConnectionCallback. ReconnectHis asks the adapter to reconnect
 * the stored addresses and then subscribes ConnectionStateChanged, which dispatches RF connect, RF
 * disconnect and Bluetooth off/on to their handlers. Connect events lead to IntiatePairing, which
 * counts down _retryCount (set in RfModeConnected), while _isPairing stops further connect events
 * from starting a second pairing. The disconnect and Bluetooth-off handlers share _lockObject and
 * save active program info and call StopAad before falling back to Acoustic.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac;
using BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo;
using BluetoothLE.Core.BusinessLayer.Manager;
using BluetoothLE.Core.BusinessLayer.PairingManager;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DBManager;
using Foundation.Core.BusinessLayer.Logger;
using Foundation.Core.BusinessLayer.Utilities;
using Plugin.BLE.Abstractions.Contracts;

namespace BluetoothLE.Core.BusinessLayer.Communication{public class BleConnectionManager:IBleConnectionManager{private const int ConnectionTimeout=20000;
private const string LogTag="BleConnectionManager";
/// <summary>
/// Retry delay for TryReconnection in the foreground; the same 2 s is also the settling delay in
/// BluetoothTurnedOn.
/// </summary>
private const int ForegroundReconnectionTimerInterval=2000;
/// <summary>
/// Longer retry delay, used when TryReconnection runs in the background.
/// </summary>
private const int BackgroundReconnectionTimerInterval=5000;
private readonly IAadManager _aadManager;
private readonly IActiveProgramInfoManager _activeProgramInfoManager;
private readonly Lazy<IBleAdapter> _bleAdapterObj;
private readonly IBleNotificationManager _bleNotificationManager;
private readonly IBlePairingManager _blePairingManager;
private readonly IFoundationConfigurationManager _configurationManager;
private readonly PairedHis _pairedHis;
private IAndroidPairingManager _androidPairingManager;
private IEnumerable<IBleConnectionCallback> _bleConnectionCallbacks;
private bool _isPairing;
private readonly object _lockObject=new object();
private int _retryCount;
private ITimer _timer;
public BleConnectionManager(Lazy<IBleAdapter> bleAdapter,PairedHis pairedHis,IBlePairingManager blePairingManager,IFoundationConfigurationManager configurationManager,IAadManager aadManager,IActiveProgramInfoManager activeProgramInfoManager,IBleNotificationManager bleNotificationManager){
_bleAdapterObj=bleAdapter;
_blePairingManager=blePairingManager;
_pairedHis=pairedHis;
_configurationManager=configurationManager;
_aadManager=aadManager;
_activeProgramInfoManager=activeProgramInfoManager;
_bleNotificationManager=bleNotificationManager;
ResolveContainerObjects();
}

/// <summary>
/// Reads the lazy adapter on every access. If creating it throws, the exception is logged and null
/// is returned to the caller.
/// </summary>
private IBleAdapter _bleAdapter{get{try{return _bleAdapterObj.Value;
}catch(Exception ex){Log.Exception(ex);
return null;
}}}


/// <summary>
/// Acts only when isRegistrationRequired is true, replacing whatever handler the adapter held with
/// ConnectionStateChanged.
/// </summary>
public void RegisterConnectionChanges(IList<IDevice> connectedHis=null,bool isRegistrationRequired=false){
if(isRegistrationRequired){
_bleAdapter.UnRegisterConnectionState();
_bleAdapter.RegisterConnectionState(ConnectionStateChanged);
}}


public void UnRegisterConnectionChanges(){
_bleAdapter.UnRegisterConnectionState();
}

public void ReconnectHis(){
// Left is handled by its own if, while Right and Both form a separate chain, so exactly one branch
// runs for those three sides and none runs for others. An unparsable stored address leaves
// Guid.Empty, which is still passed to Reconnect. Registration follows the reconnect requests; an
// exception skips it and is only logged.
try{if(_configurationManager.PairedHiSide==EnumEarSide.Left){
var rfLeft=Guid.Empty;
Guid.TryParse(_configurationManager.RfAddressLeft,out rfLeft);
_bleAdapter.Reconnect(rfLeft);
}if(EnumEarSide.Right==_configurationManager.PairedHiSide){
var rfRight=Guid.Empty;
Guid.TryParse(_configurationManager.RfAddressRight,out rfRight);
_bleAdapter.Reconnect(rfRight);
}else if(EnumEarSide.Both==_configurationManager.PairedHiSide){
var rfLeft=Guid.Empty;
Guid.TryParse(_configurationManager.RfAddressLeft,out rfLeft);
var rfRight=Guid.Empty;
Guid.TryParse(_configurationManager.RfAddressRight,out rfRight);
_bleAdapter.Reconnect(rfLeft);
_bleAdapter.Reconnect(rfRight);
}RegisterConnectionChanges(isRegistrationRequired:true);
}catch(Exception ex){Log.Exception(ex);
}}

/// <summary>
/// States other than the four listed are ignored.
/// </summary>
private void ConnectionStateChanged(IDevice hi,EnumBleConnectionState connectionState){
switch(connectionState){
case EnumBleConnectionState.RfModeConnected:
RfModeConnected(hi);
break;
case EnumBleConnectionState.RfModeDisconnected:
RfDisconneted(hi);
break;
case EnumBleConnectionState.BluetoothTurnedOff:
BluetoothTurnedOff();
break;
case EnumBleConnectionState.BluetoothTurnedOn:
BluetoothTurnedOn();
break;}
}

/// <summary>
/// Runs only in Acoustic mode, with the device flagged as in RF state and Bluetooth on. The
/// foreground and background branches differ only in log text and retry interval (2 s vs 5 s).
/// Success switches to Talrotro, starts AAD and reports RfModeConnected. A firmware validation
/// failure is reported without a retry. Any other status restores Acoustic if acoustic pairing was
/// done and reschedules this method on the timer.
/// </summary>
private async void TryReconnection(){
if(EnumAppMode.Acoustic==_configurationManager.AppMode&&_configurationManager.IsHiInRfState&&_bleAdapter.GetBleState()){
if(AppData.AppState==EnumAppState.Foreground){
var pairingstatus=await _blePairingManager.Pair();
Log.Message(string.Format("{0} Foreground Reconnection : {1}",LogTag,pairingstatus));
if(EnumBlePairingStatus.PairingSuccess==pairingstatus){
_configurationManager.AppMode=EnumAppMode.Talrotro;
var exectuteConnectionState=EnumBleConnectionState.RfModeConnected;
_aadManager.StartAad();
NotifyConnectionChangeToUi(exectuteConnectionState);
Log.Message(string.Format("{0} Foreground Reconnection is successful",LogTag));

}else if(EnumBlePairingStatus.FirmwareValidationFailed==pairingstatus){
NotifyConnectionChangeToUi(EnumBleConnectionState.FirmwareUpdatReconnectionFailed);
}else{
if(_configurationManager.IsAcousticPairingDone){
_configurationManager.AppMode=EnumAppMode.Acoustic;
}Log.Message(string.Format("{0} Foreground Reconnection failed : {1}",LogTag,pairingstatus));
Log.Message(string.Format("{0}",LogTag)+"Please make sure both HIs are CONNECTED in iOS SETTINGS, in case of  a binaural pair.");
_timer.StartTimer(ForegroundReconnectionTimerInterval,TryReconnection);
}}else if(EnumAppState.Background==AppData.AppState){
var pairingstatus=await _blePairingManager.Pair();
Log.Message(string.Format("{0} Background Reconnection : {1}",LogTag,pairingstatus));
if(EnumBlePairingStatus.PairingSuccess==pairingstatus){
_configurationManager.AppMode=EnumAppMode.Talrotro;
var exectuteConnectionState=EnumBleConnectionState.RfModeConnected;
_aadManager.StartAad();
NotifyConnectionChangeToUi(exectuteConnectionState);
Log.Message(string.Format("{0} Background Reconnection is successful",LogTag));

}else if(EnumBlePairingStatus.FirmwareValidationFailed==pairingstatus){
NotifyConnectionChangeToUi(EnumBleConnectionState.FirmwareUpdatReconnectionFailed);
}else{
if(_configurationManager.IsAcousticPairingDone){
_configurationManager.AppMode=EnumAppMode.Acoustic;
}Log.Message(string.Format("{0} Background Reconnection failed",LogTag));
_timer.StartTimer(BackgroundReconnectionTimerInterval,TryReconnection);
}}}}


private void BluetoothTurnedOff(){
// Cleared before the lock is taken, so a later RfModeConnected is not ignored as an ongoing
// pairing.
_isPairing=false;
lock(_lockObject){
// Teardown applies only when RF mode was active. Program info is saved only when non-empty, and on
// iOS the devices are also disconnected.
if(EnumAppMode.Talrotro==_configurationManager.AppMode){
_bleNotificationManager.UnRegisterNotifications();
var activeProgramInfo=_activeProgramInfoManager.GetLatestActiveProgramInfo();
if(activeProgramInfo!=null&&activeProgramInfo.Count>0){
_activeProgramInfoManager.SaveActiveProgramInfo(activeProgramInfo);
}_aadManager.StopAad();
if(EnumPlatform.iOS==AppData.ApplicationPlatform){
DisconnectHis();
}if(_configurationManager.IsAcousticPairingDone){
_configurationManager.AppMode=EnumAppMode.Acoustic;
NotifyConnectionChangeToUi(EnumBleConnectionState.AcousticModeFallback);
}}}}


private void DisconnectHis(){
if(_pairedHis.LeftHi!=null){
_bleAdapter.Disconnect(_pairedHis.LeftHi);
}if(_pairedHis.RightHi!=null){
_bleAdapter.Disconnect(_pairedHis.RightHi);
}}

private async void BluetoothTurnedOn(){
// Skipped when no mode is configured. After the 2 s wait the method continues on a pool thread
// because of ConfigureAwait(false).
if(_configurationManager.AppMode!=EnumAppMode.None){
await Task.Delay(ForegroundReconnectionTimerInterval).ConfigureAwait(false);
try{if(EnumPlatform.iOS==AppData.ApplicationPlatform){
var isConnected=false;
// Binaural results are ORed, so one successful side counts as connected; a monaural pair connects
// only the side matching PairedHiSide. If nothing connected, ReconnectHis falls back to
// address-based reconnection.
if(_configurationManager.IsBinuaralPairing){
if(_pairedHis.LeftHi!=null){
isConnected=await _bleAdapter.Connect(_pairedHis.LeftHi);
}if(_pairedHis.RightHi!=null){
isConnected|=await _bleAdapter.Connect(_pairedHis.RightHi);
}}else{
if(_configurationManager.PairedHiSide==EnumEarSide.Left&&_pairedHis.LeftHi!=null){
isConnected=await _bleAdapter.Connect(_pairedHis.LeftHi);
}if(EnumEarSide.Right==_configurationManager.PairedHiSide&&_pairedHis.RightHi!=null){
isConnected=await _bleAdapter.Connect(_pairedHis.RightHi);
}}if(!isConnected) ReconnectHis();

}else{
// Non-iOS platforms go straight to pairing; the returned task is not awaited.
IntiatePairing();
}}catch(Exception ex){Log.Exception(ex);
}}}


private void RfDisconneted(IDevice hi){
lock(_lockObject){
Log.Message(string.Format("{0} RfModeDisconnected",LogTag));
if(_configurationManager.AppMode!=EnumAppMode.None){
var side=EnumEarSide.None;
// For a binaural pair, losing one side also disconnects the other, and the side that dropped is
// kept for the notification below. A device matching neither side leaves side as None.
if(_configurationManager.IsBinuaralPairing){
if(hi.Equals(_pairedHis.LeftHi)){
side=EnumEarSide.Left;
_bleAdapter.Disconnect(_pairedHis.RightHi);
}else if(hi.Equals(_pairedHis.RightHi)){
side=EnumEarSide.Right;
_bleAdapter.Disconnect(_pairedHis.LeftHi);
}}if(EnumAppMode.Talrotro==_configurationManager.AppMode){
_bleNotificationManager.UnRegisterNotifications();
var activeProgramInfo=_activeProgramInfoManager.GetLatestActiveProgramInfo();
if(activeProgramInfo!=null&&activeProgramInfo.Count>0){
_activeProgramInfoManager.SaveActiveProgramInfo(activeProgramInfo);
}_aadManager.StopAad();
if(_configurationManager.IsAcousticPairingDone){
_configurationManager.AppMode=EnumAppMode.Acoustic;
NotifyConnectionChangeToUi(EnumBleConnectionState.AcousticModeFallback);
}if(_bleAdapter.GetBleState()&&_configurationManager.IsHiInRfState&&EnumEarSide.None!=side){
if(side==EnumEarSide.Left){
NotifyConnectionChangeToUi(EnumBleConnectionState.LeftHiDisconnected);

}else if(EnumEarSide.Right==side){
NotifyConnectionChangeToUi(EnumBleConnectionState.RightHiDisconnected);

}}}if(EnumPlatform.iOS==AppData.ApplicationPlatform){
try{if(_configurationManager.IsBinuaralPairing){
if(_pairedHis.LeftHi!=null){
_bleAdapter.Connect(_pairedHis.LeftHi);
}if(_pairedHis.RightHi!=null){
_bleAdapter.Connect(_pairedHis.RightHi);
}}else if(hi!=null){
_bleAdapter.Connect(hi);
}


}catch(Exception ex){Log.Exception(ex);
}}}}}


private void RfModeConnected(IDevice hi){
// Resets the budget that IntiatePairing counts down; this also affects a loop that is already
// running.
_retryCount=3;
Log.Message(string.Format("{0} RfModeConnected",LogTag));
Log.Message(string.Format("{0}  isPairing flag at RfModeConnected: {1}",LogTag,_isPairing));
// While a pairing is running, further connect events only log.
if(!_isPairing){
NotifyConnectionChangeToUi(EnumBleConnectionState.OnHiReConnected);
var connectedHis=_bleAdapter.GetConnectedDevices();
// On Android, a binaural pair needs two connected devices before pairing. With one, the partner of
// the device that connected (matched by comparing its Id string to the stored addresses) is
// connected, so a later event can find both. A monaural pair pairs when exactly one is connected.
// A null device list does nothing here.
if(AppData.ApplicationPlatform==EnumPlatform.Android){
if(connectedHis!=null){
if(_configurationManager.IsBinuaralPairing){
if(2==connectedHis.Count){
IntiatePairing();
}else{
try{if(hi.Id.ToString().Equals(_configurationManager.RfAddressLeft)){
Connect(_pairedHis.RightHi);

}else if(hi.Id.ToString().Equals(_configurationManager.RfAddressRight)){
Connect(_pairedHis.LeftHi);
}


}catch(Exception ex){Log.Exception(ex);
}}}else if(1==connectedHis.Count){
IntiatePairing();

}}
}else{
// Other platforms don't connect the partner: a binaural pair must already show two devices and a
// monaural one exactly one, otherwise OnHiReConnectionFailed is reported.
if(connectedHis!=null&&connectedHis.Count>0){
var count=connectedHis.Count;
if(_configurationManager.IsBinuaralPairing){
if(2==count){
IntiatePairing();
}else{
Log.Message(string.Format("{0} 1. RfModeConnected - OnHiReConnectionFailed",LogTag));
NotifyConnectionChangeToUi(EnumBleConnectionState.OnHiReConnectionFailed);
}}else if(!_configurationManager.IsBinuaralPairing&&1==count){
IntiatePairing();

}else{
Log.Message(string.Format("{0} 1. RfModeConnected - OnHiReConnectionFailed",LogTag));
NotifyConnectionChangeToUi(EnumBleConnectionState.OnHiReConnectionFailed);
}}else{
Log.Message(string.Format("{0} 2. RfModeConnected - OnHiReConnectionFailed",LogTag));
NotifyConnectionChangeToUi(EnumBleConnectionState.OnHiReConnectionFailed);


}}}}



/// <summary>
/// Waits up to ConnectionTimeout (20 s). A false result is logged with the device name and reported
/// as a failed reconnection.
/// </summary>
private async void Connect(IDevice device){
try{var isConnected=await _bleAdapter.ConnectWithTimeout(device,ConnectionTimeout,true);
if(!isConnected){
Log.Error(string.Format("Connection with {0} failed",device.Name));
NotifyConnectionChangeToUi(EnumBleConnectionState.OnHiReConnectionFailed);
}}catch(Exception ex){Log.Exception(ex);
}}




/// <summary>
/// Up to _retryCount attempts, 1.5 s apart, counted down from the 3 set in RfModeConnected. Stops
/// early once another path has switched AppMode to Talrotro. _isPairing is cleared on every exit so
/// later connect events are handled again.
/// </summary>
private async Task IntiatePairing(){
// Set before the first await, so RfModeConnected events that arrive during pairing are ignored.
_isPairing=true;
EnumBlePairingStatus pairingStatus;
// As a do-while, at least one attempt runs even if _retryCount is 0, its value before any
// RfModeConnected, and it is then left at -1. Trace from 3: attempt, 2; attempt, 1; attempt, 0;
// the loop ends after three attempts.
do{if(EnumAppMode.Talrotro==_configurationManager.AppMode){
_isPairing=false;
return;
}try{pairingStatus=await _blePairingManager.Pair(new List<IDevice>{_pairedHis.LeftHi,_pairedHis.RightHi});
}catch(Exception ex){Log.Exception(ex);
_isPairing=false;
return;
}
if(EnumBlePairingStatus.PairingSuccess==pairingStatus){
_configurationManager.AppMode=EnumAppMode.Talrotro;
NotifyConnectionChangeToUi(EnumBleConnectionState.RfModeConnected);
_isPairing=false;
return;
}if(EnumBlePairingStatus.FirmwareValidationFailed==pairingStatus){
NotifyConnectionChangeToUi(EnumBleConnectionState.FirmwareUpdatReconnectionFailed);
_isPairing=false;
return;
}if(EnumBlePairingStatus.PairingInProgress!=pairingStatus){
NotifyConnectionChangeToUi(EnumBleConnectionState.OnHiReConnectionFailed);
}await Task.Delay(1500).ConfigureAwait(false);
_retryCount--;
}while(EnumBlePairingStatus.PairingSuccess!=pairingStatus&&_retryCount>0&&EnumAppMode.Talrotro!=_configurationManager.AppMode);
// After the loop, a final in-progress status is reported as a failure; any other outcome falls
// back to Acoustic when acoustic pairing is done.
if(EnumBlePairingStatus.PairingInProgress==pairingStatus){
NotifyConnectionChangeToUi(EnumBleConnectionState.OnHiReConnectionFailed);
}else if(_configurationManager.IsAcousticPairingDone){
_configurationManager.AppMode=EnumAppMode.Acoustic;
}_isPairing=false;
}

private void NotifyConnectionChangeToUi(EnumBleConnectionState connectionState){
// With no callbacks resolved this does nothing. Callbacks run synchronously, in resolution order,
// on the calling thread.
if(_bleConnectionCallbacks!=null){
foreach(var connectionCallback in _bleConnectionCallbacks){
connectionCallback.ConnectionChanged(connectionState);
}}}



private void ResolveContainerObjects(){
// Both registrations are optional. Resolving IEnumerable returns every registered
// IBleConnectionCallback, and the scope is disposed when this method returns.
using(var scope=AutofacContainer.IoCContainer.BeginLifetimeScope()){
if(scope.IsRegistered<IAndroidPairingManager>()){
_androidPairingManager=scope.Resolve<IAndroidPairingManager>();
}if(scope.IsRegistered<IBleConnectionCallback>()){
_bleConnectionCallbacks=scope.Resolve<IEnumerable<IBleConnectionCallback>>();
}}}}}
