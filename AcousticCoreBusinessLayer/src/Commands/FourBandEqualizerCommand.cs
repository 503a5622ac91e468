/*
 * Builds one tone that sets the gains of equalizer bands for one ear. On the first read of Tone it
 * walks the band-to-gain map and stores each gain in _position. GetAcousticValue then looks that
 * gain up in the band's own table, so each map entry yields one control tone. The tones are
 * logged, merged with a gap that depends on the application, and cached in _tone. _position is
 * state shared by the loop, GetAcousticValue and ToString.
 */
using System.Collections.Generic;
using Acoustic.Core.BusinessLayer.ToneGeneration;
using Autofac;
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DBManager;
using Foundation.Core.BusinessLayer.Logger;

namespace Acoustic.Core.BusinessLayer.Commands
{
	public class FourBandEqualizerCommand : AcousticCommand
	{
		/// <summary>
		/// Band one codes keyed by gain in dB, from -12 to 9 in steps of 3. A gain outside this
		/// set, such as 4, makes the indexer in GetAcousticValue throw KeyNotFoundException.
		/// </summary>
		private readonly Dictionary<int, CommandFourBandEqualizer1> _commandEqualizerBand1Dictionary =
			new Dictionary<int, CommandFourBandEqualizer1>
			{
				{ -12, CommandFourBandEqualizer1.TaEqGainBandM12Db },
				{ -9, CommandFourBandEqualizer1.TaEqGainBandM9Db },
				{ -6, CommandFourBandEqualizer1.TaEqGainBandM6Db },
				{ -3, CommandFourBandEqualizer1.TaEqGainBandM3Db },
				{ 0, CommandFourBandEqualizer1.TaEqGainBand0Db },
				{ 3, CommandFourBandEqualizer1.TaEqGainBand3Db },
				{ 6, CommandFourBandEqualizer1.TaEqGainBand6Db },
				{ 9, CommandFourBandEqualizer1.TaEqGainBand9Db }
			};

		/// <summary>
		/// Uses the same gain keys as band one, mapped to band two codes. All four tables need the
		/// same keys, because ToString reads every one of them at the same _position.
		/// </summary>
		private readonly Dictionary<int, CommandFourBandEqualizer2> _commandEqualizerBand2Dictionary =
			new Dictionary<int, CommandFourBandEqualizer2>
			{
				{ -12, CommandFourBandEqualizer2.TaEqGainBandM12Db },
				{ -9, CommandFourBandEqualizer2.TaEqGainBandM9Db },
				{ -6, CommandFourBandEqualizer2.TaEqGainBandM6Db },
				{ -3, CommandFourBandEqualizer2.TaEqGainBandM3Db },
				{ 0, CommandFourBandEqualizer2.TaEqGainBand0Db },
				{ 3, CommandFourBandEqualizer2.TaEqGainBand3Db },
				{ 6, CommandFourBandEqualizer2.TaEqGainBand6Db },
				{ 9, CommandFourBandEqualizer2.TaEqGainBand9Db }
			};

		private readonly Dictionary<int, CommandFourBandEqualizer3> _commandEqualizerBand3Dictionary =
			new Dictionary<int, CommandFourBandEqualizer3>
			{
				{ -12, CommandFourBandEqualizer3.TaEqGainBandM12Db },
				{ -9, CommandFourBandEqualizer3.TaEqGainBandM9Db },
				{ -6, CommandFourBandEqualizer3.TaEqGainBandM6Db },
				{ -3, CommandFourBandEqualizer3.TaEqGainBandM3Db },
				{ 0, CommandFourBandEqualizer3.TaEqGainBand0Db },
				{ 3, CommandFourBandEqualizer3.TaEqGainBand3Db },
				{ 6, CommandFourBandEqualizer3.TaEqGainBand6Db },
				{ 9, CommandFourBandEqualizer3.TaEqGainBand9Db }
			};

		private readonly Dictionary<int, CommandFourBandEqualizer4> _commandEqualizerBand4Dictionary =
			new Dictionary<int, CommandFourBandEqualizer4>
			{
				{ -12, CommandFourBandEqualizer4.TaEqGainBandM12Db },
				{ -9, CommandFourBandEqualizer4.TaEqGainBandM9Db },
				{ -6, CommandFourBandEqualizer4.TaEqGainBandM6Db },
				{ -3, CommandFourBandEqualizer4.TaEqGainBandM3Db },
				{ 0, CommandFourBandEqualizer4.TaEqGainBand0Db },
				{ 3, CommandFourBandEqualizer4.TaEqGainBand3Db },
				{ 6, CommandFourBandEqualizer4.TaEqGainBand6Db },
				{ 9, CommandFourBandEqualizer4.TaEqGainBand9Db }
			};

		/// <summary>
		/// Gain in dB of the band being encoded; it stays 0 until Tone is first built.
		/// </summary>
		private int _position;
		byte[] _tone;
		/// <summary>
		/// Band-to-gain map from the caller. It must be non-null when Tone is first read, because
		/// the loop reads its Keys.
		/// </summary>
		private readonly IDictionary<EnumFourBandEqualizer, int> _values;

		public FourBandEqualizerCommand(IDictionary<EnumFourBandEqualizer, int> values, EnumEarSide hiSide)
		{
			CommandId = 0;
			Classifier = EnumCommandClassifier.FourBandEqualizer;

			HiSide = hiSide;
			_values = values;
		}

		public override byte[] Tone
		{
			get
			{
				if (_tone == null)
				{
					AcousticTone at;
					IFoundationConfigurationManager configManager;

					using (var lifetimeScope = Foundation.Core.BusinessLayer.Configuration.AutofacContainer.IoCContainer.BeginLifetimeScope())
					{
						at = lifetimeScope.Resolve<AcousticTone>();
						configManager = lifetimeScope.Resolve<IFoundationConfigurationManager>();
					}

					var tones = new List<byte[]>();

					// Tones follow the map's key enumeration order. For example, BandTwo at -3
					// sets _position to -3, and GetAcousticValue((byte)BandTwo) then returns
					// TaEqGainBandM3Db from the band two table.
					foreach(EnumFourBandEqualizer key in _values.Keys)
					{
						// _position must be set before GetAcousticValue runs, because that method
						// takes the gain from the field rather than from its argument.
						_values.TryGetValue(key, out _position);

						// Right uses the right address; Left and every other side, including Both,
						// use the left address.
						var tone = at.GenerateControlTone(GetAcousticValue((byte)key), HiSide == EnumEarSide.Right ? configManager.AcousticAddressRight : configManager.AcousticAddressLeft);
						tones.Add(tone);
					}

					var toneMuteLengthInMs = GetToneMuteLengthInMs();
					Log.TestAutomation(string.Format("ARC {0}", ToString()));
					_tone = at.MergeTones(tones, toneMuteLengthInMs);
				}

				return _tone;
			}
			set { _tone = value; }
		}

		private int GetToneMuteLengthInMs()
		{
			// FitGuide gets 800 between band tones and every other application gets 125.
			if (EnumApplication.FitGuide == AppData.ApplicationName)
			{
				return 800;
			}

			return 125;
		}

		public override byte GetAcousticValue(byte value)
		{
			switch ((EnumFourBandEqualizer)value)
			{
				case EnumFourBandEqualizer.BandOne:
					return (byte)_commandEqualizerBand1Dictionary[_position];
				case EnumFourBandEqualizer.BandTwo:
					return (byte)_commandEqualizerBand2Dictionary[_position];
				case EnumFourBandEqualizer.BandThree:
					return (byte)_commandEqualizerBand3Dictionary[_position];
				case EnumFourBandEqualizer.BandFour:
					return (byte)_commandEqualizerBand4Dictionary[_position];
			}

			// A value that matches no band falls back to the band four table.
			return (byte)_commandEqualizerBand4Dictionary[_position];
		}

		/// <summary>
		/// Produces the text for the test-automation log line. Each table is read at the current
		/// _position, so once Tone is built all four values reflect the gain of the last band
		/// encoded.
		/// </summary>
		public override string ToString()
		{
			return string.Format("Classifier={0}; ", Classifier) +
						string.Format("CommandID={0}; ", CommandId) +
						string.Format("HiSide={0}; ", HiSide) +
						string.Format("Value={0}; ", (byte)_commandEqualizerBand1Dictionary[_position]) +
						string.Format("Value2={0}; ", (byte)_commandEqualizerBand2Dictionary[_position]) +
						string.Format("Value3={0}; ", (byte)_commandEqualizerBand3Dictionary[_position]) +
						string.Format("Value4={0} ", (byte)_commandEqualizerBand4Dictionary[_position]);
		}
	}
}
