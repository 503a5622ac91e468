namespace Taltalin.Core.SpatialConfigurator
{
	/// <summary>
	/// Auto lets the device pick the direction; None is the default, meaning unset.
	/// </summary>
	public enum SideLookNarrowFocus
	{
		None,
		Auto,
		Front,
		Left,
		Back,
		Right,
		// No side look, so the zoom covers all around; and no narrow focus available.
		Narrow360,
		NotAvailable
	}
}
