using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using JaldaNor;
using Newtonsoft.Json;
using Xunit;

namespace JaldaNor.Tests
{
    /// <summary>
    /// A working folder like JaldaNor's output folder, made once for all tests (the program's
    /// static classes read from the working folder on first use): generated art, a schedule,
    /// boss data and item names.
    /// </summary>
    public class ProgramFolder : IDisposable
    {
        public static readonly string Dir = Path.Combine(Path.GetTempPath(), "jaldanor-tests-" + Guid.NewGuid().ToString("N"));

        public ProgramFolder()
        {
            Directory.CreateDirectory(Path.Combine(Dir, "art"));
            string[] art = { "background_red", "background_green", "background_blue", "background_purple", "background_cyan",
                "background_yellow", "background_grey", "icon_background", "icon_chest", "icon_chest_opened", "icon_copy",
                "icon_hint", "icon_options", "icon_waypoint", "trayicon", "trayicon_disabled", "boss" };
            foreach (var name in art)
                using (var bmp = new Bitmap(name.StartsWith("background") ? 300 : 16, name.StartsWith("background") ? 80 : 16))
                    bmp.Save(Path.Combine(Dir, "art", name + ".png"), System.Drawing.Imaging.ImageFormat.Png);

            // An xdg-open first on PATH records the address it is asked to open.
            File.WriteAllText(Path.Combine(Dir, "xdg-open"), "#!/bin/sh\necho \"$1\" > \"$(dirname \"$0\")/wiki-opened\"\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(Dir, "xdg-open")).WaitForExit();
            Environment.SetEnvironmentVariable("PATH", Dir + ":" + Environment.GetEnvironmentVariable("PATH"));

            var data = new[] { "Alpha", "Beta", "Gamma" }.ToDictionary(n => n, n => new { icon = "boss.png", zone = "Zone " + n, location = "Spot", wiki = "https://wiki.guildwars2.com/wiki/" + n, waypoint = 252 });
            File.WriteAllText(Path.Combine(Dir, "bossdata.json"), JsonConvert.SerializeObject(data));
            File.WriteAllText(Path.Combine(Dir, "names.json"), "{ \"19721\": \"Glob of Ectoplasm\", \"19684\": \"Mithril Ingot\", \"19700\": \"Mithril Ore\" }");

            Directory.SetCurrentDirectory(Dir);
            Schedule(DateTime.UtcNow.TimeOfDay);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(Path.GetTempPath());
            Directory.Delete(Dir, true);
        }

        /// <summary>
        /// Default options, no claims and a live schedule.
        /// </summary>
        public static void Reset()
        {
            Engine.Options.HideClaimedBosses = true;
            Engine.Options.ToolTipsEnabled = true;
            Engine.Options.BossPreTime = TimeSpan.FromMinutes(10);
            Engine.Options.BossPostTime = TimeSpan.FromMinutes(10);
            Engine.Options.TrayAction = TrayActions.HideShow;
            Engine.Options.NotificationCloseButtons = CloseButtons.Both;
            Engine.Screen = Screen.PrimaryScreen;
            Engine.NoUpdate = true;
            Schedule(DateTime.UtcNow.TimeOfDay);
            foreach (var boss in new[] { "Alpha", "Beta", "Gamma" })
                Bosses.Declaim(boss);
        }

        public static BossDetails Boss(string name)
        {
            return Bosses.Times.Values.SelectMany(l => l).First(b => b.Name == name);
        }

        /// <summary>
        /// Runs one tick of the program's timer.
        /// </summary>
        public static void Tick(SysTrayApp app)
        {
            Call(app, "timer_Tick", null, EventArgs.Empty);
        }

        public static List<Notification> Notifications(SysTrayApp app)
        {
            return Field<List<Notification>>(app, "notifications");
        }

        /// <summary>
        /// Closes the notification windows and disposes the program's form and tray icon.
        /// </summary>
        public static void Close(SysTrayApp app)
        {
            foreach (var n in Notifications(app).Where(n => n.Form != null).ToList())
                n.Form.Close();
            var timer = Field<Timer>(app, "timer");
            if (timer != null)
                timer.Stop();
            app.Dispose();
        }

        /// <summary>
        /// Writes a schedule with Alpha 5 and Beta 6 minutes after the given UTC time of day
        /// and Gamma three hours later, and loads it.
        /// </summary>
        public static void Schedule(TimeSpan now)
        {
            Func<double, string> at = m => TimeSpan.FromMinutes(Math.Floor((now.TotalMinutes + m) % 1440)).ToString(@"hh\:mm");
            var events = new Dictionary<string, string[]> { { at(5), new[] { "Alpha" } }, { at(6), new[] { "Beta" } }, { at(180), new[] { "Gamma" } } };
            File.WriteAllText(Path.Combine(Dir, "bosstimes.json"), JsonConvert.SerializeObject(new { timezone = 0, events = events }));
            Bosses.Load();
        }

        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        public static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(o, args);
        }

        /// <summary>
        /// A click on a notification window at the given point, as the mouse gives it.
        /// </summary>
        public static void Click(Form form, Point at, MouseButtons button = MouseButtons.Left)
        {
            Call(form, "OnMouseClick", new MouseEventArgs(button, 1, at.X, at.Y, 0));
        }

        /// <summary>
        /// Pumps the message queue until the condition holds or 10 s have passed.
        /// </summary>
        public static bool WaitFor(Func<bool> condition)
        {
            var end = DateTime.UtcNow.AddSeconds(10);
            while (!condition() && DateTime.UtcNow < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return condition();
        }
    }

    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramFolder> { }
}
