/*
 * Lets a stack element carry a settable NavigationDescriptor.
 */
namespace Telriria.NavigationModel
{
    public interface INativeStackElement
    {
        NavigationDescriptor NavigationDescriptor { get; set; }
    }
}
