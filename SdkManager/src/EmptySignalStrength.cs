/*
 * This null-object signal strength has no hearing system, never reports strength, and its
 * listening hooks do nothing.
 */
namespace SdkManager
{
    public sealed class EmptySignalStrength : SignalStrenght
    {
        internal EmptySignalStrength() : base(null) { }

        public override bool HasStrenght => false;
        protected override void StartListening() { }
        protected override void StopListening() { }
    }
}
