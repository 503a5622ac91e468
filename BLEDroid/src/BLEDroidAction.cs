using System;

namespace BLE.Droid
{
    /// <summary>
    /// This is used to handle the bizare android 7.1 callback system where there are 
    /// pending BLE actions that also have to service pending messages delivered on the main thread.
    /// The problem is you cannot block that thread with you lock condition and have your
    /// new action wait for the previous one to complete its callback.
    /// For this you will need to queue you action and wait for a signal to release you.
    /// queue your BLEAction, then wait for it to kick off, you will have to release it elsewhere and offer it up.
    /// </summary>
    class BLEDroidAction
    {
        static int LiveCounter = 0;

        Action action;
        internal bool start = false; // set to true once triggered;
        internal bool finish = false;  // set to true once completed
        int counter = 0;
        internal BLEDroidDevice device;
        DateTime created = DateTime.MinValue;
        DateTime started = DateTime.MinValue;
        DateTime completed = DateTime.MinValue;

        internal BLEDroidAction(BLEDroidDevice device, Action action)
        {
            this.device = device;
            this.action = action;
            // Sequence number shown in ToString; the first action created gets 0.
            counter = LiveCounter++;
            created = DateTime.Now;
        }

        internal void Start()
        {
            // An action may run only once, so a second Start throws instead of repeating the BLE
            // operation.
            if (start)
            {
                throw new Exception("Already started");
            }
            started = DateTime.Now;
            // The flags are set before the action runs, so an action that throws still reads as
            // started.
            start = true;
            action();
        }

        internal void Completed()
        {
            // Start is not checked here, and ToString tests start first, so an action completed
            // without starting still reports not started.
            finish = true;
            completed = DateTime.Now;
        }

        public override string ToString()
        {
            if (!start)
            {
                return $">{counter}, {device.UUID} {DateTime.Now.Subtract(created).TotalMilliseconds}ms not started";
            }
            else if (start && !finish)
            {
                return $">{counter}, {device.UUID} {DateTime.Now.Subtract(created).TotalMilliseconds}ms started {DateTime.Now.Subtract(started).TotalMilliseconds}ms";
            }
            else 
            {
                // Duration is completed minus started: started at 100ms and completed at 350ms
                // gives 250ms.
                return $">{counter}, {device.UUID} {DateTime.Now.Subtract(created).TotalMilliseconds}ms started {DateTime.Now.Subtract(started).TotalMilliseconds} completed in {completed.Subtract(started).TotalMilliseconds}ms";
            }
        }

        public override bool Equals(object obj)
        {
            return ((BLEDroidAction)obj).action.Equals(action);
        }

        public override int GetHashCode()
        {
            return start.GetHashCode();
        }
    }
}
