/*
 * Builds the pairing tone once and caches it in _tone. It generates two control tones, both sent
 * to broadcast address 255, and merges them with a mute gap of 200 between them. The first tone
 * carries the fixed code from GetAcousticValue and the second carries the raw pairing value.
 */
using Acoustic.Core.BusinessLayer.ToneGeneration;
using Autofac;
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;

namespace Acoustic.Core.BusinessLayer.Commands
{
	public class AcousticPairingCommand : AcousticCommand
	{
		const byte BroadcastAddress = 255;
		const int ToneMuteLength = 200;
		byte[] _tone;

		public AcousticPairingCommand(byte value)
		{
			CommandId = 1;
			Classifier = EnumCommandClassifier.Pairing;
			Value = value;
		}

		public override byte[] Tone
		{
			get
			{
				if (_tone == null)
				{
					AcousticTone at;

					using (var lifetimeScope = Foundation.Core.BusinessLayer.Configuration.AutofacContainer.IoCContainer.BeginLifetimeScope())
					{
						at = lifetimeScope.Resolve<AcousticTone>();
					}

					var toneOpMode = at.GenerateControlTone(GetAcousticValue(Value), BroadcastAddress);
					var toneBroadcast = at.GenerateControlTone(Value, BroadcastAddress);

					_tone = at.MergeTones(toneOpMode, toneBroadcast, ToneMuteLength);
				}

				return _tone;
			}
			// Assigning a tone here presets _tone, so the getter returns it without generating
			// anything.
			set { _tone = value; }
		}

		public override byte GetAcousticValue(byte value) { return 98; }
	}
}
