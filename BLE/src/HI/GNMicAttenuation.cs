using System;
using System.Threading.Tasks;

namespace BLE.HI
{
	/// <summary>
	/// Microphone attenuation from remote side.
	/// 
	/// HI will attenuate the input level according to this level.
	/// Colletions contains all appliet attenuation added.
	/// 
	/// Length = 1 byte
	/// </summary>
	public class GNMicAttenuation : AttenuationProperty
	{
		/// <summary>
		/// Passes through to the shared attenuation property.
		/// </summary>
		public byte GetMicrophoneAttenuation()
		{
			return GetAttenuation();
		}

		public async Task SetMicrophoneAttenuation(byte attenuation)
		{
			await SetAttenuation(attenuation);
		}
	}
}
