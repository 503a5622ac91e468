/*
 * Gives access to the parent BaseMainFragment of an implementing object.
 */
namespace Telriria.Droid.Base
{
    public interface IParentMainFragmentHandler
    {
        BaseMainFragment ParentMainFragment { get; }
    }
}
