/*
 * Reads the default microphone attenuation from byte 0 and the default streamer attenuation from
 * byte 1, returning 0 for any byte the value lacks.
 */
using System;
using Common;

namespace BLE.HI
{
	/// <summary>
	/// Default Attenuation (Both microphone and streamer).
	/// 
	/// Idx 0: Microphone
	/// Idx 1: Streamer
	/// 
	/// Readonly
	/// </summary>
	public class GNAttenuationDefaults : PlatformProperty
	{
		public byte GetDefaultMicrophoneAttenuation()
		{
			if (Data != null && Data.Length > 0)
                return Data[0];
			return 0;
		}

		/// <summary>
		/// A one-byte value still gives the microphone default, while this getter returns 0.
		/// </summary>
		public byte GetDefaultStreamerAttenuation()
		{
			if (Data != null && Data.Length > 1)
                return Data[1];
			return 0;
		}

		public override string ToString()
		{
			return String.Format("Microphone: {0,3}\nStreamer  : {1,3}",
								GetDefaultMicrophoneAttenuation(),
								GetDefaultStreamerAttenuation());
		}
	}
}
