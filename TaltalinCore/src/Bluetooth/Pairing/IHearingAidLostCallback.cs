/*
 * Contract for subscribing and unsubscribing handlers that receive HearingAidLostArgs when a
 * hearing aid is lost.
 */
using System;

namespace Taltalin.Core.Bluetooth.Pairing
{
    interface IHearingAidLostCallback
    {
        void RegisterHearingAidLost(Action<HearingAidLostArgs> action);
        void UnregisterHearingAidLost(Action<HearingAidLostArgs> action);
    }
}
