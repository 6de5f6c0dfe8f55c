/*
 * Builds an in-game console: a bottom-aligned label above a one-line text box, fed by a
 * BufferLogger whose capacity is the number of lines that fit in the label. Pressing Enter sends
 * the input to ConfirmCommand, which matches it to a registered command by prefix and either
 * prints that command's help or passes it to CallCommand, which converts the arguments and runs
 * the delegate. Logger changes and SetLine only set a dirty flag, and Update rebuilds the label
 * from the buffer at most every 0.1 seconds, showing reserved line text in place of logged lines.
 * With hookDev set, the logger also receives Dev output until Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Galsavel.Framework.Xna.GUI.Widgets
{
	public class ConsoleWidget : FrameWidget, IDisposable
	{
		Galsavel.Framework.IO.BufferLogger logger;
		bool hookDev;

		Label output;
		TextBox input;

		List<ConsoleCommand> commands;

		TimeSpan updateFrequency = TimeSpan.FromSeconds(0.1);
		volatile bool dirty;
		TimeSpan lastUpdate;
		/// <summary>
		/// Keys are display rows counted from the top, with the bottom row at Capacity - 1, because
		/// Refresh counts down while prepending each buffered line.
		/// </summary>
		Dictionary<int, string> reservedLines;
		
		public ConsoleWidget(Galsavel.Framework.Xna.Fonts.Font font, float fontSize, int x, int y, int width, int capacity, float opacity = 0.66f, bool hookDev = false)
			: base(Color.Black, x, y, width, 0, opacity)
		{
			Font = font;
			this.fontSize = fontSize;
			this.hookDev = hookDev;

			Padding padding = new Padding(5);

			this.input = new TextBox(Font, fontSize, 0, 0, width, false, false, false);
			SetHeight(input.Height + (Font.GetLineSize(fontSize) * capacity) + padding.Y);
			this.input.SetPosition(input.X, Height - input.Height);
			input.OnKeyPress += input_OnKeyPress;
			AddChild(input);

			this.output = new Label("", Font, fontSize, 0, 0, width, Height - input.Height, padding, false, false, false, false);
			output.TextAlign = new TextAlign(HorizontalAlign.Left, VerticalAlign.Bottom);
			AddChild(output);

			// Floors output height over line height, so a 165-pixel label with 16-pixel lines
			// holds 10 lines.
			logger = new Galsavel.Framework.IO.BufferLogger((int) ((float)output.Height / Font.GetLineSize(fontSize)).Floor());
			logger.OnBufferChange += logger_OnBufferChange;
			commands = new List<ConsoleCommand>();
			this.AddCommand("help", "Shows help (I know, you must be so surprised). Typing help before another command shows help for that command instead", HelpCommand);

			reservedLines = new Dictionary<int, string>();

			// Filling the buffer with blank lines keeps new text at the bottom and makes reserved
			// row numbers line up with the rows on screen.
			for (int i = 0; i < logger.Buffer.Capacity; i++)
			{
				logger.WriteLine("");
			}

			if (hookDev) Dev.RegisterListener(logger);
		}

		/// <summary>
		/// Packs signatures, in name order, into lines narrower than the output minus its padding.
		/// When the next signature would overflow, the current line is written and a new one starts
		/// with that signature. The cmdLine != line check stops a comma from following "Available
		/// commands: " directly.
		/// </summary>
		void HelpCommand(ConsoleCommand command, object[] args)
		{
			string line = "Available commands: ";
			var totalLength = Font.CalcWidth(line, fontSize);
			string cmdLine = line;

			foreach (var cmd in commands.OrderBy(x => x.Command))
			{
				var length = Font.CalcWidth(cmd.GetSignature() + ", ", fontSize);

				if (totalLength + length >= output.Width - output.TextPadding.X)
				{
					logger.WriteLine(cmdLine);
					cmdLine = cmd.GetSignature();
					totalLength = length;
					continue;
				}
				if (!StringExtensions.IsNullOrEmpty(cmdLine) && cmdLine != line)
					cmdLine += ", ";

				cmdLine += cmd.GetSignature();
				totalLength += length;
			}

			if (!StringExtensions.IsNullOrEmpty(cmdLine))
				logger.WriteLine(cmdLine);
		}

		/// <summary>
		/// Enter and Escape both unfocus the box and set cancel; only Enter runs the command, and
		/// only Escape returns false.
		/// </summary>
		bool input_OnKeyPress(Widget source, char c, ref bool cancel)
		{
			if (c == '\n' || c == '\r')
			{
				input.Unfocus();
				ConfirmCommand();
				cancel = true;
			}
			else if (c == 27)
			{
				input.Unfocus();
				cancel = true;
				return false;
			}
			return true;
		}

		void logger_OnBufferChange(Galsavel.Framework.IO.BufferLogger logger)
		{
			dirty = true;
		}

		protected void Refresh()
		{
			System.Text.StringBuilder sb = null;
			// Locking SyncRoot keeps the buffer from changing while it is enumerated and the text
			// is rebuilt.
			lock (logger.Buffer.SyncRoot)
			{
				sb = new System.Text.StringBuilder();
				var i = logger.Buffer.Capacity - 1;
				foreach (var str in logger.Buffer)
				{
					if (reservedLines.ContainsKey(i))
						sb.Insert(0, Environment.NewLine + Font.ClipString(reservedLines[i], fontSize, output.Width - output.TextPadding.X));
					else
						sb.Insert(0, Environment.NewLine + Font.ClipString(str, fontSize, output.Width - output.TextPadding.X));

					i--;
				}
				output.Text = sb.ToString();
				dirty = false;
			}
		}

		/// <summary>
		/// Longest names are tried first so that a name which is a prefix of another cannot capture
		/// it. "help" is moved to the end, relying on commands[0] being the help command added in
		/// the constructor, so that "help foo" shows foo's help. Input that matches no command is
		/// cleared with no message.
		/// </summary>
		protected virtual void ConfirmCommand()
		{
			var cmdString = input.Text.Trim();
			//should be sorted by stringLength.
			var orderedCommands = commands
				.OrderByDescending(cmd => cmd.Command.Length)
				.Where(cmd => cmd.Command.ToLowerInvariant() != "help")
				.ToList();

			orderedCommands.Add(commands[0]);

			foreach (var command in orderedCommands)
			{
				if (cmdString.ToLowerInvariant().StartsWith("help " + command.Command.ToLowerInvariant()))
				{
					logger.WriteLine(command.GetHelpString());
					break;
				}
				else if (cmdString.ToLowerInvariant().StartsWith(command.Command.ToLowerInvariant()))
				{
					CallCommand(command, cmdString);
					break;
				}
			}

			input.Text = "";
		}

		/// <summary>
		/// Strips the name and splits on single spaces, so "tp 3 4" with two int types gives "3"
		/// and "4". Too few pieces, or any conversion that throws, returns without calling the
		/// delegate.
		/// </summary>
		public void CallCommand(ConsoleCommand command, string cmdString)
		{
			var argsString = cmdString.Remove(0, command.Command.Length).Trim();
			var args = argsString.Split(' ');

			if (args.Length < command.Types.Length) return;

			var typedArgs = new object[command.Types.Length];
			for (int i = 0; i < typedArgs.Length; i++)
			{
				try
				{
					// A Sentence argument takes every remaining piece, rejoined with single
					// spaces, and ends the loop. A ValueType argument is passed as the raw string.
					if (command.Types[i] == typeof(Sentence))
					{
						string val = "";
						for (int j = i; j < args.Length; j++)
							val += (val == "") ? args[j] : " " + args[j];

						typedArgs[i] = new Sentence(val);
						break;
					}
					else if (command.Types[i] != typeof(ValueType))
					{
						var converter = TypeDescriptor.GetConverter(command.Types[i]);
						typedArgs[i] = converter.ConvertFromString(args[i]);
					}
					else
					{
						typedArgs[i] = args[i];
					}
				}
				catch
				{
					return;
				}
			}
			command.Function(new ConsoleCommand(command), typedArgs);
		}

		public ConsoleCommand AddCommand(string command, string help, ConsoleCommandDelegate func, params Type[] types)
		{
			var cmd = new ConsoleCommand(command, help, func, types);
			commands.Add(cmd);
			return cmd;
		}

		/// <summary>
		/// Reserving does not set dirty, and SetLine ignores rows that were never reserved.
		/// </summary>
		public void ReserveLine(int number)
		{
			reservedLines[number] = "";
		}

		public void SetLine(int number, string text)
		{
			if (reservedLines.ContainsKey(number))
			{
				reservedLines[number] = text;
				dirty = true;
			}
		}

		public override void Dispose()
		{
			Dev.UnregisterListener(logger);
			base.Dispose();
		}
		
		/// <summary>
		/// Throttling uses the wall clock from DateTime.Now, not currentTime.
		/// </summary>
		protected override TimeSpan? Update(TimeSpan currentTime)
		{
			if (dirty)
			{
				TimeSpan now = TimeSpan.FromTicks(DateTime.Now.Ticks);
				if (now > lastUpdate + updateFrequency)
				{
					lastUpdate = now;
					Refresh();
				}
			}

			return base.Update(currentTime);
		}

		public TextBox Input { get { return input; } }

		public Galsavel.Framework.IO.BufferLogger Log { get { return logger; } }
	}
}
