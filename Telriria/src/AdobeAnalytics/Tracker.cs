/*
 * Delegate shapes for tracking actions and states with context data, plus TrackType kinds.
 */
namespace Telriria.AdobeAnalytics
{
	public delegate void TrackActionDelegate(Action action, ContextData contextData);

	public delegate void TrackStateDelegate(State state, ContextData contextData);

	public enum TrackType
	{
		Default,
		Action,
		State
	}
}
