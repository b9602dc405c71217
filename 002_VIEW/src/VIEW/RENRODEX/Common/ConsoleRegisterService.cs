/*
 * Uses reflection to turn each field of an object, public or not and static or instance, into a
 * console command named after the field. A string field registers its current value as the event
 * to dispatch. A field whose type derives from EventCommand binds that type in the command binder
 * under "SHELL_" plus the uppercased name and registers that event name. Any other field registers
 * its field type as a class command. UnRegisterAll removes one command for each field name.
 */
using UnityEngine;
using System.Reflection;

using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.command.extensions;


namespace VIEW.RENRODEX.Common {
	public class ConsoleRegisterService : IConsoleRegisterService {
		/// <summary>
		/// FlattenHierarchy adds public and protected static fields of base classes, so inherited
		/// static fields become commands too.
		/// </summary>
		const BindingFlags bindingFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;
		public ConsoleRegisterService() {
		}
		[Inject]
		public IConsoleService consoleService {get; set;}

		[Inject]
		public ICommandBinder commandBinder {get; set;}

		public void RegisterAll(object obj) {
			System.Type type = obj.GetType();

			FieldInfo[] fields = type.GetFields(bindingFlags);
			foreach(FieldInfo info in fields) {
				if(info.FieldType == typeof(string)) {
					// A field "reload" holding "RELOAD_EVENT" makes the command "reload" dispatch
					// RELOAD_EVENT.
					consoleService.Register(info.Name, info.GetValue(obj) as string);
				}
				else if(info.FieldType.IsSubclassOf(typeof(EventCommand))) {
					// In commands we inject to the binder
					string cmdname = "SHELL_" + info.Name.ToUpper();

					// A field "reset" binds "SHELL_RESET" to its command type, and the console
					// command "reset" then dispatches that event.
					commandBinder.Bind(cmdname).To(info.FieldType);
					consoleService.Register(info.Name, cmdname);
				}
				else {
					// ConsoleService refuses types that do not implement CommandInterface and logs
					// an error, so such fields register nothing.
					consoleService.Register(info.Name, info.FieldType);
				}
			}

		}
		public void UnRegisterAll(object obj) {
			System.Type type = obj.GetType();

			FieldInfo[] fields = type.GetFields(bindingFlags);
			foreach(FieldInfo info in fields) {
				consoleService.UnRegister(info.Name);
			}
		}
	}
}
