/*
 * Holds the shared constants for the Bluetooth LE layer and the base exception type that ties a
 * failure to the IBLEDevice it concerns. The constants are flags, a timeout, service and
 * characteristic UUIDs, and MTU sizes. Every more specific device exception derives from
 * BLEDeviceException, so one catch of that type also handles the disconnect case.
 */
using System;

namespace BLE
{
    public class GNConstants
    {
        /// <summary>
        /// These flags are const, so their values are copied into every assembly that reads them at
        /// compile time, and changing one needs a rebuild of those callers, not just this one.
        /// </summary>
        public const Boolean EnableDebugOutput = false;
        public const Boolean EnableDebugCommunicationOutput = false;

        public const Boolean EnableAutoListners = false;

        /// <summary>
        /// Also const, so it is inlined into callers in the same way as the flags above.
        /// </summary>
        public const Int32 TimeoutForOperation = 5000;

        //DRANOZA Service 
        public static Guid LeaService = new Guid("7D74F4BD-C74A-4431-862C-CCE884371592");
        /// <summary>
        /// These two follow the Bluetooth base UUID pattern, differing only in the 16-bit part of
        /// the first group.
        /// </summary>
        public static Guid ASHAService = new Guid("0000fdf0-0000-1000-8000-00805f9b34fb");
        public static Guid GNService = new Guid("0000fefe-0000-1000-8000-00805f9b34fb");
        public static Guid P5Service = new Guid("4D56D4F5-AF39-4885-9525-9F68C18FF451");


        // HI characteristics
        public static Guid GNVersion = new Guid("97C1C193-EA53-4312-9BD9-E52207D5E03D");
        public static Guid GNSecurityCap = new Guid("12257119-DDCB-4A12-9A08-1CD4DF7921BB");
        public static Guid GNTrustedAppChallenge = new Guid("ADD69BFC-EDC7-40A4-BA5E-5F0107C3B3AC");
        public static Guid GNCommand = new Guid("1959A468-3234-4C18-9E78-8DAF8D9DBF61");
        public static Guid GNNotify = new Guid("8B51A2CA-5BED-418B-B54B-22FE666AADD2");
        public static Guid GNPublicKey = new Guid("98E3949E-D4DD-421C-87B2-5A5DDC1AC26F");
        public static Guid GNBatteryLevel = new Guid("24E1DFF3-AE90-41BF-BFBD-2CF8DF42BF87");
        public static Guid GNPasscodeAttemptsLeft = new Guid("6D27FE99-0BFC-4C5E-9A3F-A4A271BB3D2A");

        // DFU characteristics
        public static Guid DFUService = new Guid("213885C7-488A-412C-BA95-E36436B88C42");

        public static Guid DFUVersion = new Guid("53DF4E1C-43E1-497E-8EDF-589F48AAFD9A");
        public static Guid DFUSecurityCap = new Guid("DEB1C8C1-EC5E-42D3-9D0F-4D108A3C612C");

        public static Guid DFUTrustedAppChallenge = new Guid("6EAE2D11-57A1-43BF-BE4A-6326D0D94E88");

        public static Guid DFUCommand = new Guid("B69669B0-EFFB-4568-9862-7D82F3391170");
        public static Guid DFUNotify = new Guid("1BCD1F06-1E72-4DAD-8EDB-8BFAEB4FE812");

        /// <summary>
        /// The public key, battery level and attempts-left UUIDs equal their GN counterparts above,
        /// so a characteristic matched by UUID alone fits either name.
        /// </summary>
        public static Guid DFUPublicKey = new Guid("98E3949E-D4DD-421C-87B2-5A5DDC1AC26F");
        public static Guid DFUBatteryLevel = new Guid("24E1DFF3-AE90-41BF-BFBD-2CF8DF42BF87");
        public static Guid DFUPasscodeAttemptsLeft = new Guid("6D27FE99-0BFC-4C5E-9A3F-A4A271BB3D2A");
        public static Guid DFUCertificateWrt = new Guid("C853AC0B-2175-4D1D-8396-8F866D1BA821");
        public static Guid DFUFlashWrt = new Guid("7009C09B-B94F-42D4-8D68-676059F153AB");
        public static Guid DFUMtu = new Guid("DE1E1FD9-6056-4D89-8C49-5C3907AB694F");

        // Others

        public static Guid CCDescriptor = new Guid("00002902-0000-1000-8000-00805f9b34fb");

        /// <summary>
        /// Both sizes hold 176, so code choosing LargeMTU over NormalMTU gets the same value.
        /// </summary>
        public static UInt32 NormalMTU = 176;
        public static UInt32 LargeMTU = 176;
    }

    /// <summary>
    /// As a subclass of BLEDeviceException it carries the same Device property and is caught by
    /// handlers for the base type.
    /// </summary>
    public class BLEDeviceDisconnectedException : BLEDeviceException
    {
        public BLEDeviceDisconnectedException(IBLEDevice device)
            : base(device)
        {
        }

        public BLEDeviceDisconnectedException(IBLEDevice device, String message)
            : base(device, message)
        {
        }

        public BLEDeviceDisconnectedException(IBLEDevice device, String message, Exception innerException)
            : base(device, message, innerException)
        {
        }
    }

    /// <summary>
    /// Base of all device errors here; it pairs the exception with the device it concerns, so a
    /// handler can tell which connection failed.
    /// </summary>
    public class BLEDeviceException : Exception
    {
        /// <summary>
        /// Set only by the constructors or by code in this assembly, so outside callers can read it
        /// but not retarget it.
        /// </summary>
        public IBLEDevice Device { get; internal set; }

        /// <summary>
        /// With no message given, Exception supplies its default message text.
        /// </summary>
        public BLEDeviceException(IBLEDevice device)
        {
            Device = device;
        }

        public BLEDeviceException(IBLEDevice device, String message)
            : base(message)
        {
            Device = device;
        }

        public BLEDeviceException(IBLEDevice device, String message, Exception innerException)
            : base(message, innerException)
        {
            Device = device;
        }
    }
}
