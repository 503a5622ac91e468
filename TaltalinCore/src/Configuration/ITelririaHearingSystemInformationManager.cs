/*
 * Public contract for reading a hearing aid's battery status, firmware version and software
 * version asynchronously, each wrapped in Maybe, with the software version also typed as
 * FirmwareVersion. Spatial configuration availability is read synchronously for a whole hearing
 * system. Handlers can also subscribe to battery status changes and to FitBit data.
 */
using System;
using System.Threading.Tasks;
using Taltalin.Core.Devices;
using Taltalin.Core.FitBit;
using Taltalin.Core.SpatialConfigurator;

namespace Taltalin.Core.Configuration
{
    public interface ITelririaHearingSystemInformationManager
    {
        Task<Maybe<BatteryStatus>> GetBatteryStatus(HearingAid hearingAid);
        Task<Maybe<FirmwareVersion>> GetFirmwareVersion(HearingAid hearingAid);
        Task<Maybe<FirmwareVersion>> GetSoftwareVersion(HearingAid hearingAid);
        Maybe<SpatialConfigurationAvailability> GetSpatialConfigurationAvailability(HearingSystem hearingSystem);
        void RegisterForBatteryStatusChanged(Action<BatteryStatusChangedArgs> action);
        void UnregisterForBatteryStatusChanged(Action<BatteryStatusChangedArgs> action);
        void RegisterForFitBitData(Action<FitBitData> action);
        void UnregisterForFitBitData(Action<FitBitData> action);
    }
}
