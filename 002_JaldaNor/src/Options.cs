/*
 * Wraps a serializable OptionsJson behind typed properties and tracks a changed flag, so Save
 * writes options.json only after a Load or a real change. Times are stored as whole minutes and
 * enums as strings. An enum string that does not parse reads back as a fixed default.
 */
using Galsavel.Framework;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;

namespace JaldaNor
{
	public class Options
	{
		public Options()
		{
			//Prepare JSON file.
			json = new OptionsJson();
		}

		private OptionsJson json;
		private bool changed;

		public void Load()
		{
			//Load options from JSON.
			try
			{
				// A file holding "null", or empty, deserializes to null and keeps the current values.
				json = JsonConvert.DeserializeObject<OptionsJson>(File.ReadAllText("options.json")) ?? json;
			}
			catch { }

			// Marking the options changed after loading makes the next Save write the file even
			// when nothing was edited, for example when options.json did not exist yet.
			changed = true;
		}

		public void Save()
		{
			if(changed)
			{
				//Save Options to Json
				File.WriteAllText("options.json", JsonConvert.SerializeObject(json, Formatting.Indented));
			}

			// If the write throws, this line is not reached and the flag stays set for the next
			// attempt.
			changed = false;
		}

		public bool ToolTipsEnabled
		{
			get { return json.ToolTipsEnabled; }
			set
			{
				if(json.ToolTipsEnabled != value)
				{
					json.ToolTipsEnabled = value;
					changed = true;
				}
			}
		}

		public bool HideClaimedBosses
		{
			get { return json.HideClaimedBosses; }
			set
			{
				if (json.HideClaimedBosses != value)
				{
					json.HideClaimedBosses = value;
					changed = true;
				}
			}
		}

		public TimeSpan BossPreTime 
		{
			get { return TimeSpan.FromMinutes(json.BossPreMinutes); }
			set
			{
				// Both sides are truncated to whole minutes, so setting 10.5 minutes when 10 is
				// stored counts as no change, and 90 seconds is stored as 1.
				if (json.BossPreMinutes != (int)value.TotalMinutes)
				{
					json.BossPreMinutes = (int)value.TotalMinutes;
					changed = true;
				}
			}
		}
		
		public TimeSpan BossPostTime
		{
			get { return TimeSpan.FromMinutes(json.BossPostMinutes); }
			set
			{
				if (json.BossPostMinutes != (int)value.TotalMinutes)
				{
					json.BossPostMinutes = (int)value.TotalMinutes;
					changed = true;
				}
			}
		}
		
		public TrayActions TrayAction
		{
			get
			{
				TrayActions action;

				// A null or unrecognised string, as in a file written without this field, falls
				// back to HideShow.
				if (Enum.TryParse<TrayActions>(json.TrayAction, out action))
					return action;
				else
					return TrayActions.HideShow;
			}
			set
			{
				// Unlike the other setters, the enum setters mark the options changed even when
				// the value is the same.
				json.TrayAction = value.ToStringInvariant();
				changed = true;
			}
		}

		public CloseButtons NotificationCloseButtons
		{
			get
			{
				CloseButtons close;

				if (Enum.TryParse<CloseButtons>(json.NotificationCloseButtons, out close))
					return close;
				else
					return CloseButtons.Both;
			}
			set
			{
				json.NotificationCloseButtons = value.ToStringInvariant();
				changed = true;
			}
		}
	}

	public class OptionsJson
	{
		public bool ToolTipsEnabled { get; set; }
		public bool HideClaimedBosses { get; set; }
		public int BossPreMinutes { get; set; }
		public int BossPostMinutes { get; set; }
		public string TrayAction { get; set; }
		public string NotificationCloseButtons { get; set; }
	}
}
