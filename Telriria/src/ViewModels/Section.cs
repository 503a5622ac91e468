/*
 * Content sections: undefined, articles or tutorials.
 */
namespace Telriria.ViewModels
{
	public enum Section
    {
        Undefined,
        Articles,
        Tutorials
    }
}
