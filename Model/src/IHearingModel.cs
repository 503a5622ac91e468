/*
 * Top-level model contract exposing the current and live hearing systems, runtime environment
 * flags, a settable demo mode and a creator for instrument checkers; changes are raised through
 * two events and INotifyPropertyChanged.
 */
namespace Model
{
    using Common;
    using System;
    using System.ComponentModel;

    public interface IHearingModel : IManager, INotifyPropertyChanged
    {
        event CurrentHearingSystemChanged CurrentHearingSystemChanged;
        event EventHandler<HearingSystemChangedEventArgs> HearingSystemChanged;

        bool RunningInDevice { get; }

        bool RunningOnDroid { get; }

        ICreator<HearingInstrumentCheckerBase> HearingInstrumentCheckerFactory { get; }

        IHearingSystem CurrentHearingSystem { get; }

        IHearingSystem LiveHearingSystem { get; }

        bool DemoMode { get; set; }
    }
}
