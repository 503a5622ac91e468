/*
 * Marks a form page as New or Edit.
 */
namespace Telriria.ViewModels
{
	public enum Page
    {
        New,
        Edit
    }
}
