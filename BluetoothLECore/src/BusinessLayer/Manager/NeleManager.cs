/*
 * Controls the Nele feature and reports whether Nele or MFI streaming is active on the paired
 * hearing instruments. Activate and deactivate each send one Nele command through the device
 * access layer, and availability comes from the config file. Both status queries read the latest
 * active program info keyed by ear side. They return false unless the app mode is CONNECTED and
 * that dictionary has entries. The configured paired side then decides which ear's data counts,
 * and Bilateral reports true when either ear matches.
 */
using BluetoothLE.Core.BusinessLayer.Communication;
using BluetoothLE.Core.BusinessLayer.DeviceAccess;
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DBManager;
using Foundation.Core.BusinessLayer.DataStructures;
using Foundation.Core.BusinessLayer.Logger;
using System.Collections.Generic;

namespace BluetoothLE.Core.BusinessLayer.Manager
{
    public class NeleManager:INeleManager
    {
        private const string LogTag = "NeleManager";
        private readonly IActiveProgramInfoManager _activeProgramInfoManager;
        private readonly IConfigFileManager _configFileManager;
        private readonly IFoundationConfigurationManager _configurationManager;
        private readonly IBleDeviceAccess _bleDeviceAccess;
        /// <summary>
        /// Only stores its collaborators; no device traffic happens until a method is called.
        /// </summary>
        public NeleManager(IActiveProgramInfoManager activeProgramInfoManager, IBleDeviceAccess deviceAccess,IFoundationConfigurationManager configurationManager, IConfigFileManager configFileManager)
        {
            _activeProgramInfoManager = activeProgramInfoManager;
            _bleDeviceAccess = deviceAccess;
            _configurationManager = configurationManager;
            _configFileManager = configFileManager;
        }
        /// <summary>
        /// Only sends the command and reports nothing about whether the device applied it.
        /// </summary>
        public void ActivateNele()
        {
            _bleDeviceAccess.SendNeleCommand((byte)EnumNeleCommand.Activate);
        }
        public void DeactivateNele()
        {
            _bleDeviceAccess.SendNeleCommand((byte)EnumNeleCommand.Deactivate);
        }

        /// <summary>
        /// A missing config file counts as not available rather than throwing.
        /// </summary>
        public bool IsNeleAvailable()
        {
            var configfile = _configFileManager.GetConfigFile();
            return (configfile != null) && configfile.NeleAvailable;
        }

        public bool IsNeleActivated()
        {
            bool isNeleActivated = false;
            // Outside CONNECTED mode the program info is never consulted, so the answer is false.
            if (EnumAppMode.CONNECTED != _configurationManager.AppMode)
            {
                return isNeleActivated;
            }
            // The info is fetched on every call, so the answer follows whatever the manager holds
            // at that moment.
            Dictionary<EnumEarSide, BusinessLayer.DataStructures.ActiveProgramInfo.ActiveProgramInfo> activeProgramInfoDictionary = _activeProgramInfoManager.GetLatestActiveProgramInfo();
            BusinessLayer.DataStructures.ActiveProgramInfo.ActiveProgramInfo leftHi = null;
            BusinessLayer.DataStructures.ActiveProgramInfo.ActiveProgramInfo rightHi = null;

            // A null or empty dictionary means no ear data, giving false. A side absent from a
            // non-empty dictionary leaves its variable null through TryGetValue.
            if (activeProgramInfoDictionary != null && activeProgramInfoDictionary.Count > 0)
            {
                activeProgramInfoDictionary.TryGetValue(EnumEarSide.Left, out leftHi);
                activeProgramInfoDictionary.TryGetValue(EnumEarSide.Right, out rightHi);
            }
            else
            {
                return false;
            }

            // PairedHiSide selects which ear's UserControl.Nele flag decides. Left or Right uses
            // only that ear, even if the other ear has data.
            switch (_configurationManager.PairedHiSide)
            {
                case EnumEarSide.Left:

                    // The flag is read only after the null check, so a side that has not reported
                    // cannot count as active.
                    if (null != leftHi && leftHi.UserControl.Nele)
                        {
                            isNeleActivated =  true;
                        }
                            
            
                    
                    break;
                case EnumEarSide.Right:
                    if (null!=rightHi)
                        {
                            if (rightHi.UserControl.Nele)
                            {
                                isNeleActivated = true;   
                            }
                            
                        }

                    
                    break;
                // Bilateral works as an OR: left false and right true gives true, and a null side
                // is simply skipped.
                case EnumEarSide.Bilateral:
                    if (null != rightHi)
                    {
                       
                        if (rightHi.UserControl.Nele)
                            {
                                isNeleActivated = true;
                            }
                        
                    }
                    if (null != leftHi)
                    {
                        
                        if (leftHi.UserControl.Nele)
                            {
                                isNeleActivated = true;
                            }
                           
                       
                    }
                    break;
                // Any other side value is logged and leaves the result false.
                default:
                    Log.Message(string.Format("{0} Default case in paired hi side", LogTag));
                    break;
            }
            return isNeleActivated;
        }

        /// <summary>
        /// Uses the same mode gate, dictionary check and side selection as IsNeleActivated. Here
        /// the test is whether the ear's audio streaming source is MFI, and the local flag holds
        /// that result.
        /// </summary>
        public bool IsMfiStreaming()
        {
            var isNeleActivated = false;
            if (EnumAppMode.CONNECTED != _configurationManager.AppMode)
            {
                return isNeleActivated;
            }

            Dictionary<EnumEarSide, BusinessLayer.DataStructures.ActiveProgramInfo.ActiveProgramInfo> activeProgramInfoDictionary = _activeProgramInfoManager.GetLatestActiveProgramInfo();
            BusinessLayer.DataStructures.ActiveProgramInfo.ActiveProgramInfo leftHi = null;
            BusinessLayer.DataStructures.ActiveProgramInfo.ActiveProgramInfo rightHi = null;

            if (activeProgramInfoDictionary != null && activeProgramInfoDictionary.Count > 0)
            {
                activeProgramInfoDictionary.TryGetValue(EnumEarSide.Left, out leftHi);
                activeProgramInfoDictionary.TryGetValue(EnumEarSide.Right, out rightHi);
            }
            else
            {
                // Empty or missing program info means no MFI streaming can be confirmed.
                return false;
            }

            // Left or Right reads only that ear's AudioStreamingSourceValue, while Bilateral gives
            // true if either ear reports MFI.
            switch (_configurationManager.PairedHiSide)
            {
                case EnumEarSide.Left:
                    if (null != leftHi)
                    {
                        var audioStreamingMode = leftHi.AudioStreamingSource.AudioStreamingSourceValue;
                        if (audioStreamingMode == EnumAudioStreamingSource.MFI)
                        {
                            isNeleActivated = true;
                        }
                    }

                    break;
                case EnumEarSide.Right:
                    if (null != rightHi)
                    {
                        var audioStreamingMode = rightHi.AudioStreamingSource.AudioStreamingSourceValue;
                        if (audioStreamingMode == EnumAudioStreamingSource.MFI)
                        {
                            isNeleActivated = true;
                        }
                    }


                    break;
                case EnumEarSide.Bilateral:
                    if (null != rightHi)
                    {

                        var audioStreamingMode = rightHi.AudioStreamingSource.AudioStreamingSourceValue;
                        if (audioStreamingMode == EnumAudioStreamingSource.MFI)
                        {
                            isNeleActivated = true;
                        }

                    }
                    if (null != leftHi)
                    {

                        var audioStreamingMode = leftHi.AudioStreamingSource.AudioStreamingSourceValue;
                        if (audioStreamingMode == EnumAudioStreamingSource.MFI)
                        {
                            isNeleActivated = true;
                        }


                    }
                    break;
                // Unknown side values are logged and give false.
                default:
                    Log.Message(string.Format("{0} Default case in paired hi side", LogTag));
                    break;
            }
            return isNeleActivated;
        }
    }
}
