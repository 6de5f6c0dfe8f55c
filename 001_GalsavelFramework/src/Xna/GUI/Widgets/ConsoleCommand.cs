/*
 * Holds one console command: its lowercased name, help text, the delegate to run and the argument
 * types it expects, and builds the signature and help lines the console prints.
 */
using System;

namespace Galsavel.Framework.Xna.GUI.Widgets
{
	public class ConsoleCommand
	{
		public string Command;
		public string Help;

		public ConsoleCommandDelegate Function;
		public Type[] Types;
		public object[] Args;
		
		/// <summary>
		/// Copies references only, so the clone shares its Types and Args arrays with the source.
		/// </summary>
		public ConsoleCommand(ConsoleCommand cloneSource)
		{
			Command = cloneSource.Command;
			Help = cloneSource.Help;
			Function = cloneSource.Function;
			Types = cloneSource.Types;
			Args = cloneSource.Args;
		}
		public ConsoleCommand(string command, string help, ConsoleCommandDelegate func, params Type[] types)
		{
			this.Command = command.ToLowerInvariant();
			this.Help = help;
			this.Function = func;
			this.Types = types;
		}

		public string GetSignature()
		{
			string r = Command;
			foreach (var type in Types)
			{
				r += " [" + type.Name + "]";
			}
			return r;
		}

		public string GetHelpString()
		{
			return GetSignature() + ": " + (!StringExtensions.IsNullOrEmpty(Help) ? Help : "no help available");
		}
	}
}
