/*
 * Holds the program-wide settings and a per-user identifier, both set up once by the static
 * constructor. The identifier is read from the current user's registry key, or created and stored
 * there. The options start from built-in defaults and are then overlaid from the saved file.
 */
using Galsavel.Framework;
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace JaldaNor
{
	public static class Engine
	{
		//############################ STATIC #################################################

		#region Fields

		static Guid uniqueIdentifier;

		#endregion

		#region Constructor

		static Engine()
		{
			uniqueIdentifier = GetIdentifier();

			Options = new Options()
			{
				ToolTipsEnabled = true,
				HideClaimedBosses = true,
				BossPreTime = TimeSpan.FromMinutes(10),
				BossPostTime = TimeSpan.FromMinutes(10),
				TrayAction = TrayActions.HideShow,
				NotificationCloseButtons = CloseButtons.Both,
			};

			// Load replaces the whole backing object when options.json parses, so these defaults
			// survive only when the file is missing, unreadable or null.
			Options.Load();
		}

		#endregion

		/// <summary>
		/// A missing or unparsable stored value creates a new identifier, and any exception yields
		/// Guid.Empty.
		/// </summary>
		private static Guid GetIdentifier()
		{
			try
			{
				Guid guid;

				string id = (string)Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\Pelteno Games\\JaldaNor", "GUID", null);

				if (id.IsNullOrEmpty())
				{
					guid = CreateIdentifier();
				}
				else
				{
					if(!Guid.TryParse(id, out guid))
					{
						guid = CreateIdentifier();
					}
				}

				return guid;
			}
			catch
			{
				return Guid.Empty;
			}
		}

		private static Guid CreateIdentifier()
		{
			try
			{
				Guid guid = Guid.NewGuid();
				Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\Pelteno Games\\JaldaNor", "GUID", guid.ToStringInvariant());
				return guid;
			}
			catch
			{
				return Guid.Empty;
			}
		}
		
		public static Guid UniqueIdentifier
		{
			get { return uniqueIdentifier; }
		}

		public static Options Options { get; private set; }

		public static Screen Screen { get; set; }

		public static bool NoUpdate { get; set; }
	}
}
