/*
 * Preloads every fixed image and font the notifications draw with into two static dictionaries, on
 * first access to the class. Images are read from the art folder, relative to the working
 * directory, and kept under short names. BossNotification also adds boss icons to Images, keyed by
 * file name. Background turns a background colour into one of the cached images.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace JaldaNor
{
	public static class Resources
	{
		/// <summary>
		/// Public and mutable, so any code may add or replace entries, and other code reads them by
		/// key.
		/// </summary>
		public static Dictionary<string, Image> Images;
		public static Dictionary<NotifyFont, Font> Fonts;

		#region Constructor

		static Resources()
		{
			Images = new Dictionary<string, Image>();
			Fonts = new Dictionary<NotifyFont, Font>();

			//Images
			Images["background_red"] = Image.FromFile("art" + Path.DirectorySeparatorChar + "background_red.png");
			Images["background_green"] = Image.FromFile("art" + Path.DirectorySeparatorChar + "background_green.png");
			Images["background_blue"] = Image.FromFile("art" + Path.DirectorySeparatorChar + "background_blue.png");
			Images["background_purple"] = Image.FromFile("art" + Path.DirectorySeparatorChar + "background_purple.png");
			Images["background_cyan"] = Image.FromFile("art" + Path.DirectorySeparatorChar + "background_cyan.png");
			Images["background_yellow"] = Image.FromFile("art" + Path.DirectorySeparatorChar + "background_yellow.png");
			Images["background_grey"] = Image.FromFile("art" + Path.DirectorySeparatorChar + "background_grey.png");

			Images["icon_background"] = Image.FromFile("art" + Path.DirectorySeparatorChar + "icon_background.png");
			Images["icon_chest"] = Image.FromFile("art" + Path.DirectorySeparatorChar + "icon_chest.png");
			Images["icon_chest_opened"] = Image.FromFile("art" + Path.DirectorySeparatorChar + "icon_chest_opened.png");
			Images["icon_copy"] = Image.FromFile("art" + Path.DirectorySeparatorChar + "icon_copy.png");
			Images["icon_hint"] = Image.FromFile("art" + Path.DirectorySeparatorChar + "icon_hint.png");
			Images["icon_options"] = Image.FromFile("art" + Path.DirectorySeparatorChar + "icon_options.png");
			Images["icon_waypoint"] = Image.FromFile("art" + Path.DirectorySeparatorChar + "icon_waypoint.png");

			Images["tray_icon"] = Image.FromFile("art" + Path.DirectorySeparatorChar + "trayicon.png");
			Images["tray_icon_disabled"] = Image.FromFile("art" + Path.DirectorySeparatorChar + "trayicon_disabled.png");

			//Fonts
			Fonts[NotifyFont.Title] = new Font(new FontFamily("Lucida Sans Unicode"), 18, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Pixel);
			Fonts[NotifyFont.Description] = new Font(new FontFamily("Lucida Sans Unicode"), 18, FontStyle.Regular, GraphicsUnit.Pixel);
			Fonts[NotifyFont.Subscript] = new Font(new FontFamily("Lucida Sans Unicode"), 13, FontStyle.Italic, GraphicsUnit.Pixel);
		}
		#endregion

		public static Image Background(BackgroundColors color)
		{
			switch (color)
			{
				case BackgroundColors.Red:
					return Images["background_red"];
				case BackgroundColors.Green:
					return Images["background_green"];
				case BackgroundColors.Blue:
					return Images["background_blue"];
				case BackgroundColors.Purple:
					return Images["background_purple"];
				case BackgroundColors.Cyan:
					return Images["background_cyan"];
				case BackgroundColors.Yellow:
					return Images["background_yellow"];
				case BackgroundColors.Grey:
				// Grey and any colour without its own case both use the grey background.
				default:
					return Images["background_grey"];
			}
		}
	}
}
