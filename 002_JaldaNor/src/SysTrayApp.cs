/*
 * A hidden form that owns a tray icon and runs timed boss notifications. The constructor builds
 * the tray menu, loads Bosses, adds one BossNotification per boss at each scheduled time, and
 * fills a boss chest submenu. OnLoad starts a one-second timer. Each tick drains finished API
 * queries to handlers chosen by their runtime type, updates every notification with the current
 * UTC time, stacks visible notification forms in the bottom-right corner, rebuilds the tooltip and
 * saves options. Menu actions change the shared hide flag, reopen closed notifications or toggle
 * boss claims, then run a tick at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using System.Globalization;


using Galsavel.Framework.IO;
using Galsavel.Framework.Networking;
using System.Linq;

namespace JaldaNor
{
	public delegate void APICallback(APIQuery result);
	public delegate void QueryHandler(APIQuery query);
	public delegate void NotificationFormCreatedHandler(Notification notification, NotificationForm form);
	public delegate void NotificationFormClosedHandler(Notification notification);
	public delegate void FormClosedByUserHandler(object sender, FormClosingEventArgs e);

	public class SysTrayApp : System.Windows.Forms.Form
	{
		/// <summary>
		/// Win32 call used only in SetIcon, to read the small and large icon widths.
		/// </summary>
		[DllImport("user32.dll")]
		private static extern int GetSystemMetrics(int nIndex);
		private const int SM_CXSMICON = 49;
		private const int SM_CXICON = 11;

		/// <summary>
		/// Index 0 holds the normal tray image and index 1 the disabled image shown while
		/// notifications are hidden; index 2 is the normal image at large-icon width.
		/// </summary>
		private Icon[] trayIcons = new Icon[3];
		private NotifyIcon tray;
		private ContextMenu trayMenu;
		private MenuItem bossMenu;

		private System.Windows.Forms.Timer timer;
		/// <summary>
		/// Handlers are found by the exact runtime type of a finished query, so a subclass of a
		/// registered query type gets no handler.
		/// </summary>
		private Dictionary<Type, QueryHandler> queryHandlers;
		private List<Notification> notifications;
		/// <summary>
		/// When true, notification forms are kept hidden, and forms created later start hidden too.
		/// </summary>
		private bool hideNotifications;

		private OptionsMenu optionsMenu;

		private VersionChecker version;

		public SysTrayApp()
		{
			InitializeComponent();
			// Set before the window exists: Mono raises Load while it still makes the window, and
			// OnLoad's ShowInTaskbar change then makes a second one that stays on screen.
			this.ShowInTaskbar = false;
			// The list must exist before AddNotification runs further down the constructor.
			this.notifications = new List<Notification>();

			this.trayMenu = new ContextMenu();
			this.trayMenu.Popup += new EventHandler(this.trayMenu_Popup);

			this.trayMenu.MenuItems.Add("Hide/Show Notifications", new EventHandler(HideShowNotifications));
			this.trayMenu.MenuItems.Add("Reshow Closed Notifications", new EventHandler(ReshowNotifications));
            this.trayMenu.MenuItems.Add("-");

			this.trayMenu.MenuItems.Add("Options...", new EventHandler(ShowOptions));
            this.trayMenu.MenuItems.Add("About...", new EventHandler(ShowAbout));
            this.trayMenu.MenuItems.Add("-");

			this.trayMenu.MenuItems.Add("Exit", new EventHandler(this.OnExit));

			this.tray = new System.Windows.Forms.NotifyIcon();
			// SetIcon must run before the next line, which would otherwise read a null slot from
			// trayIcons.
			this.SetIcon();
			this.tray.Icon = this.trayIcons[0];
            this.tray.DoubleClick += this.tray_Click;

            this.hideNotifications = false;

			// Add menu to tray icon and show it
			this.tray.ContextMenu = this.trayMenu;
			this.tray.Visible = true;

			// Bosses.Times is read right after this, so Load has to come first.
			Bosses.Load();

            // Notifications are added from the latest time to the earliest; on-screen order comes
            // from ReorderNotifications, which sorts by Shown instead.
            foreach (TimeSpan time in Bosses.Times.Keys.OrderByDescending(t => t))
            {
                foreach(var boss in Bosses.Times[time])
                {
                    this.AddNotification(new BossNotification(time, boss));
                }
            }

            // Boss Chest Menu
            this.bossMenu = new MenuItem("Boss chests");
            this.bossMenu.Name = "BossMenu";

            // Inserting at index 0 puts the submenu above the items added earlier.
            this.trayMenu.MenuItems.Add(0, this.bossMenu);

            // A boss listed under several times gets only one menu item; names are then added in
            // alphabetical order.
            HashSet<string> bosses = new HashSet<string>();

            foreach (var entry in Bosses.Times)
            {
                foreach (var boss in entry.Value)
                    bosses.Add(boss.Name);
            }

            foreach (string boss in bosses.OrderBy(n => n))
            {
                var item = new MenuItem(boss);
                item.Click += this.bossItem_Click;
                this.bossMenu.MenuItems.Add(item);
            }

            this.UpdateBossMenu();

			this.queryHandlers = new Dictionary<Type, QueryHandler>();
			this.queryHandlers[typeof(SpidyItemDataQuery)] = this.SpidyItemDataHandler;

			// Makes number and date formatting on this UI thread independent of the user's locale.
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		}

		/// <summary>
		/// Both form events re-stack the visible notifications; notifications are never removed
		/// from the list.
		/// </summary>
		private void AddNotification(Notification notification)
		{
			notification.OnCreateForm += this.notification_OnCreateForm;
			notification.OnCloseForm += this.notification_OnCloseForm;
			this.notifications.Add(notification);
		}

        private void tray_Click(object sender, EventArgs e)
        {
            if (Engine.Options.TrayAction == TrayActions.HideShow)
                this.HideShowNotifications(sender, e);
            else
                this.ReshowNotifications(sender, e);
        }

		private void HideShowNotifications(object sender, EventArgs e)
		{
            this.hideNotifications = !this.hideNotifications;
            this.tray.Icon = this.trayIcons[this.hideNotifications ? 1 : 0];

			foreach (var n in this.notifications)
			{
                // When hiding, visible forms are hidden; when showing, hidden forms are shown.
                // Notifications with no form are skipped.
                if (n.Form != null && n.Form.Visible == this.hideNotifications)
                {
                    n.Form.Visible = !this.hideNotifications;
                }
			}

            // Runs a tick at once, so the change takes effect without waiting up to a second for
            // the timer.
            this.timer_Tick(sender, e);
		}

		private void ReshowNotifications(object sender, EventArgs e)
		{
			foreach (var n in this.notifications)
			{
				// Clears the closed state on every notification; the tick below then updates them
				// all with the state cleared.
				n.Closed = false;
			}

            this.timer_Tick(sender, e);
		}

        private void bossItem_Click(object sender, EventArgs e)
        {
            MenuItem item = sender as MenuItem;

            if (item != null)
            {
                // The check mark still shows the old state here: a checked boss is declaimed, an
                // unchecked one is claimed, and then the mark is flipped.
                if (item.Checked)
                {
                    Bosses.Declaim(item.Text);
                }
                else
                {
                    Bosses.Claim(item.Text);
                }

                item.Checked = !item.Checked;
            }
        }

        /// <summary>
        /// Sets each check mark from Bosses.IsClaimed. It runs on every popup as well as at
        /// startup, so the marks follow the claim state whenever the menu opens.
        /// </summary>
        private void UpdateBossMenu()
        {
            foreach (object itemObj in this.bossMenu.MenuItems)
            {
                MenuItem item = itemObj as MenuItem;

                if (item != null)
                {
                    item.Checked = Bosses.IsClaimed(item.Text);
                }
            }
        }

        private void trayMenu_Popup(object sender, EventArgs e)
        {
            this.UpdateBossMenu();
        }

		/// <summary>
		/// Builds all three tray icons from the image resources, disposing any earlier ones first.
		/// For example, with a small width of 16 and a large width of 32, icons 0 and 1 are 16x16
		/// and icon 2 is 32x32.
		/// </summary>
		private void SetIcon()
		{
			int iconWidth = SysTrayApp.GetSystemMetrics(SM_CXSMICON);
			int iconWidthLarge = SysTrayApp.GetSystemMetrics(SM_CXICON);
			for (int i = 0; i < 3; i++)
			{
				int width = (i == 2) ? iconWidthLarge : iconWidth;

				// free up 
				if (this.trayIcons[i] != null)
					this.trayIcons[i].Dispose();

				using (Bitmap tempBitmap = new Bitmap(width, width))
				{ // using so that objects are disposed of automatically at the end so memory is recovered
					using (Graphics tempGraphics = Graphics.FromImage(tempBitmap))
					{
                        System.Drawing.Image image = (i == 1) ? Resources.Images["tray_icon_disabled"] : Resources.Images["tray_icon"];
                        tempGraphics.DrawImage(image, new Rectangle(0, 0, width, width));
                        
                        // GetHicon makes a new icon handle, so the icon outlives the disposed
                        // bitmap.
                        IntPtr hIcon = tempBitmap.GetHicon();
						this.trayIcons[i] = Icon.FromHandle(hIcon);
					}
				}
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			// The screen is captured once at load; ReorderNotifications uses its working area for
			// every later layout.
			Engine.Screen = Screen.FromControl(this);
			// Hiding here in OnLoad is meant to keep the host form from ever appearing on screen;
			// Mono shows it after Load, so OnShown hides it again.
			this.Visible = false; // Hide form, this program consists of tray menu and boss chest message boxes.
			this.ShowInTaskbar = false;
			this.FormBorderStyle = FormBorderStyle.None;
			this.TopMost = true;

			this.Location = new Point(100, 960);

			this.timer = new System.Windows.Forms.Timer();
			this.timer.Tick += this.timer_Tick;
			// The tick logic expects to run about once a second, and options are saved on each
			// tick.
			this.timer.Interval = 1000;
			this.timer.Start();

			// Remote versioning
			if (!Engine.NoUpdate)
			{
				// The local version file and a remote URI with the unique identifier appended are
				// compared, and the result is reported through OnCompare.
				this.version = new VersionChecker(PathHelper.GetExecutableDirectory() + "version.txt", Properties.Settings.Default.VersionUri + Engine.UniqueIdentifier);
				this.version.OnCompare += this.version_OnCompare;
				this.version.CompareVersions();
			}

			base.OnLoad(e);
		}

		protected override void OnShown(EventArgs e)
		{
			// Mono shows the form after OnLoad returns, so it is hidden again once shown.
			this.Visible = false;
			base.OnShown(e);
		}

		private void version_OnCompare(VersionChecker source, VersionInfo current, VersionInfo retrieved)
		{
			// A retrieved value of VersionInfo.Zero is ignored.
			if (retrieved == VersionInfo.Zero)
				return;

			// An update notification is added only when the retrieved version is strictly newer.
			if (retrieved > current)
			{
				this.AddNotification(new VersionNotification(current, retrieved));
			}
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			// Poll API results
			while (!APIQuery.FinishedQueries.IsEmpty)
			{
				var query = APIQuery.FinishedQueries.Dequeue();
				QueryHandler handler;

				if (this.queryHandlers.TryGetValue(query.GetType(), out handler))
					handler.Invoke(query);
			}

			DateTime now = DateTime.UtcNow;
			// time counts UTC ticks from DateTime's epoch, while timeOfDay drops the milliseconds,
			// so 14:05:30.750 becomes 14:05:30.
			TimeSpan time = new TimeSpan(now.Ticks);
			TimeSpan timeOfDay = new TimeSpan(now.Hour, now.Minute, now.Second);

			foreach (var notification in this.notifications)
				notification.Update(time, timeOfDay);

			this.ReorderNotifications();
			this.UpdateTooltip(timeOfDay);

			// Save our options each second (we tick each second)
			Engine.Options.Save();
		}

        private void UpdateTooltip(TimeSpan timeOfDay)
        {
            // Boss times are sorted by time left until their next occurrence, wrapping past
            // midnight. At 23:50, for example, the order is 23:55 (5 minutes), then 00:15 (25
            // minutes), then 12:00.
            var nextTimes = Bosses.Times.Keys.Where(evt =>
                evt >= timeOfDay ||
                evt + TimeSpan.FromHours(24) - timeOfDay >= TimeSpan.Zero)
                .OrderBy(evt => (evt >= timeOfDay) ? (evt - timeOfDay).Ticks : (evt + TimeSpan.FromHours(24) - timeOfDay).Ticks);

            var builder = new StringBuilder();

            foreach(var time in nextTimes)
            {
                // Uses the same wrap as the sort: at 23:50, a 00:15 time gives 00:15 + 24h - 23:50
                // = 0:25:00, which is shown as "25:00".
                TimeSpan diff = TimeSpan.FromTicks(time - timeOfDay >= TimeSpan.Zero ? (time - timeOfDay).Ticks : (time + TimeSpan.FromHours(24) - timeOfDay).Ticks);
                string text = "";
                bool first = true;
                foreach (BossDetails boss in Bosses.Times[time])
                {
                    if (first)
                    {
                        text = boss.Name;
                        first = false;
                    }
                    else
                    {
                        text = text + ", " + boss.Name;
                    }
                }

                // Hours show only for a gap of an hour or more, so 1:05:00 isn't cut to "5:00".
                text = text + " (" + diff.ToString(diff.Hours > 0 ? @"h\:mm\:ss" : @"m\:ss") + ")";
                
                // Keeps the tooltip under the 63-character limit of NotifyIcon.Text. It stops at
                // the first entry that does not fit, so later, shorter entries are not squeezed
                // in.
                if (builder.Length + text.Length < 64)
                    builder.AppendLine(text);

                else
                    break;
            }

            var str = builder.ToString();

            // AppendLine also adds newline characters that the check above does not count, so the
            // text is cut to 63 characters again here.
            this.tray.Text = str.Substring(0, Math.Min(63, str.Length));
        }

		private void ReorderNotifications()
		{
			// Forms are stacked upward from the bottom of the working area and aligned to its
			// right edge; the notification with the highest Shown value sits at the bottom.
			var topOffset = Engine.Screen.WorkingArea.Bottom;
			foreach (var n in this.notifications.Where(n => n.Visible).OrderByDescending(n => n.Shown))
			{
				topOffset = topOffset - n.Form.Height;
				n.Form.Top = topOffset;
				n.Form.Left = Engine.Screen.WorkingArea.Right - n.Form.Width;
			}
		}

		void notification_OnCreateForm(Notification notification, NotificationForm form)
		{
			this.ReorderNotifications();
			// A newly created form follows the current hide state.
			form.Visible = !this.hideNotifications;
		}

		void notification_OnCloseForm(Notification notification)
		{
			this.ReorderNotifications();
		}

		private void SpidyItemDataHandler(APIQuery query)
		{
			// The cast relies on this handler being registered only for SpidyItemDataQuery; the
			// item name is written to the console.
			var rs = (SpidyResult<SpidyItemData>)query.Result;
            Console.WriteLine(rs.result.name);
		}

        private void ShowAbout(object sender, EventArgs e)
        {
            // The using block disposes the dialog once ShowDialog returns.
            using(var form = new AboutBox("For updates and information on how to support development of this project, visit peltenogames.com! " +
                "If you enjoy this software and wish to support development check out Pelteno Games' games or send donations to Solmedex.1476 in game."))
                form.ShowDialog();
        }

		private void ShowOptions(object sender, EventArgs e)
		{
			// One options form is created and then reused; ReloadValues refreshes its fields each
			// time it is shown.
			if (this.optionsMenu == null)
			{
				this.optionsMenu = new OptionsMenu();
				this.optionsMenu.FormClosing += this.optionsMenu_FormClosing;
			}

			// Reload fields each time to get most up to date values.
			this.optionsMenu.ReloadValues();
			this.optionsMenu.Show();
		}

		void optionsMenu_FormClosing(object sender, FormClosingEventArgs e)
		{
			// A close by the user is cancelled and the form is only hidden, so the same instance
			// can be shown again; closes for other reasons go ahead.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				this.optionsMenu.Visible = false;
			}
		}

		private void OnExit(object sender, EventArgs e)
		{
			// Stops the timer first, so no tick updates notifications or saves options while the
			// application shuts down.
			this.timer.Stop();
			Application.Exit();
		}

		protected override void Dispose(bool isDisposing)
		{
			if (isDisposing)
			{
				// Disposing the NotifyIcon removes the icon from the notification area when the
				// form is disposed.
				this.tray.Dispose();
			}

			base.Dispose(isDisposing);
		}

		/// <summary>
		/// Sets the form's client size, its window icon from resources and its name; layout is
		/// suspended while these are set.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SysTrayApp));
			this.SuspendLayout();
			// 
			// SysTrayApp
			// 
			this.ClientSize = new System.Drawing.Size(282, 253);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "SysTrayApp";
			this.ResumeLayout(false);
		}
	}
}
