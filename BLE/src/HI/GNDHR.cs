using System.Threading.Tasks;
using System;
using static System.Guid;

namespace BLE.HI
{
	/// <summary>
	/// Device HIstory Record Characteristic.
	/// 
	/// UUID: 12be0f0b-a198-485b-95fc-407ce1b0a900
	/// Length = 68 bytes
	/// </summary>
	public class GNDHR : PlatformProperty
	{
		private const int ChallengeResponseSize = 68;
		private const int MaxNumberOfRetries = 10;

		private byte[] challenge;

		/// <summary>
		/// Sets the challenge which will be sent to the platform when Read() is called.
		/// The challenge can be set using X.Get(guid).SetChallenge(bytes);
		/// where X is either HearingInstrument.Left or HearingInstrument.Right.:
		/// </summary>
		public void SetChallenge(byte[] challenge)
		{
			this.challenge = challenge;
		}

		/// <summary>
		/// Shortcut for setting the chalenge and reading.
		/// </summary>
		public async Task<byte[]> GetDHR(byte[] challenge)
		{
			SetChallenge(challenge);
			return await Read();
		}

		/// <summary>
		/// Unlike cloud login, the MTU stays large for the whole exchange and is restored only
		/// after polling.
		/// </summary>
		public override async Task<byte[]> Read()
		{
			if (challenge == null)
				return null;
			
			await platform.Device.RequestMTU(GNConstants.LargeMTU);
			await Write(challenge);
			byte[] challengeResponse = null;
			for (var retryCounter = 1; (challengeResponse == null || challengeResponse.Length < ChallengeResponseSize) && retryCounter <= MaxNumberOfRetries; retryCounter ++)
			{
				// The delay grows with each try, 100 ms, 200 ms and so on, adding up to 5.5 s over
				// ten tries.
				await Task.Delay(100 * retryCounter);
				var responseWithStatus = await InternalRead();
				// The first reply byte is status; a response needs at least 68 bytes after it.
				if (responseWithStatus != null && responseWithStatus.Length > 1)
				{
					challengeResponse = new byte[responseWithStatus.Length - 1];
					Array.Copy(responseWithStatus, 1, challengeResponse, 0, responseWithStatus.Length - 1);
				} 
			}
			await platform.Device.RequestMTU(GNConstants.NormalMTU);
			if (challengeResponse != null && challengeResponse.Length >= ChallengeResponseSize)
				return challengeResponse;
			return null;
		}

		public override string ToString()
		{
			return "Device History Record";
		}
	}
}
