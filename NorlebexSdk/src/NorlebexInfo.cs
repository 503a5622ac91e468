/*
 * Holds serial numbers, firmware revisions and the model name, read from the Menaggio API's paired
 * devices when Init runs; until then the properties return null.
 */
using Com.Norlebex.Mobilesdk.Menaggio;
using SdkManager;
using System.Linq;
using System.Threading.Tasks;

namespace Norlebex.Sdk
{
	public class NorlebexInfo : SdkManager.Info
	{
		#region Private Members

		private string _SerialNumberLeft;
		private string _SerialNumberRight;
		private string _ModelNumber;
		private string _FirmwareRevisionLeft;
		private string _FirmwareRevisionRight;
		/// <summary>
		/// Read on each access from the shared manufacturer object.
		/// </summary>
		internal IMenaggioApi Api => NorlebexManufacturer.Api;

		#endregion

		#region Constructor

		internal NorlebexInfo()
		{
		}
		#endregion

		/// <summary>
		/// Takes the first paired device per side. A missing side yields an empty serial but a null
		/// firmware revision. Exceptions are logged and can leave the fields partly set.
		/// </summary>
		internal Task Init()
		{
			return UiThreadRunner.Run(() =>
			{
				try
				{
					var leftConnectedDevice = Api.PairedDevices.OfType<IMenaggioApiPairedDeviceInfo>().FirstOrDefault(item => item.Side == HDSide.Left);
					_SerialNumberLeft = leftConnectedDevice?.SerialNumber ?? "";
					_FirmwareRevisionLeft = leftConnectedDevice?.ProductId?.ExtractFirmwareVersion();

					var rightConnectedDevice = Api.PairedDevices.OfType<IMenaggioApiPairedDeviceInfo>().FirstOrDefault(item => item.Side == HDSide.Right);
					_SerialNumberRight = rightConnectedDevice?.SerialNumber ?? "";
					_FirmwareRevisionRight = rightConnectedDevice?.ProductId?.ExtractFirmwareVersion();

					// Model name comes from the left device when present, else the right, else an
					// empty string.
					var device = leftConnectedDevice ?? rightConnectedDevice;
					_ModelNumber = device?.GetProductDisplayName() ?? "";
				}
				catch (System.Exception e)
				{
					LogUtils.SdkLog(this, e);
				}
			});
		}

		#region Override Property
		public override string SerialNumberLeft => _SerialNumberLeft;
		public override string SerialNumberRight  => _SerialNumberRight;
		public override string ModelNumber => _ModelNumber;
		public override string FirmwareRevisionLeft => _FirmwareRevisionLeft;
		public override string FirmwareRevisionRight => _FirmwareRevisionRight;
		#endregion
	}
}
