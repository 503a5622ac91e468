/*
 * Runs a challenge-response exchange. The stored challenge is written, then the characteristic is
 * polled until a reply carries at least 32 payload bytes or ten attempts pass. Each attempt waits
 * 500 ms and raises the MTU only around the read. The first byte of every reply is a status byte
 * and is stripped.
 */
using System.Threading.Tasks;
using System;
using static System.Guid;

namespace BLE.HI
{
	/// <summary>
	/// Cloud Login Characteristic.
	/// This characteristic is used to exchange challenge responses to secure future communication.
	/// 
	/// UUID: 5a10edcf-4127-4e4f-97f8-fb327b4ea600
	/// Length = 32 bytes
	/// </summary>
	public class GNCloudLogin : PlatformProperty
	{
		const int ChallengeResponseSize = 32;
		const int MaxNumberOfRetries = 10;

		private byte[] challenge;
		
		public void SetChallenge(byte[] challenge)
		{
			this.challenge = challenge;
		}

		/// <summary>
		/// Stores the challenge and reads in one call; SetChallenge followed by Read does the same
		/// in two steps.
		/// </summary>
		public Task<byte[]> Challenge(byte[] challenge)
		{
			this.challenge = challenge;
			return Read();
		}

		public override async Task<byte[]> Read()
		{
			// Without a challenge, nothing is written and null is returned.
			if (challenge == null)
				return null;

			await Write(challenge);

			byte[] challengeResponse = null;
			var retryCounter = 1;
			while ((challengeResponse == null || challengeResponse.Length < ChallengeResponseSize) && retryCounter <= MaxNumberOfRetries)
			{
				await Task.Delay(500);
				await platform.Device.RequestMTU(GNConstants.LargeMTU);
				var responseWithStatus = await InternalRead();
				await platform.Device.RequestMTU(GNConstants.NormalMTU);
				if (responseWithStatus != null && responseWithStatus.Length > 1)
				{
					// A reply of one byte or fewer keeps the previous response; a 33-byte reply
					// becomes a 32-byte response, which ends the loop.
					challengeResponse = new byte[responseWithStatus.Length - 1];
					Array.Copy(responseWithStatus, 1, challengeResponse, 0, responseWithStatus.Length - 1);
				}
				retryCounter++;
			}
			if (challengeResponse != null && challengeResponse.Length >= ChallengeResponseSize)
				return challengeResponse;
			// Null after ten short or missing replies, which is about five seconds of delays.
			return null;
		}

		public override string ToString()
		{
			return "Cloud Login";
		}
	}
}
