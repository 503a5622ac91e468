/*
 * Button states: disabled, enabled or selected; Disabled is the zero value.
 */
namespace Telriria.Models
{
	public enum StateButton
	{
        Disabled,
        Enabled,
        Selected
	}
}
