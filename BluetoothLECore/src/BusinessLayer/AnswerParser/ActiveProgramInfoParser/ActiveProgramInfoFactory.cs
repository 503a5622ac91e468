/*
 * Chooses an active-program parser from the device's firmware: the version check extracts the Hi
 * part of the stored firmware revision, and only a value equal to "5" selects the D10 V5 parser. A
 * new parser is built on every call.
 */
using BluetoothLE.Core.BusinessLayer.DBManager;
using Foundation.Core.BusinessLayer.Utilities;

namespace BluetoothLE.Core.BusinessLayer.AnswerParser.ActiveProgramInfoParser
{
    public class ActiveProgramInfoFactory
    {
        private const string HiFirmwareVersion5 = "5";

        private readonly IDeviceInformationManager _deviceInformationManager;

        private IActiveProgramInfoParser _factoryActiveProgramInfoParser;

        private readonly IFirmwareVersionCheck _firmwareVersionCheck;

        public ActiveProgramInfoFactory(IDeviceInformationManager devInfoManager, IFirmwareVersionCheck firmwareVersionCheck)
        {
            _deviceInformationManager = devInfoManager;
            _firmwareVersionCheck = firmwareVersionCheck;
        }

        public IActiveProgramInfoParser GetActiveProgramInfoParser()
        {
            string firmwareVersion = _firmwareVersionCheck.GetFirmwareVersion(FirmwareVersionType.Hi, _deviceInformationManager.FirmwareRevision);
            // This is exact ordinal string equality, so "5.0", " 5" or null all fall through to
            // the V6 parser.
            if (firmwareVersion == HiFirmwareVersion5)
            {
                _factoryActiveProgramInfoParser = new D10.V5.ActiveProgramInfoParser();
            }
            else
            {
                _factoryActiveProgramInfoParser = new D10.V6.ActiveProgramInfoParser();
            }
            return _factoryActiveProgramInfoParser;
        }
    }
}
