/*
 * Keeps the console's command registry and runs commands by name. Each registered name is in
 * commandNames and in one of four maps: an event name, a CommandInterface class, a function taking
 * arguments, or a function taking none. Execute first checks the name set, then tries the maps in
 * a fixed order, and the first map holding the name runs the command. Event commands are
 * dispatched on the cross-context dispatcher, with the shell wrapped into ShellCommandArgs when
 * one is given. PostConstruct hands this instance to ShellExecuter, so console input is routed
 * here after injection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Common {
	/// <summary>
	/// Delegate shapes for function commands: one receives the argument array and the other ignores
	/// it.
	/// </summary>
	public class CommandFunctions {
		public delegate void NoArgs();
		public delegate void WithArgs(string[] args);
	}
	public class ConsoleService : IConsoleService {
		public ConsoleService() {
			eventCommands = new Dictionary<string, string>();
			classCommands = new Dictionary<string, Type>();
			functionCommands = new Dictionary<string, CommandFunctions.WithArgs>();
			functionVoidCommands = new Dictionary<string, CommandFunctions.NoArgs>();

			commandNames = new HashSet<string>();
		}
		[Inject(strange.extensions.context.api.ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }

		[Inject(strange.extensions.context.api.ContextKeys.CROSS_CONTEXT_DISPATCHER)]
		public IEventDispatcher crossDispatcher { get; set; }

		private Dictionary<string, string> eventCommands;
		private Dictionary<string, Type> classCommands;
		private Dictionary<string, CommandFunctions.WithArgs> functionCommands;
		private Dictionary<string, CommandFunctions.NoArgs> functionVoidCommands;

		/// <summary>
		/// Holds every registered name; because RegisterName refuses duplicates, a name cannot end
		/// up in two maps.
		/// </summary>
		private HashSet<string> commandNames;

		[PostConstruct]
		public void PostConstruct() {
			ShellExecuter.Instance.console = this;
		}

		public void Execute(string command, string[] args, IShell shell = null) {
			if(string.IsNullOrEmpty(command)) {
				Debug.LogWarning("Empty or null command");
				return;
			}


			// Unknown names are rejected here, before any map is looked up.
			if(!commandNames.Contains(command)) {
				Debug.LogError(command + ": command not found");
				return;
			}

			{
				// This is somewhat faster than typical switch because
				// we dont do string hash codes

				if(TryExecuteEvent(command, args, shell)){}
				else if(TryExecuteClass(command, args)){}
				else if(TryExecuteFunction(command,args)){}
				else if(TryExecuteFunctionVoid(command,args )){}
				else {
					Debug.LogError("Command " + command + " not found. Command Name list desynced from command dictionaries.");
				}
			}


		}
		public void Register(string command, string evt) {
			if(!RegisterName(command)) {
				return;
			}
			eventCommands.Add(command, evt);
		}
		/// <summary>
		/// GetInterfaces includes inherited interfaces. The check runs before RegisterName, so a
		/// rejected class does not reserve the name.
		/// </summary>
		public void Register(string command, Type commandInterfaceClass) {
			List<Type> interfaces = new List<Type>(commandInterfaceClass.GetInterfaces());

			if(!interfaces.Contains(typeof(CommandInterface))) {
				Debug.LogError("Cannot register command " +command+ ". Class " + commandInterfaceClass + " does not implement CommandInterface.");
				return;
			}

			if(!RegisterName(command)) {
				return;
			}

			classCommands.Add(command, commandInterfaceClass);
		}
		public void Register(string command, CommandFunctions.WithArgs function) {
			if(!RegisterName(command)) {
				return;
			}
			functionCommands.Add(command, function);
		}
		public void Register(string command, CommandFunctions.NoArgs voidFunction) {
			if(!RegisterName(command)) {
				return;
			}
			functionVoidCommands.Add(command, voidFunction);
		}

		/// <summary>
		/// Clears the name from whichever map holds it and then from the name set, so it can be
		/// registered again in any form.
		/// </summary>
		public void UnRegister(string command) {

			if(!commandNames.Contains(command)) {
				Debug.LogError("Tryint to remove command that does not exist: " + command);
				return;
			}

			// First we remove the command from dictionaries
			if(eventCommands.ContainsKey(command)){
				eventCommands.Remove(command);
			}
			if(classCommands.ContainsKey(command)) {
				classCommands.Remove(command);
			}
			if(functionCommands.ContainsKey(command)) {
				functionCommands.Remove(command);
			}
			if(functionVoidCommands.ContainsKey(command)) {
				functionVoidCommands.Remove(command);
			}

			commandNames.Remove(command);
		}

		/// <summary>
		/// On a duplicate, this returns false and every Register overload returns without touching
		/// its map, so the first registration stays.
		/// </summary>
		private bool RegisterName(string name) {
			if(commandNames.Contains(name)) {
				Debug.LogError("Command " + name + " already registered");
				return false;
			}
			commandNames.Add(name);
			return true;

		}

		/// <summary>
		/// Returns true once the name is an event command, even if crossDispatcher is null and
		/// nothing is sent. The payload is the raw args array, or ShellCommandArgs when a shell is
		/// passed.
		/// </summary>
		private bool TryExecuteEvent(string cmd, string [] args, IShell shell = null) {
			if(!eventCommands.ContainsKey(cmd)) {
				return false;
			}
			string evt = eventCommands[cmd];

			// If we use crossdispatchers, also try to cross
			// the event because our console ourselves
			// wont be able to read our own events across contexts
			if(crossDispatcher != null) {
				if(shell == null) {
					crossDispatcher.Dispatch(evt, args);
				}
				else {
					crossDispatcher.Dispatch(evt, new ShellCommandArgs() {args = args, shell = shell});
				}

			}
			return true;
		}
		private bool TryExecuteClass(string cmd, string[] args) {
			if(!classCommands.ContainsKey(cmd)) {
				return false;
			}
				
			Type classType = classCommands[cmd];

			// A new instance is made on each run with Activator.CreateInstance, which needs a
			// public parameterless constructor.
			CommandInterface ci = (CommandInterface) Activator.CreateInstance(classType);
			ci.Execute(args);
			return true;

		}
		private bool TryExecuteFunction(string cmd, string[] args) {
			if(!functionCommands.ContainsKey(cmd)) {
				return false;
			}
			functionCommands[cmd](args);
			return true;
		}
		private bool TryExecuteFunctionVoid(string cmd, string[] args) {
			if(!functionVoidCommands.ContainsKey(cmd)) {
				return false;
			}
			// Arguments passed to a no-argument command are discarded.
			functionVoidCommands[cmd]();
			return true;
		}



		/// <summary>
		/// Returns the sorted command names joined by newlines, with no trailing newline.
		/// </summary>
		public string List() {
			string[] commands = AvailableCommands();
			StringBuilder sb = new StringBuilder();
			for(int i = 0; i < commands.Length; ++i) {
				if(i!=0){
					sb.Append("\n");
				}
				sb.Append(commands[i]);
			}

			return sb.ToString();
		}
		public string[] AvailableCommands() {
			List<string> commands = new List<string>();
			foreach(string command in commandNames) {
				commands.Add(command);
			}

			string[] arr = commands.ToArray();
			// Sorted with the default string comparison, so the listing order does not depend on
			// registration order.
			Array.Sort(arr);

			return arr;

		}


	}
}
