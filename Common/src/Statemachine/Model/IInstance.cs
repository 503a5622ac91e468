/*
 * State machine instance that can be terminated and that stores and returns the current state of
 * each region.
 */
namespace Common.Statemachine.Model
{
    public interface IInstance<TInstance>
        where TInstance : IInstance<TInstance>
    {
        bool IsTerminated { get; }

        void Terminate();

        void SetCurrent(Region<TInstance> region, State<TInstance> state);

        State<TInstance> GetCurrent(Region<TInstance> region);
    }
}
