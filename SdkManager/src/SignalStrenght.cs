/*
 * Tracks left and right signal strength for a hearing system and listens only while
 * PropertyChanged has subscribers. The first subscriber starts listening at once if the system is
 * connected, or otherwise at the next Connected state. Removing the last subscriber calls Stop,
 * which drops every subscriber and stops listening either now or after the next connection. Any
 * change away from Connected stops listening and clears the subscribers.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using SdkManager.Mvvm;

namespace SdkManager
{
    public abstract class SignalStrenght : SdkObservableObject
    {
        internal readonly IHearingSystem System;

        public abstract bool HasStrenght { get; }

        internal SignalStrenght(IHearingSystem system)
        {
            System = system;

            if (System != null)
                System.OnConnectionStateChanged += System_OnConnectionStateChanged_StopOnDisconnection;
        }

        internal event PropertyChangedEventHandler _PropertyChanged;

        public override event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Only the first subscriber triggers a start; later subscribers just join the
                // delegate.
                if (_PropertyChanged == null)
                {
                    if (System.ConnectionState == ConnectionState.Connected)
                        StartListening();
                    else
                        System.OnConnectionStateChanged += System_OnConnectionStateChanged_StartListening;
                }
                _PropertyChanged += value;
            }
            remove
            {
                _PropertyChanged -= value;

                if (_PropertyChanged == null)
                {
                    // When the last subscriber leaves, Stop clears the event and stops listening.
                    Stop();
                }
            }
        }

        /// <summary>
        /// The caller-info parameters are ignored; only subscribers to the internal event are
        /// notified.
        /// </summary>
        internal override void RaisePropertyChanged([CallerMemberName] string propertyName = "", [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            _PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Stop()
        {
            _PropertyChanged = null;
            if (System.ConnectionState == ConnectionState.Connected)
                StopListening();
            else
                System.OnConnectionStateChanged += System_OnConnectionStateChanged_StopListening;
        }

        private void System_OnConnectionStateChanged_StartListening(IHearingSystem system, ConnectionState state)
        {
            if (state != ConnectionState.Connected)
                return;
            // The handler unsubscribes itself, so listening starts once for each wait.
            System.OnConnectionStateChanged -= System_OnConnectionStateChanged_StartListening;

            StartListening();
            
        }

        private void System_OnConnectionStateChanged_StopListening(IHearingSystem system, ConnectionState state)
        {
            if (state != ConnectionState.Connected)
                return;
            System.OnConnectionStateChanged -= System_OnConnectionStateChanged_StopListening;
            StopListening();
        }

        private void System_OnConnectionStateChanged_StopOnDisconnection(IHearingSystem system, ConnectionState state)
        {
            if (state == ConnectionState.Connected)
                return;
            StopListening();
            // Because the subscribers are cleared, the next PropertyChanged add starts listening
            // again.
            _PropertyChanged = null;
        }

        protected abstract void StartListening();
        protected abstract void StopListening();

        public virtual int Left { get; protected set; }
        public virtual int Right { get; protected set; }
    }
}
