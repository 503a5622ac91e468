using Android.Content;
using Android.Util;
using Taltalin.Core.Common;
using Taltalin.Core.Connection;
using Taltalin.Core.Devices;
using Nito.AsyncEx;
using Taltalin.Core;
using Taltalin.Droid;
using SdkManager;
using Taltalin.Sdk.Shared;
using Task = System.Threading.Tasks.Task;
using Brand = SdkManager.Brand;

// ReSharper disable once CheckNamespace
namespace Taltalin.Sdk
{
    /// <summary>
    /// Android side of the Taltalin manufacturer; it adds no MFi support and allows removing
    /// hearing aids from Bluetooth settings.
    /// </summary>
    public class TaltalinManufacturer : BaseTaltalinManufacturer
    {
        internal TaltalinManufacturer(Brand selectedBrand) : base(selectedBrand)
        {
        }

        public override bool IsHAFromBTSettingsRemovalSupported => true;

        public override MfiType MfiSupportType => MfiType.NoMfiSupport;

        public static void Register(Brand selectedBrand)
        {
            // Registration hands a new instance for the given brand to the app's device manager.
            Manufacturer.Register(new TaltalinManufacturer(selectedBrand));
        }

        internal override void InternalInit()
        {
            Droid.Taltalin.Init();
        }
    }
}
