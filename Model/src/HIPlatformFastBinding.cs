using BLE;
using BLE.HI;
using Common;
using Nito.AsyncEx;
using Persistence;
using CyveZo.XPlatform.BleIdentifier;
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Model
{
    /// <summary>
    /// Concrete implementation of the binding, that binds a Hearing Instrument to a Hi Platform. What this base class does it using the off the shelf RSHI Profile of which the device is fully aware of. ie No customization in new RSLinkProfile.xml is needed.
    /// </summary>
    class HIPlatformFastBinding : HIPlatformBindingBase
    {
        /// <summary>
        /// Serialises program-name writes, because the selector and the name must be written as a
        /// pair without another write in between.
        /// </summary>
        private AsyncLock programlock = new AsyncLock();

        /// <summary>
        /// Records whether the RSSI handler is attached, so the device event is subscribed at most
        /// once no matter how often the subscriber count changes.
        /// </summary>
        private bool rssiListenerAtached = false;

        private IPlatformHolder root;

        #region read properties for remote fitting

        GNRFTCertificate rftCertificateProperty;
        GNRFTWrite rftWriteProperty;
        GNRFTNotify rftNotifyProperty;

        ManualResetEvent writeRFTCertificateMRE = new ManualResetEvent(false);
        bool writeRFTCertificateSucceeded = false;
        bool writeRFTCertificateTimedOut = false;

        void RftCertificatePropertyOnPropertyChangedDuringWriteRFTCertificate(IHIProperty property)
        {
            writeRFTCertificateTimedOut = false;

            writeRFTCertificateMRE.Set();
        }

        void RftNotifyPropertyOnPropertyChangedDuringWriteRFTCertificate(IHIProperty property)
        {
            writeRFTCertificateSucceeded = true;
            writeRFTCertificateTimedOut = false;

            writeRFTCertificateMRE.Set();
        }

        ManualResetEvent writeRFTFittingBlockMRE = new ManualResetEvent(false);
        bool writeRFTFittingBlockSucceeded = false;

        void RftNotifyPropertyOnPropertyChangedDuringWriteRFTFittingBlock(IHIProperty property)
        {
            writeRFTFittingBlockSucceeded = true;

            writeRFTFittingBlockMRE.Set();
        }

        ManualResetEvent waitForHIDisconnectedMRE;

        /// <summary>
        /// The event is created lazily and kept for the life of this binding.
        /// </summary>
        ManualResetEvent WaitForHIDisconnectedMRE
        {
            get
            {
                if (waitForHIDisconnectedMRE == null)
                {
                    waitForHIDisconnectedMRE = new ManualResetEvent(false);
                }
                return waitForHIDisconnectedMRE;
            }
        }

        void HearingInstrumentOnPropertyChangedWaitForHIDisconnected(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == Common.PropertyUtility.GetPropertyName(() => hearingInstrument.State))
            {
                // Any state other than Connected, such as Connecting after a disconnect, counts as
                // the aid having dropped for its reboot.
                if (hearingInstrument.State != HearingInstrumentState.Connected)
                {
                    WaitForHIDisconnectedMRE.Set();
                }
            }
        }

        private async Task HearingInstrumentOnApplyRemoteFineTuningPackageAsync(byte[] rftInitialAuthenticationPackage, byte[] encryptedFittingBlock, IProgress<double> progressObserver = null, CancellationToken? token = null)
        {
            progressObserver?.Report(0);

            // Properties are looked up once and cached on this binding. If any lookup throws
            // PropertyNullException the caches stay partly null and the whole operation throws
            // NotSupportedException, with no final progress report.
            if (rftCertificateProperty == null || rftWriteProperty == null || rftNotifyProperty == null)
            {
                try
                {
                    rftCertificateProperty = await hiPlatform.Get<GNRFTCertificate>();
                    rftWriteProperty = await hiPlatform.Get<GNRFTWrite>();
                    rftNotifyProperty = await hiPlatform.Get<GNRFTNotify>();
                }
                catch (PropertyNullException) {}
            }

            progressObserver?.Report(0.05);

            if (rftCertificateProperty != null && rftWriteProperty != null && rftNotifyProperty != null)
            {
                RFTInitialAuthentication rftInitialAuthenticationBlock = null;
                try
                {
                    rftInitialAuthenticationBlock = new RFTInitialAuthentication(rftInitialAuthenticationPackage);
                }
                catch (Exception)
                { }
                // Construction errors are swallowed here and turned into one ArgumentException, so
                // a malformed package and missing fields are reported the same way.
                if (rftInitialAuthenticationBlock == null || rftInitialAuthenticationBlock.HIID == null || rftInitialAuthenticationBlock.HiRFTAuthenticationDataLength == 0 || rftInitialAuthenticationBlock.HiRFTAuthenticationData == null)
                {
                    throw new ArgumentException("rftInitialAuthenticationPackage has wrong length or contains invalid data");
                }

                // The package must carry this aid's Bluetooth address and HIID; CompareByteArrays
                // treats two null HIIDs as equal.
                if (rftInitialAuthenticationBlock.BtAddress != hearingInstrument.Info.BluetoothAddress || !CompareByteArrays(rftInitialAuthenticationBlock.HIID, hearingInstrument.Info.HIID))
                {
                    throw new ArgumentException("rftInitialAuthenticationPackage is not intended for this hearing instrument");
                }

                // Either property changing ends the wait, but only a notify change marks the
                // certificate write as successful.
                rftNotifyProperty.OnPropertyChanged += RftNotifyPropertyOnPropertyChangedDuringWriteRFTCertificate;
                rftCertificateProperty.OnPropertyChanged += RftCertificatePropertyOnPropertyChangedDuringWriteRFTCertificate;

                // Flags are set pessimistically before the write; only the notify handler sets
                // success, so a certificate change alone wakes the wait but still ends in
                // RFTCertificateException.
                writeRFTCertificateSucceeded = false;
                // Both handlers clear this flag, but it is never read after the wait; success
                // alone decides the outcome.
                writeRFTCertificateTimedOut = true;
                // Reset before the write so that a signal left over from an earlier run cannot end
                // this wait early.
                writeRFTCertificateMRE.Reset();
                await rftCertificateProperty.Write(rftInitialAuthenticationBlock.HiRFTAuthenticationData);

                // The 30 second wait runs on a pool thread so the caller is not blocked. The token
                // only cancels before the task starts; once WaitOne is running, cancellation has
                // no effect until the timeout or a signal.
                await Task.Run(() => writeRFTCertificateMRE.WaitOne(TimeSpan.FromSeconds(30)), (token.HasValue ? token.Value : CancellationToken.None));

                progressObserver?.Report(0.1);

                // Handlers are removed before the success check so that a failed run leaves no
                // subscriptions behind. They stay attached if the write or the wait throws.
                rftNotifyProperty.OnPropertyChanged -= RftNotifyPropertyOnPropertyChangedDuringWriteRFTCertificate;
                rftCertificateProperty.OnPropertyChanged -= RftCertificatePropertyOnPropertyChangedDuringWriteRFTCertificate;

                if (!writeRFTCertificateSucceeded)
                {
                    throw new RFTCertificateException("Writing RFT certificate failed");
                }

                token?.ThrowIfCancellationRequested();
                
                // Floor for the chunk size of fitting-block writes; used as-is when no device is
                // present to negotiate with, otherwise it is the value requested from the device.
                const uint minimumMTU = 0xb0;

                // The notify handler for the fitting block is attached before the MTU request and
                // the chunk writes, so an early notify from the aid is not lost.
                rftNotifyProperty.OnPropertyChanged += RftNotifyPropertyOnPropertyChangedDuringWriteRFTFittingBlock;

                writeRFTFittingBlockSucceeded = false;
                writeRFTFittingBlockMRE.Reset();

                uint mtu = minimumMTU;

                if(hiPlatform != null && hiPlatform.Device != null)
                {
                    //Try in iOS 11 to request a MTU that is needed 
                    //https://openradar.appspot.com/32703051
                    uint size = await hiPlatform.Device.RequestMTU(mtu);
                    // The granted size minus 3 becomes the payload per write, so a granted 176
                    // gives chunks of 173 bytes. A reply below 3 would wrap the unsigned value.
                    mtu = size - 3;  
                }
                
                
                //8 from ATT (6 = Opcode 1/ Handle 2, 4 = Value). 3 low layer headers
                int offset = 0;

                // Splits the encrypted fitting block into chunks of at most mtu bytes, written
                // strictly in order. With 400 bytes and mtu 173 the chunks are 173, 173 and 54. An
                // empty block writes nothing and goes straight to the notify wait.
                while (offset < encryptedFittingBlock.Length)
                {
                    token?.ThrowIfCancellationRequested();

                    int len = Math.Min((int)mtu, encryptedFittingBlock.Length - offset);
                    byte[] buf = new byte[len];
                    Array.Copy(encryptedFittingBlock, offset, buf, 0, len);
                    offset += len;

                    // HISlave uses elliptic curve cryptography (ECC) to calculate a shared secret session key
                    // After having obtained the session key, the HISlave is able to decrypt the fitting block
                    // while writing the rest of the fitting block. This is why the calculation of the session key is
                    // done after having written the encrypted fitting block but before having written the HMAC tag 

                    await rftWriteProperty.Write(buf);

                    // Progress runs from 0.1 to 0.9 across the chunk writes; after 173 of 400
                    // bytes it reports 0.1 + 0.8 * 0.4325 = 0.446.
                    progressObserver?.Report(0.1 + 0.8 * (offset / (double)encryptedFittingBlock.Length));
                }

                token?.ThrowIfCancellationRequested();

                // After the last chunk this waits up to 30 seconds for the aid's notify, which
                // confirms that the fitting block was accepted.
                await Task.Run(() => writeRFTFittingBlockMRE.WaitOne(TimeSpan.FromSeconds(30)), (token.HasValue ? token.Value : CancellationToken.None));

                rftNotifyProperty.OnPropertyChanged -= RftNotifyPropertyOnPropertyChangedDuringWriteRFTFittingBlock;

                if (!writeRFTFittingBlockSucceeded)
                {
                    throw new RFTFittingBlockException("Writing RFT fitting block failed (write operation timed out)");
                }

                progressObserver?.Report(0.95);

                // HISlave requires two null bytes of length followed by a new connection in order to apply
                // the new hearing aid settings
                try
                {
                    // Two zero bytes written as a length tell the aid to apply the settings. A
                    // BLEDeviceException is ignored because the aid may drop the link while
                    // handling it.
                    await rftWriteProperty.Write(new byte[2]);
                }
                catch (BLEDeviceException) { }

                // If the link is already gone, the disconnect wait is skipped.
                if (hearingInstrument.State == HearingInstrumentState.Connected)
                {
                    // Waits up to 30 seconds for the state to leave Connected; if it is still
                    // Connected afterwards, the reboot is treated as failed.
                    hearingInstrument.PropertyChanged += HearingInstrumentOnPropertyChangedWaitForHIDisconnected;

                    // The event is created lazily on first use and reused, so it must be reset
                    // before each wait.
                    WaitForHIDisconnectedMRE.Reset();
                    await Task.Run(() => WaitForHIDisconnectedMRE.WaitOne(30 * 1000), (token.HasValue ? token.Value : CancellationToken.None));
                    hearingInstrument.PropertyChanged -= HearingInstrumentOnPropertyChangedWaitForHIDisconnected;
                    if (hearingInstrument.State == HearingInstrumentState.Connected)
                    {
                        throw new RFTRebootHIException("Timeout while waiting for hearing instrument to start up after reboot");
                    }
                }

                token?.ThrowIfCancellationRequested();

                progressObserver?.Report(1);
            }
            else
            {
                throw new NotSupportedException("Remote fine tuning is not supported by this hearing instrument");
            }
        }

        /// <summary>
        /// Compares by value. Two nulls are equal; a null and a non-null array are not equal.
        /// </summary>
        private static bool CompareByteArrays(byte[] ba1, byte[] ba2)
        {
            if (ba1 != null && ba2 != null)
            {
                if (ba1.Length != ba2.Length)
                {
                    return false;
                }
                for (int i = 0; i < ba1.Length; ++i)
                {
                    if (ba1[i] != ba2[i])
                    {
                        return false;
                    }
                }
                return true;
            }
            return ba1 == null && ba2 == null;
        }

        #endregion

        /// <summary>
        /// Our device is aware of some general information which we wish to have along with programs
        /// Here we read this information and store it
        /// </summary>
        internal async Task ReadHearingInstrumentInformation()
        {
            // Fields are filled on the existing Info object and then assigned back, so the model
            // raises its change notification once the fields are filled.
            HearingInstrumentInfo info = hearingInstrument.Info;

            if (hiPlatform.InterfaceType >= HIInterfaceType.Palpatine6)
            {
                DeviceHIID d = await hiPlatform.Get<DeviceHIID>();
                info.HIID = d.Data;

                DeviceBTAddress p = await hiPlatform.Get<DeviceBTAddress>();
                info.BluetoothAddress = p.GetBTAddress();

                // These reads depend on the cached property values having been loaded already; a
                // missing or short cache throws.
                info.DeviceId = BitConverter.ToUInt32(root.LookupProperty(typeof(GNDevInfoDeviceID)).CachedValue, 0);
                info.PrivateLabelId = BitConverter.ToUInt16(root.LookupProperty(typeof(GNDevInfoPrivateLabelID)).CachedValue, 0);
            }

            info.SerialNumber = StringProperty.GetStringFromBytes(root.LookupProperty(typeof(DevInfoSerialNumber)).CachedValue);
            info.ModelNumber = StringProperty.GetStringFromBytes(root.LookupProperty(typeof(DevInfoModelNumber)).CachedValue);
            info.FirmwareRevision = StringProperty.GetStringFromBytes(root.LookupProperty(typeof(DevInfoFWRevision)).CachedValue);
            info.OwnId = StringProperty.GetNetworkAddressFromBytes(root.LookupProperty(typeof(GNOwnID)).CachedValue);
            info.OtherId = StringProperty.GetNetworkAddressFromBytes(root.LookupProperty(typeof(GNOtherID)).CachedValue);

            var deviceName = "";
            if (hiPlatform.InterfaceType >= HIInterfaceType.Palpatine6)
            {
                // The first byte of the brand ID is the brand and the second is the calibration
                // power level; undefined values fall back to CyveZo and Standard.
                byte bytefornewdevicenaming = root.LookupProperty(typeof(GNDevInfoBrandID)).CachedValue[0];
                byte bytefornewdevicenaming1 = root.LookupProperty(typeof(GNDevInfoBrandID)).CachedValue[1];

                Brand brand = Brand.CyveZo;
                if (Enum.IsDefined(typeof(Brand), bytefornewdevicenaming))
                {
                    brand = (Brand)Enum.ToObject(typeof(Brand), bytefornewdevicenaming);
                }

                CyveZo.XPlatform.BleIdentifier.DeviceConfiguration devicecalibrationpowerlevel = DeviceConfiguration.Standard;
                if (Enum.IsDefined(typeof(DeviceConfiguration), bytefornewdevicenaming1))
                {
                    devicecalibrationpowerlevel = (DeviceConfiguration)Enum.ToObject(typeof(DeviceConfiguration), bytefornewdevicenaming1);
                }

                var bleIdentifier = new BleIdentifier((int)info.DeviceId, brand)
                {
                    CalibrationPowerlevel = devicecalibrationpowerlevel
                };

                deviceName = bleIdentifier.ToDeviceNameWithBrandAndVersionInfo();

                string deviceNameHemishere = new BleIdentifier()
                {
                    CalibrationPowerlevel = devicecalibrationpowerlevel
                }.ToDeviceName();

                // The last two characters of a name built from only the power level are taken as
                // the hemisphere suffix.
                string hemishere = deviceNameHemishere.Substring(deviceNameHemishere.Length - 2);

                // Inserts the hemisphere suffix before the last four characters of the full name.
                // This assumes the name is at least four characters long.
                info.DeviceName = deviceName.Substring(0, deviceName.Length - 4) + hemishere + deviceName.Substring(deviceName.Length - 4);
            }

            else
            {
                if (hiPlatform.InterfaceType >= HIInterfaceType.Palpatine4)
                {
                    DevInfoFWRevision firmware = await hiPlatform.Get<DevInfoFWRevision>();
                    GNDevInfoProductID deviceInfoProductIDProperty = await hiPlatform.Get<GNDevInfoProductID>();
                    
                    await hiPlatform.Read(new IHIProperty[]
                    {
                                firmware,
                                deviceInfoProductIDProperty
                    });

                    info.PrivateLabelId = BitConverter.ToUInt16(root.LookupProperty(typeof(GNDevInfoPrivateLabelID)).CachedValue, 0);
                    info.FirmwareRevision = firmware.GetFirmwareRevision();
                    info.ModelNumber = StringProperty.GetStringFromBytes(root.LookupProperty(typeof(DevInfoModelNumber)).CachedValue);
                    deviceName = deviceInfoProductIDProperty.GetDevInfoProductID();

                    info.DeviceName = deviceName.Trim();
                }
            }

            // set the info into the hearing instrument model object
            hearingInstrument.Info = info;

            // The product support check applies only from Palpatine4 on. An unsupported aid makes the
            // connect fail with DiscoveryAbortedProductInformationException.
            if (hiPlatform.InterfaceType >= HIInterfaceType.Palpatine4)
            {
            CheckHearingInstrumentInformation(info);
            }
        }

        private void CheckHearingInstrumentInformation(HearingInstrumentInfo info)
        {
            HearingInstrumentCheckerBase hearingInstrumentChecker = new HearingInstrumentCheckerBase{ HearingInstrumentInfo = info};

            if (!hearingInstrumentChecker.IsHearingInstrumentSupported())
            {
                throw new DiscoveryAbortedProductInformationException(DiscoveryAbortReason.ProductInformation, info);
            }
        }

        /// <summary>
        /// Read accessory information from the hearing instrument and apply the info to the model.
        /// Note that if all is specified, all streamers are going to be set to be there initially, and overridden in any case. 
        /// If all is not specified, they are set to be there as well, but only the info actually read is updated.
        /// 
        /// All is used on an initial connect or a re-read in the case features or programs was updated.
        /// </summary>
        /// <param name="all">If all info is to be read, causes streamer states to be reset first</param>
        internal async Task ReadAccessories(bool all)
        {
            await ReadStreamerTypes(all);
            // A partial read re-queries only accessories not yet known to be paired, so a pairing
            // can be discovered but never cleared this way.
            if (all || !hearingInstrument.IsBTBPaired)
            {
                await ReadBTBPaired();
            }
            if (all || !hearingInstrument.IsRemoteControlPaired)
            {
                await ReadRemoteControlPaired();
            }
        }

        internal async Task ReadStandardFeatures()
        {
            // Standard features exist only from interface Palpatine5 on.
            if (hiPlatform.InterfaceType < HIInterfaceType.Palpatine5)
            {
                return;
            }

            var fittedProgramsFlagProperty = root.Lookup<GNFittedPrograms>();
            var propAllStandardFeatures = root.Lookup<GNAllStdFeatures>();

            BitVector fittedProgramsFlag = fittedProgramsFlagProperty.GetFittedPrograms();

            // The result is discarded; the required read happens on the next line, and that line
            // throws if the lookup returned null.
            if (propAllStandardFeatures != null) { propAllStandardFeatures.GetAllStdFeatures(); }

            await propAllStandardFeatures.Read();

            StandardFeaturesBLE[] featuresArray = propAllStandardFeatures.GetAllStdFeatures();

            // Only programs that have a matching features entry are updated; any extra flags are
            // skipped.
            for (int i = 0; i < fittedProgramsFlag.FlagCount; ++i)
            {
                if (i < featuresArray.Length)
                {
                    (hearingInstrument.GetProgramForIndex((ProgramIndex)i) as Program).StandardFeatures = new StandardFeatures(featuresArray[i]);
                }
            }
        }

        /// <summary>
        /// Determine which streamers are connected to the hearing instrument and select the right programs to show those.
        /// If all is specified, all streamers are going to be set to be there initially, and overridden in any case
        /// If all is not specified, they are set to be there as well, but only the info actually read is updated
        /// </summary>
        /// <param name="all">If all info is to be read, causes streamer states to be reset first</param>
        internal async Task ReadStreamerTypes(bool all)
        {
            var proximityOffset = await hiPlatform.Get<GNProximityPairingOffset>();
            var proximityTable = await hiPlatform.Get<GNProximityPairingTable>();

            var programNameSelector = root.Lookup<GNProgramNameSelector>();
            var programName = root.Lookup<GNProgramName>();

            // The table offset advances once per streamer program, even when a program is skipped,
            // so StreamerA, B and C stay lined up with consecutive offsets.
            HIProximityPairingOffset currentOffsetOfTableAccessToRead = HIProximityPairingOffset.StreamerA;

            ProgramIndex[] streamerProgramIndexes = new ProgramIndex[] { ProgramIndex.StreamerA, ProgramIndex.StreamerB, ProgramIndex.StreamerC };
            foreach (ProgramIndex index in streamerProgramIndexes)
            {
                Program program = hearingInstrument.GetProgramForIndex(index) as Program;
                if (all)
                {
                    program.AccessoryType = ProgramAccessoryType.NoAccessory;
                }
                // we don't care once fitted
                if (program.IsAvailable)
                {
                    // The offset must be written before the table is read; the device returns the
                    // entry at the offset that was last selected.
                    await proximityOffset.SetProximityPairingTableOffset((byte)currentOffsetOfTableAccessToRead);
                    await proximityTable.Read();

                    int hi = proximityTable.GetAccessoryType();

                    // An undefined accessory code leaves the program as it was; after a full read
                    // that means NoAccessory.
                    if (Enum.IsDefined(typeof(ProgramAccessoryType), hi))
                    {
                        program.Category = ProgramCategory.DeviceStreamer;
                        program.AccessoryType = (ProgramAccessoryType)hi;
                    }
                }
                currentOffsetOfTableAccessToRead++;
            }
        }

        /// <summary>
        /// Read Bt Remote information from the hearing instrument and update the state in the model.
        /// </summary>
        internal async Task ReadBTBPaired()
        {
            hearingInstrument.IsBTBPaired = await ReadRCOrBTB(HIProximityPairingOffset.BTB);
        }

        /// <summary>
        /// Read Remote Control Box information from the hearing instrument and update the state in the model.
        /// </summary>
        internal async Task ReadRemoteControlPaired()
        {
            hearingInstrument.IsRemoteControlPaired = await ReadRCOrBTB(HIProximityPairingOffset.RemoteControl);
        }

        /// <summary>
        /// Common code for reading remote control and btr information
        /// </summary>
        /// <param name="type">The type of remote device information to read</param>
        /// <returns>The requested state, true means paired</returns>
        internal async Task<bool> ReadRCOrBTB(HIProximityPairingOffset type)
        {
            var proximityOffset = await hiPlatform.Get<GNProximityPairingOffset>();
            var proximityTable = await hiPlatform.Get<GNProximityPairingTable>();
            await proximityOffset.SetProximityPairingTableOffset((byte)type);
            await proximityTable.Read();
            int accessoryType = proximityTable.GetAccessoryType();
            if (Enum.IsDefined(typeof(HIProximityPairingAccessoryType), accessoryType))
            {
                switch ((HIProximityPairingAccessoryType)accessoryType)
                {
                    case HIProximityPairingAccessoryType.BTBType1:
                        // A pairing still in process counts as paired only for BTB.
                        return type == HIProximityPairingOffset.BTB;
                    case HIProximityPairingAccessoryType.BTBType2:
                        return (HIProximityPairingOffset.BTB == type) ? true : false;
                    case HIProximityPairingAccessoryType.RCType1:
                    case HIProximityPairingAccessoryType.RCType2:
                        return type == HIProximityPairingOffset.RemoteControl;
                }
            }
            return false;
        }

        internal ProgramCategory ToCategory(int category)
        {
            if (Enum.IsDefined(typeof(ProgramCategory), category))
            {
                return (ProgramCategory)category;
            }
            return ProgramCategory.NoDevice;
        }

        /// <summary>
        /// Update programs from the remote device.
        /// If all is specified, all programs are loaded freshly and loaded into the model, and features are read
        /// If all is not specified, only the ones that are different from what we already know from the new context are read in, and features aren't read
        /// This is initially done when accessoirs are applied.
        /// </summary>
        /// <param name="all">Should we update all the programs or only the new and changed ones</param>
        internal async Task ReadAndHandlePrograms(bool all, float pct)
        {
            if (all)
            {
                // need this out information first in newest platform versions in order to handle new/changed programs
                await ReadHearingInstrumentInformation();
            }
            var fittingId = root.Lookup<GNLastFittedID>();
            var fittedProgramsFlagProperty = root.Lookup<GNFittedPrograms>();
            var programNameSelector = root.Lookup<GNProgramNameSelector>();
            var programName = root.Lookup<GNProgramName>();
            var category = root.Lookup<GNProgramCategory>();
            var environment = root.Lookup<GNProgramEnvironmentID>();
            var inputMode = root.Lookup<GNInputMode>();
            var allStandardFeatures = root.Lookup<GNAllStdFeatures>();

            BitVector fittedProgramsFlag = fittedProgramsFlagProperty.GetFittedPrograms();

            if (allStandardFeatures != null) { allStandardFeatures.GetAllStdFeatures(); }

            var criticalAlgoStatus = root.Lookup<GNCriticalAlgoStatus>();
            var datalogArea = root.Lookup<GNReadDatalogAreaResult>();
            var remoteCtrl = root.Lookup<GNRemoteCtrl>();

            // if we need to read single programs, we need the fitting id/fitted program flags and status information
            if (all)
            {
                float pct2 = pct / 2;
                
                await hiPlatform.Read(new IHIProperty[] { criticalAlgoStatus,
                                                         datalogArea, remoteCtrl }, (p, c, t) =>
                                       {
                                       // Progress moves from 1 - pct toward 1 - pct/2 while the
                                       // status properties are read.
                                       hearingInstrument.ConnectingProgress = 1f - pct + pct2 * c / t;
                                   });

                // store this info since we're real here
                hearingInstrument.LastFittedId = fittingId.GetLastFittedID();

                hearingInstrument.GainInfoEnabled = criticalAlgoStatus.GetIPhoneGainHandlerEnabled(0);
                if (hiPlatform.InterfaceType < HIInterfaceType.Dooku1)
                {
                    hearingInstrument.SatisfyActivated = criticalAlgoStatus.GetSatisfyEnabled(0);
                    // If we are Connected and created an STU there is no datalog_a property available so assume SatisfyProgress is already 100%
                    hearingInstrument.SatisfyProgress = datalogArea != null ? datalogArea.GetSatisfyProgressLocal() : (ushort)32767;
                } else
                {
                    hearingInstrument.SatisfyActivated = false;
                    hearingInstrument.SatisfyProgress = 32767;
                }

                hearingInstrument.IsRFTEnabled = remoteCtrl != null ? remoteCtrl.GetRFTEnabled() : false;
                hearingInstrument.IsRFUEnabled = remoteCtrl != null ? remoteCtrl.GetRFUEnabled() : false;

                // This increases pct instead of reducing it, so the program-loop progress starts
                // below where the status reads left it.
                pct += (pct / 2);
            }
            // otherwise just update satisfy activated and progress - we're not connecting here anyway
            else if (hearingInstrument.SatisfyActivated)
            {
                await hiPlatform.Read(new IHIProperty[] { datalogArea });
                hearingInstrument.SatisfyProgress = datalogArea != null ? datalogArea.GetSatisfyProgressLocal() : (ushort)32767;
                if (hearingInstrument.SatisfyProgress >= 32767)
                {
                    hearingInstrument.SatisfyActivated = false;
                }
            }

            // remember to apply these after having read them
            hearingInstrument.ApplyFittedPrograms(fittedProgramsFlag);

            StandardFeaturesBLE[] features = null;
            if (hiPlatform.InterfaceType > HIInterfaceType.Palpatine4)
            {
                // Features are only used on a full read; a partial read must not reach the
                // features indexing, which happens only when all is set.
                features = all ? allStandardFeatures.GetAllStdFeatures() : null;
            }
            
            int completed = 0;
            for (int i = 0; i < fittedProgramsFlag.FlagCount; ++i)
            {
                Program program = hearingInstrument.GetProgramForIndex((ProgramIndex)i) as Program;

                // update programs that matter
                if (fittedProgramsFlag[i])
                {
                    // The selector must be written before reading the name, because the name
                    // property returns the program selected last.
                    await programNameSelector.SetProgramNameSelector((byte)i);

                    if (all)
                    {
                        await hiPlatform.Read(new IHIProperty[] { programName,
                                                                 category });
                    }
                    else
                    {
                        await hiPlatform.Read(new IHIProperty[] { programName });
                    }

                    program.Name = programName.GetProgramName();

                    if (all)
                    {
                        program.Category = ToCategory(category.GetProgramCategory());

                        program.InputMode = (ProgramInputMode)inputMode.GetInputMode((byte)i);

                        // Maps a program index to an environment slot: AutoPhone uses 4, StreamerA
                        // to StreamerC use 5, IPhone and later use 6, and other programs use their own
                        // index.
                        int e = i;
                        if (i == (int)ProgramIndex.AutoPhone)
                            e = 4;
                        else if (i >= (int)ProgramIndex.StreamerA && e <= (int)ProgramIndex.StreamerC)
                            e = 5;
                        else if (i >= (int)ProgramIndex.IPhone)
                            e = 6;

                        program.NativeEnvironmentId = environment.GetProgramEnvironmentID((byte)e);

                        program.TSGEnabled = criticalAlgoStatus.GetTSGEnabled((byte)i);

                        if(hiPlatform.InterfaceType > HIInterfaceType.Palpatine4 && i < features.Length)
                        {
                            program.DefaultStandardFeatures = new StandardFeatures(features[i]);
                            program.StandardFeatures = program.DefaultStandardFeatures;
                        }
                    }
                    
                }

                // update progress
                hearingInstrument.ConnectingProgress = 1f - pct + pct * ++completed / (double)fittedProgramsFlag.FlagCount;
            }
        }



        /// <summary>
        /// Read properties, and bind them to the hearing instrument model
        /// </summary>
        public async Task ReadProperties(IHIProperty[] toRead, HIProgressReading progress)
        {
            await hiPlatform.Read(toRead, progress);
            foreach (IHIProperty prop in toRead)
            {
                HIPlatformPiping.PipeToModelInstrument(root, prop, hearingInstrument);
            }
        }

        /// <summary>
        /// When connected we get all accessible values - this mean reading changed and new programs as well as everything else we know.
        /// </summary>
        public async Task Connected(bool all = false)
        {
            try
            {
                // Batch updating is ended in finally, so change notifications resume even when the
                // connect fails.
                NotifyPropertyChangedBase.BeginUpdating();
                hearingInstrument.IsBatchUpdating = true;

                // extract the information we need to do the correct fitting reading procedure
                // NOTE: We also use the firmware revision to be able to detect if our clone of a hearing instrument has been updated to a genuine CyveZo device 

                var programsVersion = root.LookupProperty(typeof(GNAvailableProgramsVersion));
                var fittedPrograms = root.LookupProperty(typeof(GNFittedPrograms));
                var lastFittingID = root.LookupProperty(typeof(GNLastFittedID));
                var firmwareRW = root.LookupProperty(typeof(DevInfoFWRevision));
                uint pvid = ((programsVersion != null && programsVersion.CachedValue != null && programsVersion.CachedValue.Length == 4) ? BitConverter.ToUInt32(programsVersion.CachedValue, 0) : 0);
                uint fp = ((fittedPrograms != null && fittedPrograms.CachedValue != null && fittedPrograms.CachedValue.Length == 4) ? BitConverter.ToUInt32(fittedPrograms.CachedValue, 0) : 0);
                long lfid = (lastFittingID != null && lastFittingID.CachedValue != null && lastFittingID.CachedValue.Length == 8) ? BitConverter.ToInt64(lastFittingID.CachedValue, 0) : (long)0;
                string fwid = ((firmwareRW != null && firmwareRW.CachedValue != null && firmwareRW.CachedValue.Length != 0) ? StringProperty.GetStringFromBytes(firmwareRW.CachedValue) : "");
                this.hearingInstrument.State = HearingInstrumentState.Connecting;
                this.hearingInstrument.ConnectingProgress = 0;

                // The first pass reads readable properties that have no cached value or no caching
                // strategy, and skips those read only on request. This covers 0 to 0.5 of the
                // progress.
                var props = root.Map((p, e) => e.Readable 
                            && p.Strategy != HICachedPropertyStrategy.OnlyOnRequest 
                            && ((p.CachedValue == null) || (p.Strategy == HICachedPropertyStrategy.None))).ToArray();

                await ReadProperties(props, (p, c, t) =>
                {
                    this.hearingInstrument.ConnectingProgress = 0.5f * c / t;
                });
                
                var fullAccessoryRead = false;

                var shouldApplyStandardFeatures = true;

                // A last fitting ID of 0 means no fitting was known, so all programs are loaded.
                if (lfid != 0)
                {
                    var fwidnew = ((firmwareRW != null && firmwareRW.CachedValue != null && firmwareRW.CachedValue.Length != 0) ? StringProperty.GetStringFromBytes(firmwareRW.CachedValue) : "");
                    // A firmware change counts only when an earlier revision was known.
                    bool fwchange = (fwid != "") && (fwid != fwidnew);

                    var lfidnew = (lastFittingID != null && lastFittingID.CachedValue != null && lastFittingID.CachedValue.Length == 8) ? BitConverter.ToInt64(lastFittingID.CachedValue, 0) : (long)0;

                    // A full reload is triggered by a new fitting ID, a model ID that does not
                    // match, a forced full read, or new firmware. The model ID is ulong.MaxValue
                    // when the device UUID changed, so a different aid forces a reload.
                    if (lfid != lfidnew || (long)this.hearingInstrument.LastFittedId != lfidnew || all || fwchange)
                    {
                        ModelExtensions.Log(this, "Lastfitting ID Changed reading all fitting properties");
                        // Ensure to reapply standard features after the logic below
                        shouldApplyStandardFeatures = false;

                        MapMethod map;
                        if (fwchange)
                        {
                            map = (p, e) => e.Readable && (p.Strategy == HICachedPropertyStrategy.Fitting || p.Strategy == HICachedPropertyStrategy.Firmware);
                        }
                        else
                        {
                            map = (p, e) => e.Readable && (p.Strategy == HICachedPropertyStrategy.Fitting);
                        }
                        props = root.Map(map).ToArray();

                        await ReadProperties(props, (p, c, t) =>
                        {
                            this.hearingInstrument.ConnectingProgress = 0.5f + ((0.25f) * c / t);
                        });

                        // Program reading owns the last quarter of the progress, after the fitting
                        // reads from 0.5 to 0.75.
                        await ReadAndHandlePrograms(true, 0.25f);

                        fullAccessoryRead = true;
                        this.hearingInstrument.LastFittedId = (ulong)lfidnew;
                    }
                    else
                    {
                        int newpvid = (int)((programsVersion != null && programsVersion.CachedValue != null && programsVersion.CachedValue.Length == 4) ? BitConverter.ToUInt32(programsVersion.CachedValue, 0) : 0);
                        uint newfp = ((fittedPrograms != null && fittedPrograms.CachedValue != null && fittedPrograms.CachedValue.Length == 4) ? BitConverter.ToUInt32(fittedPrograms.CachedValue, 0) : 0);
                        // With the fitting unchanged, programs are read again only when the
                        // program version or the fitted-program flags changed.
                        if ((newpvid != (int)pvid) || (newfp != fp))
                        {
                            await ReadAndHandlePrograms(false, 0.5f);
                        }
                    }
                }
                else
                {
                    shouldApplyStandardFeatures = false;

                    //We couldn't find the current fitting id in the array of available fittings in the device
                    //So now we have to apply the fitted program to masp data from last connected device

                    //Load all programs
                    await ReadAndHandlePrograms(true, 0.5f);

                    var lfidnew = (lastFittingID != null && lastFittingID.CachedValue != null && lastFittingID.CachedValue.Length == 8) ? BitConverter.ToInt64(lastFittingID.CachedValue, 0) : (long)0;
                    this.hearingInstrument.LastFittedId = (ulong)lfidnew;
                }

                // The link can drop (Bluetooth off detaches this binding) while the last read is
                // answered; a platform no longer trusted-connected fails the connect, as a later read would.
                if (hiPlatform.State != HIPlatformConnectionState.TrustedConnected)
                    throw new BLEDeviceDisconnectedException(hiPlatform.Device);

                this.hearingInstrument.ConnectingProgress = 1;
                this.hearingInstrument.State = HearingInstrumentState.Connected;

                // Features are read separately only when no full program load has already set
                // them.
                if (shouldApplyStandardFeatures)
                {
                    await ReadStandardFeatures();
                }

                // if any accessoiries have been applied (fitting patch) read them again - but not on a regular connect
                // we always read accessoiries on a full accessory read when LastFittedIDModelInstrument changes, so we don't read them again here
                await ReadAccessories(fullAccessoryRead);

             
                //Sink the initial hearing instrument to persistent store
                await HIPropertyGroupFactory.Store(root);

                // Model change handlers are attached only after the read is finished, so values
                // arriving from the device are not written back. Each reconnect adds them again
                // without removing the program handlers.
                this.hearingInstrument.PropertyChanged += Instrument_PropertyChanged;
                foreach (IProgram p in this.hearingInstrument.AllPrograms)
                {
                    p.PropertyChanged += Program_PropertyChanged;
                }
            }
            finally
            {
                NotifyPropertyChangedBase.EndUpdating();
                this.hearingInstrument.IsBatchUpdating = false;
                hearingInstrument.OwnerHS.OwnerHM.TriggerSystemCompleted();
            }
        }

        /// <summary>
        /// Attach to the hi platform and do direct bind
        /// </summary>
        public override async Task AttachHearingInstrumentToHIPlatform(IHearingInstrument iinstrument, IHIPlatform iplatform, bool skipSecurityStatusCheckParam, string bimodallyPairedDeviceUUIDParam, string bimodallyPairedDeviceOwnIdParam, TrustedBondInformation? trustedBondInformationParam = null)
        {
            var ipm = await Singleton.Get<IPersistenceManager>();

            hearingInstrument = iinstrument as HearingInstrument;

            {
                // A different device UUID resets the model's fitting ID, which forces a full
                // reload in Connected.
                if (hearingInstrument.UUID != iplatform.Device.UUID.ToString())
                {
                    this.hearingInstrument.LastFittedId = ulong.MaxValue;
                }

                bool all = hearingInstrument.UUID != iplatform.Device.UUID.ToString();

                this.hearingInstrument.UUID = iplatform.Device.UUID.ToString();

                hiPlatform = iplatform;
                this.root = await HIPropertyGroupFactory.GetForPlatform(this.hiPlatform, this.hearingInstrument);
                // Implicitly added to container upon start app with ApplicationState.UsedDevice

                this.hiPlatform.OnConnectionStateChanged += HiPlatform_OnConnectionStateChanged;
                this.hiPlatform.Device.OnDeviceBondStateChanged += HiDeviceOnBondStateChanged;

                this.hearingInstrument.RSSISubscriberCountChanged += HearingInstrumentRSSISubscriberCountChanged;

                this.hearingInstrument.OnGetAllGainDataArrayAsync += HearingInstrumentOnGetAllGainDataArrayAsync;
                this.hearingInstrument.OnGetADLInfoAsync += HearingInstrumentOnGetADLInfoAsync;
                this.hearingInstrument.OnGetChallengeResponseAsync += HearingInstrumentOnGetChallengeResponseAsync;
                this.hearingInstrument.OnGetDeviceHistoryRecordAsync += HearingInstrumentOnGetDeviceHistoryRecordAsync;

                this.hearingInstrument.OnApplyRemoteFineTuningPackageAsync += HearingInstrumentOnApplyRemoteFineTuningPackageAsync;

                // Called once directly, so RSSI forwarding starts if the model already has
                // subscribers.
                HearingInstrumentRSSISubscriberCountChanged(this.hearingInstrument, EventArgs.Empty);

                HiDeviceOnBondStateChanged(this.hiPlatform.Device);

                // Listens to every notifying property and to gain data, whether or not gain data
                // notifies.
                var properties = this.root.Map((p, e) => (e.Notifying == true || e is GNGainData)).ToArray();

                // Listeners are added before Connected, so changes made during the initial read
                // also reach the model.
                await hiPlatform.AddChangeListeners(properties, this.HI_OnPropertyChanged);
                this.hearingInstrument.State = HearingInstrumentState.Connecting;

                await Connected(all);
            }
        }

        /// <summary>
        /// Handle the end node of the direct dataflow by pipelining all changes back to the binded device
        /// </summary>
        public override void DetachHearingInstrumentFromHIPlatform(bool forget)
        {
            //Detach handlers and remove annotation from binding
            this.hiPlatform.OnConnectionStateChanged -= HiPlatform_OnConnectionStateChanged;

            //NOTE We need to find the bonding status of the device and may need to unbond with Android OS if there is no cause of such dependency

            hiPlatform.Device.OnDeviceBondStateChanged -= this.HiDeviceOnBondStateChanged;

            this.hearingInstrument.OnGetAllGainDataArrayAsync -= HearingInstrumentOnGetAllGainDataArrayAsync;
            this.hearingInstrument.OnGetADLInfoAsync -= HearingInstrumentOnGetADLInfoAsync;
            this.hearingInstrument.OnGetChallengeResponseAsync -= HearingInstrumentOnGetChallengeResponseAsync;
            this.hearingInstrument.OnGetDeviceHistoryRecordAsync -= HearingInstrumentOnGetDeviceHistoryRecordAsync;

            this.hearingInstrument.OnApplyRemoteFineTuningPackageAsync -= HearingInstrumentOnApplyRemoteFineTuningPackageAsync;

            this.hearingInstrument.PropertyChanged -= Instrument_PropertyChanged;
            foreach (IProgram p in this.hearingInstrument.AllPrograms)
            {
                p.PropertyChanged -= Program_PropertyChanged;
            }

            // Leave the we are paired structure untouched
            if (forget)
            {
                this.hearingInstrument.State = HearingInstrumentState.NotUsed;
                return;
            }

            this.hearingInstrument.State = HearingInstrumentState.Paired;
        }


        #region RSSI handling
        private void HearingInstrumentRSSISubscriberCountChanged(object sender, EventArgs e)
        {
            // Attaches when the first subscriber arrives and detaches when the last one leaves.
            if (!rssiListenerAtached && hearingInstrument.RSSISubscriberCount > 0)
            {
                rssiListenerAtached = true;
                hiPlatform.Device.OnRSSIReceived += this.HiDeviceOnRSSIReceived;
            }
            else if (rssiListenerAtached && hearingInstrument.RSSISubscriberCount == 0)
            {
                hiPlatform.Device.OnRSSIReceived -= this.HiDeviceOnRSSIReceived;
                rssiListenerAtached = false;
            }
        }

        private void HiDeviceOnRSSIReceived(IBLEDevice device, float rssiValue)
        {
            base.ApplyHearingInstrumentRSSI((int)rssiValue);
        }
        #endregion RSSI handling



        #region LLB ExchangeIDs and Challenge/Response
        private void HiDeviceOnBondStateChanged(IBLEDevice device)
        {
            if (hiPlatform.Device.BondedState == BLEBondState.Bonded)
            {
                // On an iOS device we need to do this.
                this.hearingInstrument.LLBondState = HILLBondState.Bonded;
            }
            else
            {
                this.hearingInstrument.LLBondState = HILLBondState.Unbonded;
            }
        }


        /// <summary>
        /// Any failure is reported as null instead of being thrown; the same applies to the other
        /// device requests below, and ADL returns its default.
        /// </summary>
        private async Task<byte[]> HearingInstrumentOnGetAllGainDataArrayAsync()
        {
            try
            {
                return await (await hiPlatform.Get<GNAllGainData>()).Read();
            }
            catch (Exception)
            {
            }
            return null;
        }

        private async Task<byte[]> HearingInstrumentOnGetChallengeResponseAsync(byte[] challenge)
        {
            try
            {
                return await (await hiPlatform.Get<GNCloudLogin>()).Challenge(challenge);
            }
            catch (Exception)
            {
            }
            return null;
        }

        private async Task<byte[]> HearingInstrumentOnGetDeviceHistoryRecordAsync(byte[] challenge)
        {
            try
            {
                return await (await hiPlatform.Get<GNDHR>()).GetDHR(challenge);
            }
            catch (Exception)
            {
            }
            return null;
        }

        private async Task<ADLInfo> HearingInstrumentOnGetADLInfoAsync()
        {
            try
            {
                GNReadADL adlData = await this.hiPlatform.Get<GNReadADL>();
                await adlData.Read();
                return new ADLInfo(adlData.Timestamp, adlData.Data);
            }
            catch (Exception)
            {

            }
            return ADLInfo.Default();
        }
        #endregion LLB ExchangeIDs and Challenge/Response



        #region Plumbing from model to RSLink

        /// <summary>
        /// This is needed as our latch within the gain window is murky sometimes.
        /// </summary>
        private void Instrument_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            HIPlatformPiping.PipeToPhysicalInstrument(this.hiPlatform, this.hearingInstrument, e.PropertyName);
        }

        private void Program_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Program p = sender as Program;
            if (p != null)
            {
                switch (e.PropertyName)
                {
                    case "Name":
                        // The task is not awaited; programlock keeps the selector and name write
                        // pairs in order.
                        SetProgramName(p);
                        break;
                    default:
                        break;
                }
            }
        }

        private async Task SetProgramName(Program p)
        {
            using (await programlock.LockAsync())
            {
                try
                {
                    var programNameSelector = await hiPlatform.Get<GNProgramNameSelector>();
                    var programName = await hiPlatform.Get<GNProgramName>();

                    await programNameSelector.SetProgramNameSelector((byte)p.Index);
                    // OriginalName is written rather than Name.
                    await programName.SetProgramName(p.OriginalName);
                }
                catch (BLEDeviceException)
                {
                    // ignore as we'll try setting program name next time we get a non-connected state machine update
                }
            }
        }

        #region RSLink to Model

        /// <summary>
        /// Handle any incoming change events from the database model object binding
        /// Note: This is where we take incomming changes back into the model
        /// When the change is set by the framework it means that the represented value has actually changed
        /// </summary>
        /// <param name="property"></param>
        private void HI_OnPropertyChanged(IHIProperty property)
        {
            HIPlatformPiping.PipeToModelInstrument(this.root, property, this.hearingInstrument);
        }
        #endregion RSLink to Model

        #endregion

        #region Handling platform to model state
        private void HiPlatform_OnConnectionStateChanged(IHIPlatform platform, HIPlatformConnectionState state)
        {
            try
            {
                if (state == HIPlatformConnectionState.TrustedConnected)
                {
                    // Not awaited; because of that, failures from Connected are not caught by this
                    // try block.
                    this.Connected(false);
                }
                else if (state == HIPlatformConnectionState.Disconnected)
                {
                    // A disconnect puts the model into Connecting and stops writes from the model
                    // to the device until the next connect attaches the handler again.
                    this.hearingInstrument.State = HearingInstrumentState.Connecting;
                    this.hearingInstrument.PropertyChanged -= Instrument_PropertyChanged;
                }
                else if (state == HIPlatformConnectionState.WaitingForDFUBond)
                {
                    // Selection for a firmware update parks the model as Paired and stops writes
                    // to the device.
                    this.hearingInstrument.State = HearingInstrumentState.Paired;
                    this.hearingInstrument.PropertyChanged -= Instrument_PropertyChanged;
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion Handling platform to model state
    }
}
