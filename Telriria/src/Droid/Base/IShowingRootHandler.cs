/*
 * Reports through IsShowingRoot whether the implementer is showing its root.
 */
namespace Telriria.Droid.Base
{
    public interface IShowingRootHandler
    {
        bool IsShowingRoot { get; }
    }
}
