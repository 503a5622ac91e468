/*
 * Wraps the Menaggio remote-control SDK as a hearing system with a left and a right side. A side
 * counts as present if it has either a discovery result or paired-device info. ConnectSdk looks up
 * the paired devices, creates a single RemoteControl, and starts connecting each present side.
 * That RemoteControl carries a listener which forwards connect, close, state and battery callbacks
 * back to this object. Connection, mute, charging and program queries all read through
 * RemoteControl, and most SDK calls go through UiThreadRunner with exceptions logged rather than
 * thrown. RefreshProperties pulls mute, volume and program state back from the SDK.
 */
using Com.Norlebex.Mobilesdk.Menaggio;
using Norlebex.Sdk;
using SdkManager;
using SdkManager.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Norlebex.Sdk
{
	/// <summary>
	/// Hearing system built from one discovery result; the other side is added with
	/// SetSecondaryDevice and sides are dropped with RemoveDevice.
	/// </summary>
	public class NorlebexHearingSystem : AbstractNorlebexHearingSystem
	{
		#region Constructors

		internal NorlebexHearingSystem(IMenaggioApiDiscoveryResult result) : base(result)
		{
		}


		#endregion

		#region Members

		/// <summary>
		/// Returns the left result when present, else the right one, which is null once both sides
		/// have been removed.
		/// </summary>
		internal IMenaggioApiDiscoveryResult GetPrimaryDevice()
		{
			return LeftDiscoveryResult == null ? RightDiscoveryResult : LeftDiscoveryResult;
		}

		/// <summary>
		/// Stores the result by its own Side, replacing whatever that slot held; any side other
		/// than Left goes to the right slot.
		/// </summary>
		internal void SetSecondaryDevice(IMenaggioApiDiscoveryResult secondaryDevice)
		{
			if (secondaryDevice.Side == HDSide.Left)
				LeftDiscoveryResult = secondaryDevice;
			else
				RightDiscoveryResult = secondaryDevice;
		}

		/// <summary>
		/// Clears the slot for the result's side without checking it is the same object. Returns
		/// true when no side remains, e.g. removing Left from a left-only system gives true.
		/// </summary>
		internal bool RemoveDevice(IMenaggioApiDiscoveryResult result)
		{
			if (result.Side == HDSide.Left)
				LeftDiscoveryResult = null;
			else
				RightDiscoveryResult = null;

			return LeftDiscoveryResult == null && RightDiscoveryResult == null;
		}

		#endregion

		/// <summary>
		/// Either stored result reporting HasContra is enough, so a system holding only one side
		/// still counts as binaural; this replaces the base rule that needs both sides.
		/// </summary>
		internal override bool IsBinaural
		{
			get
			{
				if (LeftDiscoveryResult !=  null && LeftDiscoveryResult.HasContra)
					return true;
				else if (RightDiscoveryResult != null && RightDiscoveryResult.HasContra)
					return true;

				return false;
			}
		}
	}

	/// <summary>
	/// Built directly from paired-device info; either argument may be null, which leaves that side
	/// absent unless a discovery result is set.
	/// </summary>
	public class PairedHearingSystem : AbstractNorlebexHearingSystem
	{
		#region Constructors

		internal PairedHearingSystem(IMenaggioApiPairedDeviceInfo leftInfo, IMenaggioApiPairedDeviceInfo rightInfo) : base(leftInfo, rightInfo)
		{
		}


		#endregion
	}

	/// <summary>
	/// SDK access goes through the shared NorlebexManufacturer.Api and the RemoteControl created in
	/// ConnectSdk.
	/// </summary>
	public abstract class AbstractNorlebexHearingSystem : BaseAbstractNorlebexHearingSystem
	{
		internal IMenaggioApi api => 
			NorlebexManufacturer.Api;
		/// <summary>
		/// Maps each HDSide to an isLeft flag, with anything not Left counting as right, before
		/// forwarding to the owning system.
		/// </summary>
		private class MenaggioApiHearingSystemListenerHandler : Java.Lang.Object, IRemoteControlListener
		{
			#region Private members

			private readonly AbstractNorlebexHearingSystem Device;

			#endregion

			#region Constructor

			public MenaggioApiHearingSystemListenerHandler(AbstractNorlebexHearingSystem device)
			{
				Device = device;
			}
			#endregion

			#region IRemoteControlListener

			/// <summary>
			/// Any reason other than NoFailure is logged and reported as a failed connect for that
			/// side.
			/// </summary>
			public void OnConnectCompleted(HDSide side, ConnectionFailureReason reason)
			{
				if (reason == ConnectionFailureReason.NoFailure)
				{
					Device.InternalOnConnectCompleted(side == HDSide.Left, false);
				}
				else
				{
					LogUtils.SdkLog(this, $"{reason}");
					Device.InternalOnConnectCompleted(side == HDSide.Left, true);
				}
			}

			public void OnConnectionClosed(HDSide side, DisconnectReason reason)
			{
				LogUtils.SdkLog(this, $"{reason}");
				Device.InternalOnConnectionClosed(side == HDSide.Left);
			}

			public void OnHearingSystemStateChanged()
			{
				Device.InternalOnHearingSystemStateChanged();
			}

			/// <summary>
			/// The reported percentage is not used; the battery info re-reads from the SDK, and the
			/// cast skips it when it is null or not a NorlebexBatteryInfo.
			/// </summary>
			public void OnChargePercentChanged(HDSide side, sbyte chargePercent)
			{
				if (side == HDSide.Left)
					(Device.LeftBatteryInfo as NorlebexBatteryInfo)?.UpdateFromSDK();
				else
					(Device.RightBatteryInfo as NorlebexBatteryInfo)?.UpdateFromSDK();
			}

			/// <summary>
			/// Declared async void because the interface method returns void; after the battery
			/// refresh it awaits GetConnectionState and stores the result.
			/// </summary>
			public async void OnIsChargingChanged(HDSide side, bool isCharging)
			{
				if (side == HDSide.Left)
					(Device.LeftBatteryInfo as NorlebexBatteryInfo)?.UpdateFromSDK();
				else
					(Device.RightBatteryInfo as NorlebexBatteryInfo)?.UpdateFromSDK();

				Device.ConnectionState = await Device.GetConnectionState();
			}
			#endregion
		}

		#region Public Members

		public IMenaggioApiPairedDeviceInfo LeftDeviceInfo {get; private set;}
		public IMenaggioApiPairedDeviceInfo RightDeviceInfo {get; private set;}

		#endregion

		#region Private Members

		/// <summary>
		/// Null until ConnectSdk creates it; most readers use null-conditional access and treat
		/// null as Disconnected.
		/// </summary>
		internal IRemoteControl RemoteControl;
		internal IMenaggioApiDiscoveryResult LeftDiscoveryResult;
		internal IMenaggioApiDiscoveryResult RightDiscoveryResult;
		/// <summary>
		/// Cached mute flags, written by the setters and by RefreshProperties from the SDK.
		/// </summary>
		private bool _IsLeftMute;
		private bool _IsRightMute;
		/// <summary>
		/// SDK programs behind the wrapped program list; replaced as a whole by PopulatePrograms.
		/// </summary>
		private IList<IRemoteControlProgram> _ProgramsSdk = new List<IRemoteControlProgram>();
		/// <summary>
		/// SDK index of the active program, compared with program Id in GetActiveProgram and
		/// SetActiveProgram.
		/// </summary>
		private int _ActiveProgramIndex;
		#endregion

		#region Constructors

		/// <summary>
		/// Places the result in the slot for its side; paired-device info stays null until
		/// ConnectSdk fills it.
		/// </summary>
		internal AbstractNorlebexHearingSystem(IMenaggioApiDiscoveryResult result)
		{
			if(result.Side == HDSide.Left)
				LeftDiscoveryResult = result;
			else
				RightDiscoveryResult = result;
		}

		internal AbstractNorlebexHearingSystem(IMenaggioApiPairedDeviceInfo leftInfo, IMenaggioApiPairedDeviceInfo rightInfo)
		{
			LeftDeviceInfo = leftInfo;
			RightDeviceInfo = rightInfo;
		}

		#endregion

		#region Overrides

		protected override void InternalInit()
		{
		}

		/// <summary>
		/// Runs the base initialisation and reports success whatever it returned.
		/// </summary>
		protected override async Task<bool> InitAfterConnection()
		{
			await base.InitAfterConnection();
			return true;
		}


		#endregion

		#region Properties

		/// <summary>
		/// Binaural only when both sides are present.
		/// </summary>
		internal override bool IsBinaural => HasLeft && HasRight;

		public override bool HasLeft => LeftDeviceInfo != null || LeftDiscoveryResult != null;

		public override bool HasRight => RightDeviceInfo != null || RightDiscoveryResult != null;

		/// <summary>
		/// Paired info's name takes precedence over the discovery result's name.
		/// </summary>
		public override string LeftBluetoothName => LeftDeviceInfo?.BluetoothName ?? LeftDiscoveryResult?.BluetoothName;
		public override string RightBluetoothName => RightDeviceInfo?.BluetoothName ?? RightDiscoveryResult?.BluetoothName;
		public override string BluetoothName
		{
			get
			{
				// Both sides give "Left A / Right B", one side gives just its part, none gives an
				// empty string.
				var strings = new List<string>();
				if(HasLeft)
					strings.Add($"Left {LeftBluetoothName}");

				if(HasRight)
					strings.Add($"Right {RightBluetoothName}");

				return string.Join(" / ", strings);
			}
		}

		/// <summary>
		/// Reads false and ignores writes while the left side is not connected.
		/// </summary>
		public override bool IsLeftMute
		{
			get
			{
				if (!IsLeftConnected)
					return false;

				return _IsLeftMute;
			}
			set
			{
				if (!IsLeftConnected)
					return;

				// Only a real change is sent to the device. The SDK call is queued without being
				// awaited, and a failure is only logged while the cached flag keeps the new value.
				if (SetProperty(ref _IsLeftMute, value))
				{
					UiThreadRunner.Run(() =>
					{
						try
						{
							RemoteControl.SetMicAttenuationOnSide(HDSide.Left, value);
						}
						catch (Exception e)
						{
							LogUtils.SdkLog(this, e);
						}
					});
				}
			}
		}

		/// <summary>
		/// Same pattern as IsLeftMute, for the right side.
		/// </summary>
		public override bool IsRightMute
		{
			get
			{
				if (!IsRightConnected)
					return false;

				return _IsRightMute;
			}
			set
			{
				if (!IsRightConnected)
					return;

				if (SetProperty(ref _IsRightMute, value))
				{
					UiThreadRunner.Run(() =>
					{
						try
						{
							RemoteControl.SetMicAttenuationOnSide(HDSide.Right, value);
						}
						catch (Exception e)
						{
							LogUtils.SdkLog(this, e);
						}
					});
				}
			}
		}

		/// <summary>
		/// True only when every present side reports Connected. With no side present it returns
		/// true, and a null RemoteControl counts as Disconnected.
		/// </summary>
		public override bool IsConnected
		{
			get
			{
				if (HasLeft)
				{
					if ((RemoteControl?.GetConnectionState(HDSide.Left) ?? HdConnectionState.Disconnected) != HdConnectionState.Connected)
						return false;
				}
				if(HasRight)
				{
					if ((RemoteControl?.GetConnectionState(HDSide.Right) ?? HdConnectionState.Disconnected) != HdConnectionState.Connected)
						return false;
				}

				return true;
			}
		}

		/// <summary>
		/// False for an absent side or a null RemoteControl.
		/// </summary>
		public override bool IsLeftConnected
		{
			get
			{
				if (HasLeft)
				{
					return (RemoteControl?.GetConnectionState(HDSide.Left) ?? HdConnectionState.Disconnected) == HdConnectionState.Connected;
				}
				return false;
			}
		}

		public override bool IsRightConnected
		{
			get
			{
				if (HasRight)
				{
					return (RemoteControl?.GetConnectionState(HDSide.Right) ?? HdConnectionState.Disconnected) == HdConnectionState.Connected;
				}
				return false;
			}
		}
		#endregion

		#region Override Methods

		/// <summary>
		/// Any SDK state other than the three named ones becomes Error.
		/// </summary>
		protected override Task<ConnectionState> SideConnectionState(bool isLeft)
		{
			return UiThreadRunner.Run(() =>
			{
				var connectionState = RemoteControl?.GetConnectionState(isLeft ? HDSide.Left : HDSide.Right) ?? HdConnectionState.Disconnected;
				if (connectionState == HdConnectionState.Connected)
					return ConnectionState.Connected;
				if (connectionState == HdConnectionState.Connecting)
					return ConnectionState.Connecting;
				if (connectionState == HdConnectionState.Disconnected)
					return ConnectionState.Disconnected;
				return ConnectionState.Error;
			});
		}

		/// <summary>
		/// Asks the SDK only when that side is connected; otherwise reports false.
		/// </summary>
		protected override Task<bool> IsCharging(bool isLeft)
		{
			return UiThreadRunner.Run(() =>
			{
				bool isCharging = false;
				if ((RemoteControl?.GetConnectionState(isLeft ? HDSide.Left : HDSide.Right) ?? HdConnectionState.Disconnected) == HdConnectionState.Connected)
					isCharging = RemoteControl?.GetIsCharging(isLeft ? HDSide.Left : HDSide.Right) ?? false;

				return isCharging;
			});
		}

		/// <summary>
		/// Re-reads both paired-device infos (the first entry per side, or null) on every call, but
		/// creates RemoteControl only when none exists yet. It then starts connecting each present
		/// side that is Disconnected; a side that is already Connecting leaves ConnectionState
		/// untouched. Any exception is logged and sets Error.
		/// </summary>
		protected override void ConnectSdk()
		{
			try
			{
				LeftDeviceInfo = api.PairedDevices.OfType<IMenaggioApiPairedDeviceInfo>().FirstOrDefault(item => item.Side == HDSide.Left);
				RightDeviceInfo = api.PairedDevices.OfType<IMenaggioApiPairedDeviceInfo>().FirstOrDefault(item => item.Side == HDSide.Right);

				if (RemoteControl == null)
				{
					// The listener holds this system, so SDK callbacks reach its InternalOn
					// methods.
					RemoteControl = api.CreateRemoteControl(new MenaggioApiHearingSystemListenerHandler(this), LeftDeviceInfo, RightDeviceInfo);
				}
				if (HasLeft)
				{
					var connectionState = RemoteControl.GetConnectionState(HDSide.Left);
					if (connectionState == HdConnectionState.Disconnected)
					{
						RemoteControl.Connect(HDSide.Left);
						ConnectionState = ConnectionState.Connecting;
					}
					else if (connectionState == HdConnectionState.Connected)
					{
						ConnectionState = ConnectionState.LeftConnected;
					}
				}
				if (HasRight)
				{
					var connectionState = RemoteControl.GetConnectionState(HDSide.Right);
					if (connectionState == HdConnectionState.Disconnected)
					{
						RemoteControl.Connect(HDSide.Right);
						ConnectionState = ConnectionState.Connecting;
					}
					else if (connectionState == HdConnectionState.Connected)
					{
						ConnectionState = ConnectionState.RightConnected;
					}
				}
			}
			catch (Exception e)
			{
				LogUtils.SdkLog(this, e);
				ConnectionState = ConnectionState.Error;
			}
		}

		/// <summary>
		/// Sets Disconnecting at once; the SDK disconnects are queued and not awaited, so this
		/// returns before the SDK has acted.
		/// </summary>
		public override void Disconnect()
		{
			ConnectionState = ConnectionState.Disconnecting;

			UiThreadRunner.Run(() =>
			{
				try
				{
					if (HasLeft)
						RemoteControl?.Disconnect(HDSide.Left);
					if(HasRight)
						RemoteControl?.Disconnect (HDSide.Right);

				}
				catch (Exception e)
				{
					LogUtils.SdkLog(this, e);
				}
			});
		}

		/// <summary>
		/// Replaces both the SDK list and _Programs, making a new NorlebexProgram wrapper for each
		/// SDK program on every call.
		/// </summary>
		private Task PopulatePrograms()
		{
			return UiThreadRunner.Run(() =>
			{
				try
				{
					_ProgramsSdk = RemoteControl?.ProgramsOnToggle;
					_Programs.ReplaceRange(_ProgramsSdk?.Select(x => (IProgram)new NorlebexProgram(x, this)));
				}
				catch (Exception e)
				{
					LogUtils.SdkLog(this, e);
				}
			});
		}

		/// <summary>
		/// Returns the program whose Id equals the stored active index, or null when none matches
		/// or the list is null.
		/// </summary>
		protected override IProgram GetActiveProgram()
		{
			return ProgramsSdk?.FirstOrDefault(x => x.Id == _ActiveProgramIndex);
		}

		/// <summary>
		/// Returns false when the program is unknown or already active. Otherwise it stores the
		/// index first and queues the activation, returning true even if the SDK call later fails
		/// and is only logged.
		/// </summary>
		protected override bool SetActiveProgram(IProgram program)
		{
			// Matches on the program Id, which NorlebexProgram takes from the SDK index.
			var sdkProgram = _ProgramsSdk?.FirstOrDefault(x => x?.Index == program?.Id);

			if (sdkProgram == null)
				return false;

			if (_ActiveProgramIndex == sdkProgram.Index)
				return false;

			_ActiveProgramIndex = sdkProgram.Index;
			UiThreadRunner.Run(() =>
			{
				try
				{
					RemoteControl.ActivateProgram(sdkProgram);
				}
				catch (Exception e)
				{
					LogUtils.SdkLog(this, $"program: {program}" +
											$" ex: {e}");
				}
			});
			return true;
		}

		/// <summary>
		/// Does nothing unless every present side is connected. For each connected side it reloads
		/// mute and volume, then compares program counts to decide the order of reloading and
		/// reading the active index. With full set it also awaits RetrieveInfos; any exception is
		/// logged and ends the refresh.
		/// </summary>
		protected override Task RefreshProperties(bool full)
		{
			return UiThreadRunner.Run(async () =>
			{
				if (!IsConnected)
					return;

				try
				{
					if (IsLeftConnected)
					{
						SetProperty(ref _IsLeftMute, RemoteControl.GetMicAttenuation(HDSide.Left));
						await (VolumeCalculatorLeft as NorlebexVolumeCalculator).UpdateFromSdk();
					}
					if (IsRightConnected)
					{
						SetProperty(ref _IsRightMute, RemoteControl.GetMicAttenuation(HDSide.Right));
						await (VolumeCalculatorRight as NorlebexVolumeCalculator).UpdateFromSdk();
					}
					// More programs on the device: the list is reloaded first so the new active
					// index can be found among the wrappers.
					if (RemoteControl.ProgramsOnToggle.Count > ProgramsSdk.Count)
					{
						await PopulatePrograms();
						_ActiveProgramIndex = RemoteControl.ActiveProgram.Index;
						// Refreshes the balance volume only when the active program has a
						// NorlebexBalanceVolumeCalculator; otherwise a completed task is awaited.
						await ((GetActiveProgram()?.BalanceVolume?.VolumeCalculator as NorlebexBalanceVolumeCalculator)?.UpdateFromSdk() ?? Task.CompletedTask);
						RaiseActiveProgramChangedFromHA();
					}
					else if (this.ProgramsSdk.Count > RemoteControl.ProgramsOnToggle.Count)
					{
						// Fewer programs on the device: the active program is resolved against the
						// old list before it is reloaded.
						_ActiveProgramIndex = RemoteControl.ActiveProgram.Index;
						await ((GetActiveProgram()?.BalanceVolume?.VolumeCalculator as NorlebexBalanceVolumeCalculator)?.UpdateFromSdk() ?? Task.CompletedTask);
						RaiseActiveProgramChangedFromHA();
						await PopulatePrograms();
					}
					else
					{
						// Same count: the list is kept and only the active program and its balance
						// volume are re-read.
						_ActiveProgramIndex = RemoteControl.ActiveProgram.Index;
						await ((GetActiveProgram()?.BalanceVolume?.VolumeCalculator as NorlebexBalanceVolumeCalculator)?.UpdateFromSdk() ?? Task.CompletedTask);
						RaiseActiveProgramChangedFromHA();
					}

					if(full)
						await RetrieveInfos();
				}
				catch (Exception e)
				{
					LogUtils.SdkLog(this, e);
				}
			});
		}

		
		/// <summary>
		/// Disposes the RemoteControl if one was created.
		/// </summary>
		public override void Forget()
		{
			RemoteControl?.Dispose();
		}
		#endregion
	}
}
