namespace VIEW.RENRODEX.Jug.FTM
{
	using VIEW.RENRODEX.Common;
	using VIEW.RENRODEX.Jug.Common;
	using strange.extensions.command.api;
	using strange.extensions.command.impl;

	/// <summary>
	/// Map Commands.
	/// Only needed to setup ugly ninjutsu to make sure all instances of these commands
	/// share the same instance in DEV console. This is typicaly done by registering
	/// all the commands with an aspect-command map, but since aspect-specables are not
	/// available in game-console, you have to do it manually instead.
	/// </summary>
	public class FTMCommands : EventCommand
	{
		/// <summary>
		/// Fields named after console commands; the names are what the console register service
		/// uses when registering and unregistering these commands.
		/// </summary>
		FTMQuitCommand ftm_load_map;
		CustomizeCommand customize;
	}
}
