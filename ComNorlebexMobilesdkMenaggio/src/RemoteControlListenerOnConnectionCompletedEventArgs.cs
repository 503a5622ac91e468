using System;

namespace Com.Norlebex.Mobilesdk.Menaggio
{
    /// <summary>
    /// This class contains data related to Listener.onConnectCompleted(HDSide, ConnectionFailureReason) delegate callbacks.
    /// </summary>
    public class RemoteControlListenerOnConnectionCompletedEventArgs: EventArgs
    {
        /// <summary>
        /// Both fields are set once in the constructor and only exposed read-only.
        /// </summary>
        private HDSide side;
        /// <summary>
        /// Holds whatever reason the connect callback passed, unchanged.
        /// </summary>
        private ConnectionFailureReason reason;
        /// <summary>
        /// HDSide
        /// </summary>
        public HDSide Side
        {
            get { return side; }
        }

        /// <summary>
        /// ConnectionFailureReason
        /// </summary>
        public ConnectionFailureReason Reason
        {
            get { return reason; }
        }
        /// <summary>
        /// Constructor is used to map native method arguments to parameters of Listener.onConnectCompleted(HDSide, ConnectionFailureReason).
        /// </summary>
        public RemoteControlListenerOnConnectionCompletedEventArgs(HDSide side, ConnectionFailureReason reason)
        {
            this.side = side;
            this.reason = reason;
        }
    }
	
}
