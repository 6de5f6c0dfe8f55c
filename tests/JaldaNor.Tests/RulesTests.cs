/*
 * Tests claim expiry and reloading, chat link text, the options window, and loading the options
 * file. The tests share the "Program" collection folder, and each constructor calls Reset first.
 */
using System;
using System.IO;
using System.Windows.Forms;
using JaldaNor;
using Xunit;
using static JaldaNor.Tests.ProgramFolder;

namespace JaldaNor.Tests
{
    [Collection("Program")]
    public class RulesTests
    {
        public RulesTests()
        {
            Reset();
        }

        [Fact]
        public void Claims_LastForTheUtcDayAndReloadSkippingBadDates()
        {
            // A claim from yesterday no longer counts, but one dated midnight today does, so a
            // claim lasts until the UTC day ends.
            Bosses.Claimed["Beta"] = DateTime.UtcNow.AddDays(-1);
            Assert.False(Bosses.IsClaimed("Beta"));
            Bosses.Claimed["Beta"] = DateTime.UtcNow.Date;
            Assert.True(Bosses.IsClaimed("Beta"));

            Bosses.Save();
            // Drops the closing brace and appends a Gamma entry with an unparsable date. Load
            // keeps Beta's claim and skips Gamma.
            File.WriteAllText("bossclaims.json", File.ReadAllText("bossclaims.json").TrimEnd('}') + ",\"Gamma\":\"not a date\"}");
            Bosses.Load();

            Assert.True(Bosses.IsClaimed("Beta"));
            Assert.False(Bosses.Claimed.ContainsKey("Gamma"));
        }

        [Fact]
        public void ChatLink_MapAndItemBytes()
        {
            // ToString() wraps the link in brackets and ToString(false) leaves them out. The two
            // item links show that extra ids make a longer link.
            Assert.Equal("[&BPwAAAA=]", new ChatLink(ChatLinkHeader.Map, 252).ToString());
            Assert.Equal("&BPwAAAA=", new ChatLink(ChatLinkHeader.Map, 252).ToString(false));
            Assert.Equal("[&AgGqtgAA]", new ChatLink(1, 46762).ToString());
            Assert.Equal("[&AgGqtgDgfQ4AAP9fAAAnYAAA]", new ChatLink(1, 46762, 3709, 24575, 24615).ToString());
        }

        [Fact]
        public void J8_OptionsWindowReadsAndWritesOptionsWhichPersist()
        {
            var menu = new OptionsMenu();
            // ReloadValues fills the controls from Engine.Options, which Reset set to tooltips on
            // and a 10-minute pre time.
            menu.ReloadValues();
            var tips = Field<CheckBox>(menu, "ChkToolTipsEnabled");
            var pre = Field<ComboBox>(menu, "ComboBossPreTime");
            Assert.True(tips.Checked);
            Assert.Equal("10", pre.Text);

            tips.Checked = false;
            Field<ComboBox>(menu, "ComboCloseNotificationButtons").SelectedIndex = 1;
            Field<ComboBox>(menu, "ComboTrayAction").SelectedIndex = 1;
            pre.Text = "25";
            // Enter and a letter are both marked handled. The checkbox and the close-buttons box
            // already show in Engine.Options without any further call, and index 1 of that box is
            // RightClick.
            var enter = new KeyPressEventArgs('\r');
            Call(pre, "OnKeyPress", enter);
            var letter = new KeyPressEventArgs('x');
            Call(pre, "OnKeyPress", letter);

            Assert.True(enter.Handled && letter.Handled);
            Assert.False(Engine.Options.ToolTipsEnabled);
            Assert.Equal(CloseButtons.RightClick, Engine.Options.NotificationCloseButtons);
            // Saving and loading into a fresh Options confirms that the 25 minutes, ShowClosed
            // (index 1 of the tray box) and tooltips off all persisted.
            Engine.Options.Save();
            var saved = new Options();
            saved.Load();
            Assert.Equal(TimeSpan.FromMinutes(25), saved.BossPreTime);
            Assert.Equal(TrayActions.ShowClosed, saved.TrayAction);
            Assert.False(saved.ToolTipsEnabled);

            // An emptied box keeps its value when the window is hidden, and nothing throws (which
            // would end the program).
            Exception thrown = null;
            // Exceptions from WinForms event handlers during DoEvents go to ThreadException, so
            // this handler catches them instead of letting them end the run.
            System.Threading.ThreadExceptionEventHandler caught = (s, e) => thrown = e.Exception;
            Application.ThreadException += caught;
            menu.Show();
            pre.Text = "";
            menu.Visible = false;
            Application.DoEvents();
            Application.ThreadException -= caught;
            Assert.Null(thrown);
            // The emptied box left the stored pre time at 25 minutes.
            Assert.Equal(TimeSpan.FromMinutes(25), Engine.Options.BossPreTime);
            menu.Dispose();
        }

        [Fact]
        public void Options_UnknownNamesFallBackAndBadFileKeepsValues()
        {
            // The unknown name "Sideways" falls back to HideShow, a missing
            // NotificationCloseButtons gets Both, and BossPreMinutes 3 becomes a 3-minute
            // BossPreTime.
            File.WriteAllText("options.json", "{ \"TrayAction\": \"Sideways\", \"BossPreMinutes\": 3 }");
            var options = new Options();
            options.Load();
            Assert.Equal(TrayActions.HideShow, options.TrayAction);
            Assert.Equal(CloseButtons.Both, options.NotificationCloseButtons);
            Assert.Equal(TimeSpan.FromMinutes(3), options.BossPreTime);

            // Both a file that is not JSON and one holding null leave the values loaded before
            // unchanged.
            File.WriteAllText("options.json", "not json");
            options.Load();
            Assert.Equal(TimeSpan.FromMinutes(3), options.BossPreTime);
            File.WriteAllText("options.json", "null");
            options.Load();
            Assert.Equal(TimeSpan.FromMinutes(3), options.BossPreTime);
            File.Delete("options.json");
        }
    }
}
