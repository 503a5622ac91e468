/*
 * Internal contract for subscribing handlers that receive the streaming volume as an int.
 */
using System;

namespace Taltalin.Core.Streaming
{
	internal interface IStreamingVolumeCallback
	{
		void RegisterStreamingVolumeReceived(Action<int> action);
		void UnregisterStreamingVolumeReceived(Action<int> action);
		void UnregisterAllStreamingVolumeReceived();
	}
}
