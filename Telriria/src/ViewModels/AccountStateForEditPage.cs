/*
 * Account state for the edit page: default, not saved or saved.
 */
namespace Telriria.ViewModels
{
    public enum AccountStateForEditPage
    {
        Default,
		NotSaved,
		Saved
	}
}
