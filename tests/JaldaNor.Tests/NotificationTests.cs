/*
 * Tests JaldaNor boss notifications: their time window, stacking, closing, and the chest, waypoint
 * and info regions. The tests share the program folder through the "Program" collection, and each
 * constructor calls Reset for default options, a fresh schedule and no claims. Each test drives a
 * notification with Update at a chosen time of day and clicks it through OnMouseClick.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JaldaNor;
using Xunit;
using static JaldaNor.Tests.ProgramFolder;

namespace JaldaNor.Tests
{
    /// <summary>
    /// Tests in one collection share one ProgramFolder and do not run in parallel, which matters
    /// because they share static options and files.
    /// </summary>
    [Collection("Program")]
    public class NotificationTests
    {
        public NotificationTests()
        {
            Reset();
        }

        static Point Centre(FormRegion region)
        {
            // The centre uses integer division, so an odd width rounds down.
            return new Point(region.Area.X + region.Area.Width / 2, region.Area.Y + region.Area.Height / 2);
        }

        [Fact]
        public void J2_BossesInTheirWindowStackAtTheBottomRight()
        {
            var app = new SysTrayApp();
            // One timer tick creates the notices. With a 10-minute pre time, Alpha and Beta show,
            // but Gamma, three hours away, does not.
            Tick(app);

            // Sorted newest first. The newest sits at the bottom right of the working area, and
            // the other stacks directly above it.
            var shown = Notifications(app).Where(n => n.Visible).OrderByDescending(n => n.Shown).ToList();
            Assert.Equal(new[] { "Alpha", "Beta" }, shown.Select(n => n.Title).OrderBy(t => t));
            Assert.All(shown, n => Assert.StartsWith("Starting in ", n.Description));
            var area = Engine.Screen.WorkingArea;
            Assert.Equal(area.Width - shown[0].Form.Width, shown[0].Form.Left);
            Assert.Equal(area.Height - shown[0].Form.Height, shown[0].Form.Top);
            Assert.Equal(shown[0].Form.Top - shown[1].Form.Height, shown[1].Form.Top);
            Close(app);
        }

        [Fact]
        public void Window_RunsFromPreToPostAndWrapsPastMidnight()
        {
            // A boss at 00:05 with 10 minutes of pre and post time has a window from 23:55 to
            // 00:15, which crosses midnight. One second before 23:55 no form exists.
            var n = new BossNotification(new TimeSpan(0, 5, 0), Boss("Alpha"));

            n.Update(TimeSpan.Zero, new TimeSpan(23, 54, 59));
            Assert.Null(n.Form);
            n.Update(TimeSpan.Zero, new TimeSpan(23, 55, 0));
            Assert.Equal("Starting in 10:00", n.Description);
            Assert.True(n.Visible);

            // At 00:15 the window's last moment still shows the notice, with running text and 0.75
            // opacity. One second later the form is gone.
            n.Update(TimeSpan.Zero, new TimeSpan(0, 15, 0));
            Assert.Equal("Running for 10:00", n.Description);
            Assert.Equal(0.75, n.Form.Opacity, 2);

            n.Update(TimeSpan.Zero, new TimeSpan(0, 15, 1));
            Assert.Null(n.Form);

            // A notice made while the boss runs starts at the running opacity.
            n.Update(TimeSpan.Zero, new TimeSpan(0, 6, 0));
            Assert.Equal(0.75, n.Form.Opacity, 2);
            n.Form.Close();

            // A boss that started just before midnight still runs just after it.
            var late = new BossNotification(new TimeSpan(23, 58, 0), Boss("Beta"));
            late.Update(TimeSpan.Zero, new TimeSpan(0, 3, 0));
            Assert.Equal("Running for 5:00", late.Description);
            late.Form.Close();
        }

        [Fact]
        public void Close_OnlyWithAllowedButtonAndStaysClosedUntilWindowPasses()
        {
            // Only right clicks may close, so the left click leaves the notice up. The right click
            // removes the form and marks it Closed.
            Engine.Options.NotificationCloseButtons = CloseButtons.RightClick;
            var n = new BossNotification(new TimeSpan(12, 0, 0), Boss("Alpha"));
            n.Update(TimeSpan.Zero, new TimeSpan(11, 55, 0));

            Click(n.Form, new Point(150, 60), MouseButtons.Left);
            Assert.True(n.Visible);
            Click(n.Form, new Point(150, 60), MouseButtons.Right);
            Assert.Null(n.Form);
            Assert.True(n.Closed);

            // Inside the same window it stays closed. An update at 13:00, outside the window,
            // clears Closed, so returning to 11:56 shows it again.
            n.Update(TimeSpan.Zero, new TimeSpan(11, 56, 0));
            Assert.Null(n.Form);
            n.Update(TimeSpan.Zero, new TimeSpan(13, 0, 0));
            Assert.False(n.Closed);
            n.Update(TimeSpan.Zero, new TimeSpan(11, 56, 0));
            Assert.True(n.Visible);
            n.Form.Close();
        }

        [Fact]
        public void J4_ChestClaimsFromNotificationAndMenu()
        {
            var n = new BossNotification(new TimeSpan(12, 0, 0), Boss("Alpha"));
            n.Update(TimeSpan.Zero, new TimeSpan(11, 55, 0));
            var chest = n.Form.Regions.OfType<ChestRegion>().Single();

            // Clicking the chest claims Alpha, swaps in the opened image and writes the claim to
            // bossclaims.json. With HideClaimedBosses on, the next update removes the form.
            Click(n.Form, Centre(chest));

            Assert.True(Bosses.IsClaimed("Alpha"));
            Assert.Same(Resources.Images["icon_chest_opened"], chest.Image);
            Assert.Contains("Alpha", File.ReadAllText("bossclaims.json"));
            n.Update(TimeSpan.Zero, new TimeSpan(11, 56, 0));
            Assert.Null(n.Form);

            // A new tray app reads the claim, so Alpha's menu item starts checked. Clicking it
            // unclaims Alpha.
            var app = new SysTrayApp();
            var item = Field<MenuItem>(app, "bossMenu").MenuItems.Cast<MenuItem>().Single(i => i.Text == "Alpha");
            Assert.True(item.Checked);
            item.PerformClick();
            Assert.False(Bosses.IsClaimed("Alpha"));
            Assert.False(item.Checked);
            Close(app);
        }

        [Fact]
        public void J5_WaypointRegionCopiesTheMapChatLink()
        {
            var n = new BossNotification(new TimeSpan(12, 0, 0), Boss("Alpha"));
            n.Update(TimeSpan.Zero, new TimeSpan(11, 55, 0));
            var waypoint = n.Form.Regions.OfType<ChatLinkRegion>().Single();
            Assert.Equal("Copy waypoint chat link", waypoint.ToolTipText);

            Click(n.Form, Centre(waypoint));

            // This is the same string RulesTests expects from a map ChatLink of 252, which is the
            // waypoint the fixture writes for every boss.
            Assert.Equal("[&BPwAAAA=]", Clipboard.GetText());
            n.Form.Close();
        }

        [Fact]
        public void J6_InfoRegionOpensTheWikiAddress()
        {
            var n = new BossNotification(new TimeSpan(12, 0, 0), Boss("Alpha"));
            n.Update(TimeSpan.Zero, new TimeSpan(11, 55, 0));
            var info = n.Form.Regions.OfType<InfoLinkRegion>().Single();

            Click(n.Form, Centre(info));

            // Opening runs in a separate process, so WaitFor pumps messages for up to 10 s until
            // the recorded address appears. The trailing newline comes from echo.
            string opened = Path.Combine(Dir, "wiki-opened");
            Assert.True(WaitFor(() => File.Exists(opened) && File.ReadAllText(opened) != ""));
            Assert.Equal("https://wiki.guildwars2.com/wiki/Alpha\n", File.ReadAllText(opened));
            n.Form.Close();
        }
    }
}
