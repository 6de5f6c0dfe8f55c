/*
 * These tests drive a SysTrayApp directly, using ProgramFolder helpers to read its private fields,
 * call its private handlers and run its timer step by hand. Each test builds an app, works its
 * tray menu, tooltip, notifications, update check, item queries or exit, and closes it at the end.
 * The tests share static program state: Engine options, Properties.Settings, Console.Out and
 * Application.OpenForms. For that reason they sit in one xUnit collection, and each starts from
 * Reset.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using JaldaNor;
using Xunit;
using static JaldaNor.Tests.ProgramFolder;

namespace JaldaNor.Tests
{
    /// <summary>
    /// xUnit runs tests in one collection one after another, so no two tests change the shared
    /// Engine options and settings at the same time.
    /// </summary>
    [Collection("Program")]
    public class TrayTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so Reset runs before every test.
        /// </summary>
        public TrayTests()
        {
            Reset();
        }

        /// <summary>
        /// Single throws if no top-level item, or more than one, has exactly this text, so a
        /// renamed menu entry fails right here.
        /// </summary>
        static MenuItem Item(SysTrayApp app, string text)
        {
            return Field<ContextMenu>(app, "trayMenu").MenuItems.Cast<MenuItem>().Single(i => i.Text == text);
        }

        [Fact]
        public void J1_StartBuildsTrayMenuAndScheduleNotifications()
        {
            var app = new SysTrayApp();
            var menu = Field<ContextMenu>(app, "trayMenu").MenuItems.Cast<MenuItem>();

            Assert.Equal(new[] { "Boss chests", "Hide/Show Notifications", "Reshow Closed Notifications", "-", "Options...", "About...", "-", "Exit" }, menu.Select(i => i.Text));
            Assert.Equal(new[] { "Alpha", "Beta", "Gamma" }, menu.First().MenuItems.Cast<MenuItem>().Select(i => i.Text));
            Assert.True(Field<NotifyIcon>(app, "tray").Visible);
            Assert.Equal(3, Notifications(app).Count);

            // -noupdate: no version check at load.
            Call(app, "OnLoad", EventArgs.Empty);
            // Engine.NoUpdate is left at its reset value here, and the null field shows OnLoad
            // started no version check; J10 turns it off to get one.
            Assert.Null(Field<Galsavel.Framework.Networking.VersionChecker>(app, "version"));
            Close(app);
        }

        [Fact]
        public void J3_TooltipListsNextBossesAcrossMidnight()
        {
            Schedule(new TimeSpan(23, 58, 0));
            var app = new SysTrayApp();

            // The tooltip is built from the time passed in, not from the clock, so the midnight
            // case does not depend on when the test runs.
            Call(app, "UpdateTooltip", new TimeSpan(23, 58, 0));

            string nl = Environment.NewLine;
            // Gamma's countdown shows hours because an hour or more remains; the shorter ones show
            // only minutes and seconds.
            Assert.Equal("Alpha (5:00)" + nl + "Beta (6:00)" + nl + "Gamma (3:00:00)" + nl, Field<NotifyIcon>(app, "tray").Text);
            Close(app);
        }

        [Fact]
        public void J7_HideShowAndReshowFromMenuAndTrayDoubleClick()
        {
            var app = new SysTrayApp();
            Tick(app);
            var alpha = Notifications(app).Single(n => n.Title == "Alpha");
            Assert.True(alpha.Visible);

            Item(app, "Hide/Show Notifications").PerformClick();
            Assert.False(alpha.Visible);
            Item(app, "Hide/Show Notifications").PerformClick();
            Assert.True(alpha.Visible);

            // The click lands inside the notice's form, and the form is expected to be released
            // only after the next Tick.
            Click(alpha.Form, new System.Drawing.Point(150, 60));
            Tick(app);
            Assert.Null(alpha.Form);
            Item(app, "Reshow Closed Notifications").PerformClick();
            Assert.True(alpha.Visible);

            // The tray double-click does what the Tray Icon option says.
            Engine.Options.TrayAction = TrayActions.HideShow;
            Call(app, "tray_Click", null, EventArgs.Empty);
            Assert.False(alpha.Visible);

            // A hidden notice still closes once its window passes.
            alpha.Update(TimeSpan.Zero, DateTime.UtcNow.TimeOfDay + TimeSpan.FromHours(1));
            Assert.Null(alpha.Form);
            Close(app);
        }

        [Fact]
        public void J9_AboutOpensTheAboutBoxClosedByItsButton()
        {
            var app = new SysTrayApp();
            string shown = null;
            // About... shows a modal box, so PerformClick does not return until the box closes.
            // This idle handler runs inside that modal loop, reads the single label and presses
            // the single button. The shown check makes it act only once.
            EventHandler idle = (s, e) =>
            {
                var box = Application.OpenForms.OfType<AboutBox>().FirstOrDefault();
                if (box != null && shown == null)
                {
                    shown = box.Controls.OfType<Label>().Single().Text;
                    box.Controls.OfType<Button>().Single().PerformClick();
                }
            };
            Application.Idle += idle;

            Item(app, "About...").PerformClick();

            // The handler is removed so it cannot fire during later tests on the same thread.
            Application.Idle -= idle;
            Assert.StartsWith("For updates and information", shown);
            Assert.Empty(Application.OpenForms.OfType<AboutBox>());
            Close(app);
        }

        static int FreePort()
        {
            // Port 0 lets the OS choose a free loopback port. The listener then stops so the local
            // server can bind that port.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        [Fact]
        public void J10_NewerVersionAtVersionAddressShowsUpdateNotice()
        {
            int port = FreePort();
            string versionFile = Path.Combine(Dir, "latest.txt");
            File.WriteAllText(versionFile, "9.9.9");
            // Pointing VersionUri at the local server and clearing NoUpdate makes OnLoad ask that
            // server, which serves the 9.9.9 file.
            Properties.Settings.Default["VersionUri"] = "http://127.0.0.1:" + port + "/version.aspx?id=";
            Engine.NoUpdate = false;

            using (var server = new LocalServer.Server(port, versionFile, "names.json"))
            {
                server.Start();
                var app = new SysTrayApp();
                Call(app, "OnLoad", EventArgs.Empty);

                // The notice appears only after the request answers, so the test polls instead of
                // asserting at once.
                Assert.True(WaitFor(() => Notifications(app).OfType<VersionNotification>().Any(n => n.Visible)));
                Assert.Equal("Version 9.9.9 is out", Notifications(app).OfType<VersionNotification>().Single().Description);
                Close(app);
            }
        }

        [Fact]
        public void J11_ItemQueryReachesItsHandler()
        {
            Assert.Equal(19721, ItemIDs.GetID("glob of ectoplasm"));
            // FindNames matches regardless of case and gives no set order, so the names are sorted
            // before comparing.
            Assert.Equal(new[] { "Mithril Ingot", "Mithril Ore" }, ItemIDs.FindNames("MITHRIL").OrderBy(n => n));

            int port = FreePort();
            Properties.Settings.Default["GW2SpidyBaseUri"] = "http://127.0.0.1:" + port + "/api/";
            using (var server = new LocalServer.Server(port, "version.txt", "names.json"))
            {
                server.Start();
                var app = new SysTrayApp();
                // The finished query is put in APIQuery.FinishedQueries, and the app's Tick passes
                // it to its handler, which writes the item name to the console.
                new SpidyItemDataQuery(19721);
                Assert.True(WaitFor(() => !APIQuery.FinishedQueries.IsEmpty));

                var output = new StringWriter();
                var console = Console.Out;
                // Console output is captured for the assertion and restored in finally, so later
                // tests keep the real console.
                Console.SetOut(output);
                try { Tick(app); }
                finally { Console.SetOut(console); }

                Assert.Equal("Glob of Ectoplasm", output.ToString().Trim());
                Close(app);
            }
        }

        [Fact]
        public void J12_ExitEndsTheProgram()
        {
            var app = new SysTrayApp();
            var later = new Timer { Interval = 500 };
            // The timer fires only once Application.Run below is pumping messages; Exit must end
            // that loop, or the test never returns.
            later.Tick += (s, e) => { later.Stop(); Item(app, "Exit").PerformClick(); };
            later.Start();

            Application.Run(app);

            Assert.False(Field<Timer>(app, "timer").Enabled);
            Close(app);
        }
    }
}
