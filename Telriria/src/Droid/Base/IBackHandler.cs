/*
 * Back-navigation contract: back-press handling, back button image and flags, modal open and close
 * hooks, and an OnClosed event.
 */
using System;

namespace Telriria.Droid.Base
{
    public interface IBackHandler
    {
        bool OnBackPressed();

        int BackButtonImage { get; }

        bool HideBackInModal { get; }

        bool BackDisabled { get; }

        void OnModalOpened(bool blockmainFragmentTrackState);

        void OnModalClosed(bool triggerBack);

        event Action<bool> OnClosed;

    }
}
