/*
 * Event data carrying one RSSIInfo to handlers; the private setter lets only this class assign it.
 */
using System;

namespace Model
{
    public class RSSIUpdatedEventArgs : EventArgs
    {
        public RSSIUpdatedEventArgs(RSSIInfo rssiInfo)
        {
            this.RSSIInfo = rssiInfo;
        }

        public RSSIInfo RSSIInfo
        {
            get;
            private set;
        }
    }
}
