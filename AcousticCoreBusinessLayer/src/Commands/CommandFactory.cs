/*
 * Turns a generic command into the matching acoustic command by switching on its CommandType and
 * passing on the values that command needs. It returns null when the input is not a Command or
 * when its type has no case.
 */
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;

namespace Acoustic.Core.BusinessLayer.Commands
{
	public class CommandFactory
	{
		public AcousticCommand GetCommand(ICommand command)
		{
			var cmd = command as Command;
			AcousticCommand acousticCommand = null;

			if (null != cmd)
			{
				switch (cmd.CommandType)
				{
					case EnumCommand.IZoom:
						acousticCommand = new IZoomCommand(cmd.Value1);
						break;
					case EnumCommand.Program:
						acousticCommand = new ProgramCommand(cmd.Value1);
						break;
					case EnumCommand.ReceiverMute:
						// For Both, the side-less constructor is used, so HiSide is not set here;
						// any other side is passed on.
						acousticCommand = cmd.HiSide == EnumEarSide.Both
												? new ReceiverMuteCommand(cmd.Value1)
												: new ReceiverMuteCommand(cmd.Value1, cmd.HiSide);
						break;
					case EnumCommand.RfOnOff:
						acousticCommand = new RfOpModeCommand(cmd.Value1);
						break;
					case EnumCommand.Slnf:
						// Slnf and BatteryStatus commands are built from CommandId rather than
						// Value1.
						acousticCommand = new SlnfCommand(cmd.CommandId);
						break;
					case EnumCommand.SoundControl:
						acousticCommand = new SoundControlCommand(cmd.Value1);
						break;
					case EnumCommand.Tinnitus:
						acousticCommand = cmd.HiSide == EnumEarSide.Both
												? new TinnitusCommand((byte)(15 - cmd.Value1))
												: new TinnitusCommand((byte)(15 - cmd.Value1), cmd.HiSide);
						break;
					case EnumCommand.Volume:
						acousticCommand = cmd.HiSide == EnumEarSide.Both
												? new VolumeCommand((byte)(15 - cmd.Value1))
												: new VolumeCommand((byte)(15 - cmd.Value1), cmd.HiSide);
						break;
					case EnumCommand.BatteryStatus:
						acousticCommand = new BatteryStatusCommand(cmd.CommandId);
						break;
					case EnumCommand.Pairing:
						acousticCommand = new AcousticPairingCommand(cmd.Value1);
						break;
					case EnumCommand.FourBandEqualizer:
						acousticCommand = new FourBandEqualizerCommand(cmd.FourBandEqualizer, cmd.HiSide);
						break;
					case EnumCommand.BasicFitting:
						acousticCommand = new BasicFittingCommand(cmd.Value1, cmd.Value2, cmd.Value3, cmd.FourBandEqualizer, cmd.HiSide);
						break;
					case EnumCommand.CrosVolume:
						acousticCommand = new CrosVolumeCommand(cmd.Value1, cmd.HiSide);
						break;
				}
			}

			return acousticCommand;
		}
	}
}
