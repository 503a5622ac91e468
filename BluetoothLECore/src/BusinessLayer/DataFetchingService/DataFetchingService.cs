/*
 * Reads two fixed-size blocks, the config file and Fb4H data, from an HI over BLE by requesting
 * numbered frames one at a time and reassembling their notifications. ReadConfigFile and
 * ReadFb4HData set shared instance fields (frame count, valid byte count, file type, ear side),
 * arm a 120-second cancellation timer, and await ReadDataFromHi. ReadDataFromHi requests frame 0
 * and returns a TaskCompletionSource task. Each notification handler accepts only the frame whose
 * index equals _frameToBeCollected, appends its payload and requests the next frame, until the
 * last frame completes the task with the buffer cut to the valid byte count. All read state lives
 * in fields, so reads must not overlap, and Fb4H frames reach their handler only after
 * RegisterFb4HNotification has subscribed it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using BluetoothLE.Core.BusinessLayer.AnswerParser;
using BluetoothLE.Core.BusinessLayer.Communication;
using BluetoothLE.Core.BusinessLayer.DataStructures;
using BluetoothLE.Core.BusinessLayer.DBManager;
using Foundation.Core.BusinessLayer;
using Foundation.Core.BusinessLayer.AnswerParser;
using Foundation.Core.BusinessLayer.CommandProcessor;
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DataStructures;
using Foundation.Core.BusinessLayer.DBManager;
using Foundation.Core.BusinessLayer.Logger;
using Plugin.BLE.Abstractions.Contracts;

namespace BluetoothLE.Core.BusinessLayer.DataFetchingService
{
    public class DataFetchingService : IDataFetchingService
    {
        private const string LogTag = "DataFetchingService";
        /// <summary>
        /// Seconds. Both read methods turn this into a cancellation timer, after which a pending
        /// read fails with a DataFetchingException.
        /// </summary>
        private const int TimeOut = 120;
        /// <summary>
        /// Bytes kept from the concatenated Fb4H payloads; anything past this count is dropped by
        /// Take.
        /// </summary>
        private const int NumberOfFitbitBytes = 93;
        private const int NumberOfConfigFileBytes = 75;
        /// <summary>
        /// Fb4H frames use indexes 0 to 4, and the last one carries the operation timer checked in
        /// Fb4HDataReceived.
        /// </summary>
        private const int NumberOfFitbitFrames = 5;
        /// <summary>
        /// Config file frames use indexes 0 to 3, and accepting index 3 ends the read.
        /// </summary>
        private const int NumberOfConfigFileFrames = 4;
        /// <summary>
        /// These identifiers serve both to look up the BLE characteristic and as the key passed to
        /// _bleAnswerParser.Parse to pick the parsing.
        /// </summary>
        private const string ConfigFileCharacteristic = "C8F76C20-21B2-45B8-87F8-BD49A13EFF49";
        private const string Fb4HCharacteristic = "C8F73C59-21B2-45B8-87F8-BD49A13EFF49";
        private readonly Lazy<IBleAdapter> _bleAdapterObj;
        private readonly IBleAnswerParser _bleAnswerParser;
        private readonly IFoundationConfigurationManager _configurationManager;
        private readonly IFb4HDataManager _fb4HDataManager;
        private readonly AnswerParserUtils _answerParserUtils;
        /// <summary>
        /// Kept so the config file subscription can be stopped after the last frame or from
        /// Dispose; null when no config read is subscribed.
        /// </summary>
        private ICharacteristic _configFileChar;
        private CancellationTokenSource _cancellationToken;
        private ICommandProcessor _commandProcessor;
        private EnumFileType _currentFileType;
        /// <summary>
        /// Ear side placed in every frame command; it stays Both until a read resolves it from the
        /// device id.
        /// </summary>
        private EnumEarSide _hiSide = EnumEarSide.Both;
        /// <summary>
        /// Operation timer stored for today; the last Fb4H frame is accepted only if its own timer
        /// is greater.
        /// </summary>
        private int _lastKnownOperationTimer;
        /// <summary>
        /// Payloads of accepted frames in order, without their leading index byte; the read methods
        /// clear it in their finally blocks.
        /// </summary>
        private List<byte> _dataInputBuffer;
        /// <summary>
        /// Index of the next expected frame; a frame with any other index, such as a repeat or one
        /// out of order, is ignored.
        /// </summary>
        private int _frameToBeCollected;
        /// <summary>
        /// Set per read together with _numberOfValidBytes before any frame is requested, since the
        /// handlers read them for every frame.
        /// </summary>
        private int _numberOfFrames;
        private int _numberOfValidBytes;
        /// <summary>
        /// Completed by a handler with the collected bytes, or failed by a handler's catch or by
        /// the timeout callback; the read methods await its task.
        /// </summary>
        private TaskCompletionSource<byte[]> _taskCompletionSource;
        private readonly PairedHis _pairedHis;

        public DataFetchingService(Lazy<IBleAdapter> bleAdapter, IBleAnswerParser bleAnswerParser
                                    , IFoundationConfigurationManager configurationManager, IFb4HDataManager fb4HDataManager
                                    , AnswerParserUtils answerParserUtils, PairedHis pairedHis) {
            _bleAdapterObj = bleAdapter;
            _bleAnswerParser = bleAnswerParser;
            _configurationManager = configurationManager;
            _fb4HDataManager = fb4HDataManager;
            _answerParserUtils = answerParserUtils;
            _pairedHis = pairedHis;
        }

        /// <summary>
        /// If creating the lazy adapter throws, the error is logged and null is returned, so the
        /// next call made on the adapter throws instead.
        /// </summary>
        private IBleAdapter _bleAdapter {
            get {
                try {
                    return _bleAdapterObj.Value;
                } catch (Exception e) {
                    Log.Exception(e);
                    return null;
                }
            }
                
        }

        /// <summary>
        /// Read config file data from HI
        /// </summary>
        /// <param name="hiDevice"></param>
        /// <returns>ConfigFile class containing all data</returns>
        // configFile is static and only 75 bytes across 4 frames, so convert collected
        // btyes into a ConfigFile object right here.
        public async Task<ConfigFile> ReadConfigFile(IDevice hiDevice)
        {
            Log.Message(string.Format("{0} ReadConfigFile invoked", LogTag));
            try
            {
                // The config read subscribes its own handler before requesting any frame, so the
                // reply to frame 0 has a receiver.
                var service = await _bleAdapter.GetService(hiDevice, Configuration.Services.TaltalinHi);
                _configFileChar =
                    await _bleAdapter.GetCharacteristic(service, ConfigFileCharacteristic);

                await _bleAdapter.StartNotify(_configFileChar, ConfigFileDataReceived);

                var ts = new TimeSpan(0, 0, TimeOut);
                _cancellationToken = new CancellationTokenSource(ts);
                // The callback reads whichever completion source is current when it fires and
                // fails it only if still pending; Dispose also triggers it by cancelling the
                // token.
                _cancellationToken.Token.Register(() =>
                {
                    if (_taskCompletionSource.Task.IsCompleted) return;
                    _taskCompletionSource.TrySetException(new DataFetchingException("Read config file runs into timeout"));
                });

                _numberOfFrames = NumberOfConfigFileFrames;
                _numberOfValidBytes = NumberOfConfigFileBytes;
                _currentFileType = EnumFileType.ConfigFile;
                // Resolved before ReadDataFromHi because GetFrame puts this side into every frame
                // command.
                _hiSide = GetEarSide(hiDevice.Id.ToString());
                

                var packet = await ReadDataFromHi();
                Log.Message(string.Format("{0} ConfigFile Data (Hex) : {1}", LogTag, BitConverter.ToString(packet)));
                // The parser turns the 75 collected bytes into a ConfigFile; a parsing error also
                // lands in the catch below.
                return _bleAnswerParser.Parse(ConfigFileCharacteristic, packet);
            }
            catch (Exception e) {
                Log.Exception(e);
                // Cancels the timer and stops the config subscription so no late notification
                // touches the failed read, then the error is rethrown wrapped.
                Dispose();
                throw new DataFetchingException("Exception occured in ReadConfigFile()", e);
            } finally {
                // Runs on success and failure: the buffer is emptied and the timer disposed, and
                // the next read creates both again.
                Log.Message(string.Format("{0} Dispose cancellation token after successful/failed config file read from HI", LogTag));
                if (_dataInputBuffer != null)
                    _dataInputBuffer.Clear();
                if (_cancellationToken != null)
                    _cancellationToken.Dispose();
            }
        }

        /// <summary>
        /// Read Fb4h data content from HI and convert into Fb4h packages
        /// </summary>
        /// <param name="hiDevice"></param>
        /// <returns>Collection of Fb4h packages (only valid ones)</returns>
        public async Task<List<Fb4HPackage>> ReadFb4HData(IDevice hiDevice) {
            Log.Message(string.Format("{0} ReadFb4HData invoked", LogTag));
            try {
                var ts = new TimeSpan(0, 0, TimeOut);
                // No StartNotify here: frames reach Fb4HDataReceived only if
                // RegisterFb4HNotification subscribed it earlier.
                _cancellationToken = new CancellationTokenSource(ts);
                _cancellationToken.Token.Register(() => {
                    if (_taskCompletionSource.Task.IsCompleted) return;
                    _taskCompletionSource.TrySetException(new DataFetchingException("Read fitbit data runs into timeout"));
                });

                // Initialize required variables for Fb4H Read
                _numberOfFrames = NumberOfFitbitFrames;
                _numberOfValidBytes = NumberOfFitbitBytes;
                _currentFileType = EnumFileType.Fb4H;
                // Loaded before the first frame request so the check on the last frame compares
                // against today's stored value.
                _lastKnownOperationTimer = GetLastKnownOperationTimer();
                _hiSide = GetEarSide(hiDevice.Id.ToString());

                var packet = await ReadDataFromHi();
                Log.Message(string.Format("{0} FB4H Data (Hex) : {1}", LogTag, BitConverter.ToString(packet)));
                return _bleAnswerParser.Parse(Fb4HCharacteristic, packet);
            }
            catch (Exception e) {
                Log.Exception(e);
                Dispose();
                throw new DataFetchingException("Exception occured in ReadFb4HData()", e);
            }
            finally {
                Log.Message(string.Format("{0} Dispose cancellation token after successful/failed Fitbit data read from HI", LogTag));
                if (_dataInputBuffer != null)
                    _dataInputBuffer.Clear();
                if (_cancellationToken != null)
                    _cancellationToken.Dispose();
            }
        }

        /// <summary>
        /// Get last known operational timer from database for day
        /// </summary>
        /// <returns>last known operational timer for day, if not 0</returns>
        private int GetLastKnownOperationTimer() {
            // Stays 0 when no record exists for today, so any positive timer on the last frame is
            // then accepted.
            var lastKnownOperationTimer = 0;
            // Records are keyed by the local date as two-digit month, two-digit day and four-digit
            // year, with no separators.
            var date = DateTime.Now.ToString("MMddyyyy");
            var fb4HCalculationDetails = _fb4HDataManager.GetFb4HCalculationDetails(date);
            if (fb4HCalculationDetails != null) {
                lastKnownOperationTimer = fb4HCalculationDetails.LastKnownOpTimer;
            }
            Log.Message(string.Format("Fb4h : LastKnownOperationTimer : {0}", lastKnownOperationTimer));
            return lastKnownOperationTimer;
        }

        /// <summary>
        /// Subscribe for Fb4h notifications
        /// </summary>
        /// <param name="hiDevice"></param>
        /// <returns></returns>
        public async Task<bool> RegisterFb4HNotification(IDevice hiDevice) {
            // A null device returns false without touching the adapter.
            if (hiDevice != null)
            {
                // Unlike ReadConfigFile, the characteristic comes from _pairedHis rather than from
                // a service lookup.
                var fb4hChar = _pairedHis.GetCharacteristic(hiDevice, Fb4HCharacteristic);
                Log.Message(string.Format("{0}", LogTag) + string.Format("Register for notification of fb4h char  : {0} in HI : {1}", fb4hChar.Id, hiDevice.Id));
                var isSubscribed = await _bleAdapter.StartNotify(fb4hChar, Fb4HDataReceived);
                if (isSubscribed) {
                    Log.Message(string.Format("{0} Fb4h notification registration is successfull", LogTag));
                }
                else
                {
                    Log.Message(string.Format("{0} Fb4h notification registration FAILED", LogTag));
                }
                return isSubscribed;
            }
            return false;
        }

        /// <summary>
        /// Unsubscribe for Fb4h notifications
        /// </summary>
        /// <param name="hiDevice"></param>
        /// <returns></returns>
        public async Task UnregisterFb4HNotification(IDevice hiDevice) {
            // A null device makes this a no-op.
            if (hiDevice != null) {
                var fb4hChar = _pairedHis.GetCharacteristic(hiDevice, Fb4HCharacteristic);
                Log.Message(string.Format("{0} Unsubscribe FB4H notification in HI : {1}", LogTag, hiDevice.Id));
                _bleAdapter.StopNotify(fb4hChar);
            }
        }

        /// <summary>
        /// Read data from hi for the current file type
        /// </summary>
        /// <returns>collected bytes</returns>
        private async Task<byte[]> ReadDataFromHi()
        {
            Log.Message(string.Format("{0} ReadDataFromHi invoked", LogTag));
            // A new completion source and buffer for each read; the handlers and the timeout
            // callback use whichever instance is current.
            _taskCompletionSource = new TaskCompletionSource<byte[]>();
            _dataInputBuffer = new List<byte>();
            _frameToBeCollected = 0;

            //Request for first frame
            GetFrame(_currentFileType, _frameToBeCollected);
            return await _taskCompletionSource.Task;
        }

        /// <summary>
        /// Creates command structure out of input parameters and invokes command processor
        /// </summary>
        /// <param name="protocol"></param>
        /// <param name="frame"></param>
        private void GetFrame(EnumFileType protocol, int frame) {
            Log.Message(string.Format("GetFrame : Requested Frame number : {0}", frame));
            // The command processor is resolved on first use and then reused.
            ResolveContainerObjects();
            switch (protocol)
            {
                case EnumFileType.ConfigFile:
                    // The frame index is cast to byte, and with at most 5 frames it stays in
                    // range; each command carries the side from GetEarSide and clinical mode.
                    _commandProcessor.Process(new Command(EnumCommand.GetFrameFromConfig, (byte)frame, _hiSide, EnumAppMode.ClinicalMode));
                    break;
                case EnumFileType.Fb4H:
                    _commandProcessor.Process(new Command(EnumCommand.GetFrameFromFitbitData, (byte)frame, _hiSide, EnumAppMode.ClinicalMode));
                    break;
                default:
                    // Reached only if _currentFileType is neither value, for example when a frame
                    // is requested before any read has set it.
                    throw new DataFetchingException("GetFrame() failed " + protocol);

            }
        }

        /// <summary>
        /// Invoked every time when reading a config file frames, which
        /// are send via notifications from the HI
        /// </summary>
        /// <param name="uuid"></param>
        /// <param name="hiId"></param>
        /// <param name="data"></param>
        private void ConfigFileDataReceived(string uuid, string hiId, byte[] data)
        {
            Log.Message(string.Format("{0} DataReceived from HI : {1} from characteristic {2}", LogTag, hiId, uuid));
            try {
                Log.Message(string.Format("ReceivedFrame : Received number of bytes : {0}", data.Count()));
                Log.Message(string.Format("ReceivedFrame : bytes : {0}", BitConverter.ToString(data)));
                // The first byte is the frame index and the rest is payload; empty data throws
                // here and fails the read through the catch.
                var receivedFrameIndex = data[0];
                var actualResult = data.Skip(1).ToArray();
                Log.Message(string.Format("ReceivedFrame : Received Frame number : {0}", receivedFrameIndex));
                // Example: after frames 0 and 1 the counter is 2, so a repeated frame 1 is dropped
                // while frame 2 is appended and frame 3 requested; after frame 3 the counter
                // reaches 4, the subscription stops and the first 75 bytes complete the task.
                if (_frameToBeCollected == receivedFrameIndex)
                {
                    _dataInputBuffer.AddRange(actualResult);
                    _frameToBeCollected++;
                    if (_numberOfFrames == _frameToBeCollected) {
                        if (_configFileChar != null) {
                            _bleAdapter.StopNotify(_configFileChar);
                        }
                        _taskCompletionSource.TrySetResult(_dataInputBuffer.Take(_numberOfValidBytes).ToArray());
                    }
                    else
                        GetFrame(_currentFileType, _frameToBeCollected);
                }
            } catch (Exception exception) {
                // Dispose cancels the token first, and the timeout callback may already fail the
                // task, in which case this TrySetException has no effect.
                Dispose();
                _taskCompletionSource.TrySetException(new DataFetchingException("Exception occured in ConfigFileDataReceived", exception));
            }
        }

        /// <summary>
        /// Invoked every time when reading a Fb4H frames, which
        /// are send via notifications from the HI
        /// </summary>
        /// <param name="uuid"></param>
        /// <param name="hiId"></param>
        /// <param name="data"></param>
        private void Fb4HDataReceived(string uuid, string hiId, byte[] data) {
            Log.Message(string.Format("{0} Fb4HDataReceived from HI : {1} from characteristic {2}", LogTag, hiId, uuid));
            try {
                //If invalid data is received, ignore that frame 
                if (data != null && data.Length != 0) {
                    Log.Message(string.Format("ReceivedFrame : Received number of bytes : {0}", data.Count()));
                    Log.Message(string.Format("ReceivedFrame : bytes : {0}", BitConverter.ToString(data)));
                    var receivedFrameIndex = data[0];
                    var actualResult = data.Skip(1).ToArray();
                    data = null;
                    Log.Message(string.Format("ReceivedFrame : Received Frame number : {0}", receivedFrameIndex));
                    if (receivedFrameIndex == _frameToBeCollected) {
                        // The last frame is neither counted nor followed by another request, so
                        // the read ends here or not at all.
                        if (NumberOfFitbitFrames - 1 == receivedFrameIndex) {
                            // If the last frame is reached, check if the received data is newer than the last known operation timer
                            var lastFrameData = actualResult.Skip(actualResult.Length - 3).ToArray();
                            var operationTimer3Bytes = new byte[3];
                            operationTimer3Bytes[0] = lastFrameData[2];
                            operationTimer3Bytes[1] = lastFrameData[1];
                            operationTimer3Bytes[2] = lastFrameData[0];

                            // Example: with 5000 stored for today, a frame timer of 4800 leaves
                            // the task pending until the 120-second timeout fails it, while 5200
                            // completes it with the first 93 buffered bytes.
                            if (_answerParserUtils.ByteArrayToInt(operationTimer3Bytes) > _lastKnownOperationTimer) {
                                _dataInputBuffer.AddRange(actualResult);
                                Log.Message(string.Format("Fb4h : Added frame {0} to the buffer", receivedFrameIndex));
                                Log.Message(string.Format("Fb4h : Buffer length {0}", _dataInputBuffer.Count()));
                                Log.Message("Fb4h : Collected all required frames");
                                _taskCompletionSource.TrySetResult(_dataInputBuffer.Take(_numberOfValidBytes).ToArray());     
                            }
                            else {
                                // Since the recevied data is already calculated for the day, do nothing
                                Log.Message("Fb4h : Ignored the frame data as it is not valid");                             
                            }
                        }
                        else {
                            // If all the frames are not collected increment the frame number count and continue collecting rest of the frames
                            _dataInputBuffer.AddRange(actualResult);
                            Log.Message(string.Format("Fb4h : Added frame {0} to the buffer", receivedFrameIndex));
                            Log.Message(string.Format("Fb4h : Buffer length {0}", _dataInputBuffer.Count()));
                            _frameToBeCollected++;
                            GetFrame(_currentFileType, _frameToBeCollected);
                        }
                    }
                }
                else {
                    Log.Message("Fb4h : Invalid frame data received");
                }
            } catch (Exception exception) {              
                Dispose();
                _taskCompletionSource.TrySetException(new DataFetchingException("Exception occured in Fb4HDataReceived", exception));
            }
        }

        /// <summary>
        /// A private cleanup, not IDisposable. It cancels the timer, which fails a pending read
        /// through the registered callback, and stops and forgets the config subscription. Every
        /// exception is swallowed so it can run from catch blocks.
        /// </summary>
        private void Dispose()
        {
            try
            {
                if (_cancellationToken != null) {
                    _cancellationToken.Cancel();
                }
                if (_configFileChar != null)
                {
                    _bleAdapter.StopNotify(_configFileChar);
                }
                _configFileChar = null;
            }

            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Resolves all the required objects
        /// </summary>
        private void ResolveContainerObjects()
        {
            using (var scope = AutofacContainer.IoCContainer.BeginLifetimeScope())
            {
                // Resolved only when still null, so later frames reuse the same processor after
                // the scope ends.
                if (_commandProcessor == null)
                    _commandProcessor = scope.Resolve<ICommandProcessor>();
            }
        }

        /// <summary>
        /// Gets ear side from the given hardware id
        /// </summary>
        /// <param name="hiId"></param>
        /// <returns></returns>
        private EnumEarSide GetEarSide(string hiId) {
            // The device id must equal a configured RF address exactly, since String.Equals is
            // ordinal and case-sensitive; any other id, including a null configured address,
            // yields Unknown.
            if (hiId.Equals(_configurationManager.RfAddressLeft))
                return EnumEarSide.Left;
            if (hiId.Equals(_configurationManager.RfAddressRight))
                return EnumEarSide.Right;
            return EnumEarSide.Unknown;
        }
    }
}
