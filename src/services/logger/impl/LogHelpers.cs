/*
 * Builds the log text for a state machine trigger with no permitted transition; the state fills
 * {1} and the trigger fills {0}.
 */
namespace services.logger.impl
{
	using System;

	public static class LogHelpers
	{
		public static string OnUnhandledTrigger<TState, TTrigger>(TState state, TTrigger trigger)
		{
			return String.Format("No valid leaving transitions are permitted from state '{1}' for trigger '{0}'. Consider ignoring the trigger.", trigger, state);
		}
	}
}
