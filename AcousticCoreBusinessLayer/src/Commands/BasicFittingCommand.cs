/*
 * Combines up to four settings into one tone for the same ear side. It builds a volume, sound
 * control, program and four-band equalizer command and merges their tones in that order with a gap
 * of 125. A byte setting equal to 255 is left out, and so is a null equalizer map. The merged tone
 * is built on the first read of Tone and then cached in _tone.
 */
using System.Collections.Generic;
using Acoustic.Core.BusinessLayer.ToneGeneration;
using Autofac;
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;

namespace Acoustic.Core.BusinessLayer.Commands
{
	public class BasicFittingCommand : AcousticCommand
	{
		byte[] _tone;
		private readonly byte _volume;
		private readonly byte _soundControl;
		private readonly byte _program;
		private readonly IDictionary<EnumFourBandEqualizer, int> _fourBandEqualizer;
		const int ToneMuteLength = 125;

		public BasicFittingCommand(byte volume, 
									byte soundControl, 
									byte program, 
									IDictionary<EnumFourBandEqualizer, int> fourBand, 
									EnumEarSide hiSide)
		{
			CommandId = 0;
			Classifier = EnumCommandClassifier.BasicFitting;

			HiSide = hiSide;
			_volume = volume;
			_soundControl = soundControl;
			_program = program;
			_fourBandEqualizer = fourBand;
		}

		public override byte[] Tone
		{
			get
			{
				IList<byte[]> tones = new List<byte[]>();

				if (_tone == null)
				{
					AcousticTone at;

					using (var lifetimeScope = Foundation.Core.BusinessLayer.Configuration.AutofacContainer.IoCContainer.BeginLifetimeScope())
					{
						at = lifetimeScope.Resolve<AcousticTone>();
					}

					// 255 marks an unset setting. The volume goes to VolumeCommand as given,
					// without the 15 - x inversion that CommandFactory applies for standalone
					// volume commands.
					if (255 != _volume)
					{
						var volumeCommand = new VolumeCommand(_volume, HiSide);
						tones.Add(volumeCommand.Tone);
					}

					if (255 != _soundControl)
					{
						var soundControlCommand = new SoundControlCommand(_soundControl) { HiSide = HiSide };
						tones.Add(soundControlCommand.Tone);
					}

					if (255 != _program)
					{
						var programCommand = new ProgramCommand(_program) { HiSide = HiSide };
						tones.Add(programCommand.Tone);
					}

					if (null != _fourBandEqualizer)
					{
						var fourBandEqualizerCommand = new FourBandEqualizerCommand(_fourBandEqualizer, HiSide);
						tones.Add(fourBandEqualizerCommand.Tone);
					}

					// Assigning through the property stores the result in _tone, so later reads
					// return it without rebuilding.
					Tone = at.MergeTones(tones, ToneMuteLength);
				}

				return _tone;
			}
			set { _tone = value; }
		}

		public override byte GetAcousticValue(byte value) { return 0; }

	}
}
