/*
 * Converts the gain characteristic between raw bytes and GainInfoBLE through GainDataUtility,
 * decoding with the P4/P5 layout. The three flags state which selectors this layout supports, and
 * GNGainDataP6 overrides them.
 */
using System.Threading.Tasks;

namespace BLE.HI
{
	/// <summary>
	/// Gain Data Characteristic V1 for P4 & P5 devices.
	/// UUID: df212102-2515-4fdb-8886-f12c4d67927c
	/// Length = 14 bytes
	/// </summary>
	public class GNGainData : PlatformProperty
	{
		public virtual bool MiddleSupported { get { return false; } }

		public virtual bool CutoffFrequencySelectorSupported { get { return true; } }

		public virtual bool CrossoverFrequencySelectorsSupported { get { return false; } }

		public virtual GainInfoBLE GetGainInfo()
		{
			return GainDataUtility.CreateGainInfoFromGainDataP4P5(Data);
		}

		/// <summary>
		/// Encoding uses the shared encoder and writes its output unchanged.
		/// </summary>
		public virtual Task SetGainInfo(GainInfoBLE value)
		{
			return Write(GainDataUtility.CreateGainDataFromGainInfo(value));
		}

		public override string ToString()
		{
			return GetGainInfo().ToString();
		}
	}
}
