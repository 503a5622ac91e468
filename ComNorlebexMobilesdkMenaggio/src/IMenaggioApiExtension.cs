/*
 * Pairs hearing devices through the internal SDK implementation and turns its per-device pairing
 * callbacks into calls on the public pairing callback. It also derives display names from a
 * product id and a private label. Monaural pairing wraps the caller's callback in a forwarder that
 * adds the device serial to abort and failure reports. Binaural pairing starts two pairing runs
 * that share one aggregating callback. That callback records each side's outcome and reports one
 * combined result once both sides have finished. The display-name helpers take the first
 * ';'-separated segment of the product id and look it up in a fixed table, for one private label
 * only.
 */
using System;
using Android.Runtime;
using static Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl;

namespace Com.Norlebex.Mobilesdk.Menaggio
{
	/// <summary>
	/// <para> Interface that provides some additional interfaces for easier access for CSharp.</para>
	/// </summary>
	public static class IMenaggioApiExtension
	{
		/// <summary>
		/// <para> Runs pairing process with the discovered left and right device and invokes the callback functions depending on the result.</para>
		/// </summary>
		/// <param name="menaggioApi"><para> framework access </para></param>
		/// <param name="leftResult"><para> left hearing device </para></param>
		/// <param name="rightResult"><para> right hearing device</para></param>
		/// <param name="callback"><para> </para></param>
		public static void StartBinauralPairing(this IMenaggioApi menaggioApi, IMenaggioApiDiscoveryResult leftResult, IMenaggioApiDiscoveryResult rightResult, IMenaggioApiPairingCallback callback)
		{
			// One callback instance is passed to both pairing runs so its fields can collect the
			// left and right outcomes together. The casts below throw InvalidCastException if
			// menaggioApi is not an Internal.SdkApiImpl.
			MyBinauralPairingCallback pairingCallback = new MyBinauralPairingCallback(callback, leftResult, rightResult);
			((Internal.SdkApiImpl)menaggioApi).StartPairing(leftResult, pairingCallback);
			((Internal.SdkApiImpl)menaggioApi).StartPairing(rightResult, pairingCallback);
		}

		/// <summary>
		/// <para> Runs pairing process with the discovered device and invokes the callback functions depending on the result.</para>
		/// </summary>
		/// <param name="menaggioApi"><para> framework access</para></param>
		/// <param name="device"><para> hearing device </para></param>
		/// <param name="callback"><para> </para></param>
		public static void StartMonauralPairing(this IMenaggioApi menaggioApi, IMenaggioApiDiscoveryResult device, IMenaggioApiPairingCallback callback)
		{
			// The wrapper keeps the discovered device so that abort and failure reports, which
			// carry no device of their own, can still name its serial number.
			MyPairingCallback pairingCallback = new MyPairingCallback(callback, device);
			((Internal.SdkApiImpl)menaggioApi).StartPairing(device, pairingCallback);
		}
	}

	public static class DeviceInfoExtension
	{
		/// <summary>
		/// The product-id table below is consulted only when the private label equals this value;
		/// any other label returns the device label unchanged.
		/// </summary>
		private static readonly int PrivateLabelFlagTelriria = 14;

		/// <summary>
		/// Returns the table name when the label matches and the id is listed. Otherwise, including
		/// a null id or an unlisted id, it falls back to deviceLabel.
		/// </summary>
		private static string GetProductDisplayName(string device, int privateLabel, string deviceLabel)
		{
			if (privateLabel == PrivateLabelFlagTelriria && device != null)
			{
				switch (device)
				{
					case "067-1241":
						return "ampli-connect R 3 BD PH";
					case "067-1242":
						return "ampli-connect R 4 BD PH";
					case "067-1243":
						return "ampli-connect R 5 BD PH";
					case "067-1306":
						return "ampli-connect R 3 M 312";
					case "067-1303":
						return "ampli-connect R 4 M 312";
					case "067-1300":
						return "ampli-connect R 5 M 312";
					case "067-1318":
						return "ampli-energy R 2 M R";
					case "067-1316":
						return "ampli-energy R 3 M R";
					case "067-1314":
						return "ampli-energy R 4 M R";
					case "067-1312":
						return "ampli-energy R 5 M R";
					case "067-1309":
						return "ampli-mini R 2 M 312";
					case "067-1320":
						return "ampli-connect B 5 M 312-S";
					case "067-1323":
						return "ampli-connect B 4 M 312-S";
					case "067-1326":
						return "ampli-connect B 3 M 312-S";
					case "067-1332":
						return "ampli-energy B 5 M R";
					case "067-1333":
						return "ampli-energy B 4 M R";
					case "067-1334":
						return "ampli-energy B 3 M R";
					case "067-1335":
						return "ampli-energy B 2 M R";
					case "067-1329":
						return "ampli-easy B 2 M 312-S";
					default:
						break;
				}
			}
			return deviceLabel;
		}

		/// <summary>
		/// <para> Gets the product name which should be displayed. Depends on the device number and private label.</para>
		/// </summary>
		public static string GetProductDisplayName(this IMenaggioApiPairedDeviceInfo pairedDeviceInfo)
		{
			// Only the segment before the first ';' is matched: "067-1241;abc" looks up
			// "067-1241". An id with no ';' is used whole, as the single element Split returns.
			string[] productIds = pairedDeviceInfo.ProductId.Split(';');
			string device = productIds[0];
			return GetProductDisplayName(device, pairedDeviceInfo.PrivateLabel, pairedDeviceInfo.DeviceLabel);
		}

		/// <summary>
		/// <para> Gets the product name which should be displayed. Depends on the device number and private label.</para>
		/// </summary>
		public static string GetProductDisplayName(this IMenaggioApiDiscoveryResult discoveredDeviceInfo)
		{
			// Same lookup as the paired-device overload, fed from a discovery result before
			// pairing.
			string[] productIds = discoveredDeviceInfo.ProductId.Split(';');
			string device = productIds[0];
			return GetProductDisplayName(device, discoveredDeviceInfo.PrivateLabel, discoveredDeviceInfo.DeviceLabel);
		}
	}

	/// <summary>
	/// Forwards internal pairing results for a single device to the public callback, adding the
	/// stored device's serial number to abort and failure reports.
	/// </summary>
	class MyPairingCallback : Java.Lang.Object, IMenaggioApiInternalPairingCallback
	{
		private readonly IMenaggioApiPairingCallback pairingDelegate;
		private readonly IMenaggioApiDiscoveryResult device;

		public MyPairingCallback(IMenaggioApiPairingCallback del, IMenaggioApiDiscoveryResult device)
		{
			pairingDelegate = del;
			this.device = device;
		}

		public void OnPairingAborted()
		{
			pairingDelegate.OnPairingAborted(device.SerialNumber);
		}

		public void OnPairingSuccess(IMenaggioApiPairedDeviceInfo deviceInfo)
		{
			pairingDelegate.OnPairingSuccess(deviceInfo);
		}

		public void OnPairingFailed(PairingFailedReason reason)
		{
			pairingDelegate.OnPairingFailed(device.SerialNumber, reason);
		}
	}

	/// <summary>
	/// Aggregates the two runs of a binaural pairing. Each internal callback marks one side
	/// finished and stores that side's outcome. CheckPairingFinished reports to the public callback
	/// only after both sides are marked.
	/// </summary>
	class MyBinauralPairingCallback : Java.Lang.Object, IMenaggioApiInternalPairingCallback
	{
		private readonly IMenaggioApiPairingCallback pairingDelegate;
		private readonly IMenaggioApiDiscoveryResult leftDevice;
		private readonly IMenaggioApiDiscoveryResult rightDevice;
		private bool leftFinished = false;
		private bool rightFinished = false;
		private bool leftAborted = false;
		private bool rightAborted = false;
		private bool leftSuccessfull = false;
		private bool rightSuccessfull = false;
		private bool leftFailed = false;
		private bool rightFailed = false;

		private IMenaggioApiPairedDeviceInfo leftDeviceInfo = null;
		private IMenaggioApiPairedDeviceInfo rightDeviceInfo = null;
		private PairingFailedReason leftErrorReason;
		private PairingFailedReason rightErrorReason;

		public MyBinauralPairingCallback(IMenaggioApiPairingCallback del, IMenaggioApiDiscoveryResult leftDevice, IMenaggioApiDiscoveryResult rightDevice)
		{
			pairingDelegate = del;
			this.leftDevice = leftDevice;
			this.rightDevice = rightDevice;
		}


		/// <summary>
		/// An abort carries no device, so it is booked to the left side if left has not finished
		/// yet, and otherwise to the right side.
		/// </summary>
		public void OnPairingAborted()
		{
			if (!leftFinished)
			{
				leftFinished = true;
				leftAborted = true;
			}
			else
			{
				rightFinished = true;
				rightAborted = true;
			}

			CheckPairingFinished();
		}

		public void OnPairingSuccess(IMenaggioApiPairedDeviceInfo deviceInfo)
		{
			// Success is matched to a side by serial number: a serial equal to the left device's
			// goes left, and any other serial goes right.
			if (IsLeftDevice(deviceInfo.SerialNumber))
			{
				leftFinished = true;
				leftSuccessfull = true;
				leftDeviceInfo = deviceInfo;
			}
			else
			{
				rightFinished = true;
				rightSuccessfull = true;
				rightDeviceInfo = deviceInfo;
			}

			CheckPairingFinished();
		}

		public void OnPairingFailed(PairingFailedReason reason)
		{
			// Like aborts, failures are booked to the left slot first, then to the right one. Each
			// keeps its reason for the combined report.
			if (!leftFinished)
			{
				leftFinished = true;
				leftFailed = true;
				leftErrorReason = reason;
			}
			else
			{
				rightFinished = true;
				rightFailed = true;
				rightErrorReason = reason;
			}

			CheckPairingFinished();
		}

		private bool IsLeftDevice(string serial)
		{
			// serial must not be null here, because Equals is called on it.
			return serial.Equals(leftDevice.SerialNumber);
		}

		private void CheckPairingFinished()
		{
			// Once both sides are done, an abort on either side wins, then a failure on either
			// side, then success of both. Example: left succeeded and right failed with reason R,
			// so OnBinauralPairingFailed is called with R.
			if (leftFinished && rightFinished)
			{
				if (leftAborted || rightAborted)
				{
					if (pairingDelegate != null)
					{
						pairingDelegate.OnBinauralPairingAborted(leftDevice.SerialNumber, rightDevice.SerialNumber);
					}
				}
				else if (leftFailed || rightFailed)
				{
					if (pairingDelegate != null)
					{
						// When both sides failed, the left side's reason is the one reported.
						PairingFailedReason reason = leftFailed ? leftErrorReason : rightErrorReason;
						pairingDelegate.OnBinauralPairingFailed(leftDevice.SerialNumber, rightDevice.SerialNumber, reason);
					}
				}
				else if (leftSuccessfull && rightSuccessfull)
				{
					if (pairingDelegate != null)
					{
						pairingDelegate.OnBinauralPairingSuccess(leftDeviceInfo, rightDeviceInfo);
					}
				}
				else if (pairingDelegate != null)
				{
					pairingDelegate.OnBinauralPairingFailed(leftDevice.SerialNumber, rightDevice.SerialNumber, PairingFailedReason.Unknown);
				}
			}
		}
	}
}
