/*
 * Shows a countdown notification for one boss event, visible from a configurable lead time before
 * the event until a configurable time after it starts, and optionally suppressed once the boss is
 * claimed. CheckCondition gates on CheckTime, which finds the offset to the nearest occurrence,
 * writes the description and dims the form while the event runs. CheckTime also closes the form
 * when the event is outside its window. The constructor caches the boss icon in the shared image
 * dictionary on first use, so Icon can read it later.
 */
using Galsavel.Framework;
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace JaldaNor
{
	public class BossNotification : Notification
	{
		private bool active = false;

		private TimeSpan time;
		private BossDetails details;

		private string desc = "";

		private float runningOpacity = 0.75f;

		public BossNotification(TimeSpan time, BossDetails details)
		{
			this.time = time;
			this.details = details;

			Code = details.Waypoint;
			InfoLink = details.WikiLink;

			BackgroundColor = BackgroundColors.Red;

			OnCreateForm += FormCreated;

			// The icon file is loaded once per distinct name and then shared by every notification
			// that uses it.
			if (!Resources.Images.ContainsKey(details.Icon))
				Resources.Images[details.Icon] = Image.FromFile("art" + Path.DirectorySeparatorChar + details.Icon);
		}
		
		protected override void AddRegions()
		{
			base.AddRegions();

			ChestRegion region = new ChestRegion(Form, new Rectangle(0, 0, 20, 20),
				null, details.Name);

			// The chest shows whether this boss is already claimed when the regions are built.
			region.Claimed = Bosses.IsClaimed(details.Name);

			Form.AddRegion(region);

			// Only the first region whose tooltip mentions a chat link is changed to the waypoint
			// icon and text.
			foreach (var r in Form.Regions)
			{
				if (r.ToolTipText.ToLowerInvariant().Contains("chat link"))
				{
					r.ToolTipText = "Copy waypoint chat link";
					r.Image = Resources.Images["icon_waypoint"];
					break;
				}
			}
		}

		protected override bool CheckCondition(TimeSpan now, TimeSpan timeOfDay)
		{
			if (CheckTime(timeOfDay))
			{
				if (Engine.Options.HideClaimedBosses)
					return !Bosses.IsClaimed(details.Name);
				else
					return true;
			}
			else
				return false;
		}

		protected virtual bool CheckTime(TimeSpan timeOfDay)
		{
			TimeSpan diff;

			bool show = false;
			// The window is diff in [-post, pre]: with both options at 10 minutes, an event 09:30
			// ahead or 09:30 past shows, and one 10:30 away does not.
			TimeSpan post = TimeSpan.FromMinutes(-Engine.Options.BossPostTime.TotalMinutes);
			TimeSpan pre = Engine.Options.BossPreTime;

			diff = time - timeOfDay;

			if (diff >= post && diff <= pre)
			{
				show = true;
			}

			if (!show)
			{
				// Retry against the occurrence a day later when this one has passed, so an event
				// just after midnight is caught late the previous evening (time 00:05 at 23:58 gives
				// -23:53 first, then 0:07), else a day earlier, so an event just before midnight
				// still runs just after it (time 23:58 at 00:03 gives 23:55, then -0:05).
				diff = time + TimeSpan.FromDays(diff < TimeSpan.Zero ? 1 : -1) - timeOfDay;
				
				if (diff >= post && diff <= pre)
				{
					show = true;
				}
			}

			if (show)
			{
				string format = @"m\:ss";

				// Hours are shown only for positive offsets, so a 1:15:00 wait reads "1:15:00"
				// while offsets under an hour read like "9:30".
				if (diff.Hours > 0 && diff >= TimeSpan.Zero)
					format = @"h\:mm\:ss";

				if (diff >= TimeSpan.Zero)
				{
					desc = "Starting in " + diff.ToString(format);
				}
				else
				{
					desc = "Running for " + diff.ToString(format);
					// A running event is dimmed here when the form exists; FormCreated does the
					// same for a form created later.
					if (Form != null)
						Form.Opacity = runningOpacity;
				}
			}
			
			active = show;
			
			if (!active)
			{
				// Closed is reset whenever the event leaves its window.
				Closed = false;

				if (Form != null && Form.Visible)
					Form.Close();
			}

			return active;
		}

		private void FormCreated(Notification notification, NotificationForm form)
		{
			if (desc.StartsWith("Running"))
				form.Opacity = runningOpacity;
		}

		#region Overrides

		public override Image Icon
		{
			get { return Resources.Images[details.Icon]; }
		}

		public override string Title
		{
			get { return details.Name; }
		}

		public override string Description
		{
			get { return desc; }
		}

		public override string Subscript
		{
			get { return details.Location + ", " + details.Zone; }
		}

		#endregion
	}
}
