/*
 * Tests the larger panels. ConsoleWidget runs typed commands with typed arguments and shows lines
 * logged through Dev. OptionsMenu shows options in category tabs, with controls, keybind slots,
 * file save and load, and a confirm-or-revert countdown. PropertiesWidget lists an object's
 * property values. Every test drives these panels through a GuiHarness and reads back events,
 * option values and drawn text. Click positions follow the layout of the 600 by 400 menu built by
 * the GameMenu subclass.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Galsavel.Framework.IO;
using Galsavel.Framework.Reflection;
using Galsavel.Framework.Xna.GUI.Widgets;
using Galsavel.Framework.Xna.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Galsavel.Framework.Tests.Gui
{
    public class PanelTests
    {
        /// <summary>
        /// An action type for the menu's keybinds; it has a single value.
        /// </summary>
        enum Action { Jump }

        /// <summary>
        /// Exposes two read-only properties with fixed values, so PropertiesWidget's rows can be
        /// checked by their drawn text.
        /// </summary>
        class Ship
        {
            public string Name { get { return "Kestrel"; } }
            public int Speed { get { return 12; } }
        }

        // A game's own menu, as the menu's virtual hooks invite.
        class GameMenu : OptionsMenu
        {
            public GameMenu(GuiHarness h) : base(typeof(Action), h.Font, Color.Black, h.Texture(16, 16), h.Texture(16, 16), h.Texture(16, 16),
                h.Texture(100, 16), h.Texture(100, 16), null, 0, 0, 600, 400) { }
        }

        /// <summary>
        /// Returns the subclass typed as OptionsMenu, so the tests use only the base menu's
        /// members.
        /// </summary>
        static OptionsMenu Menu(GuiHarness h)
        {
            return new GameMenu(h);
        }

        static string TempFile()
        {
            return Path.Combine(Path.GetTempPath(), "gui-" + Guid.NewGuid().ToString("N") + ".xml");
        }

        [Fact]
        public void ConsoleRunsATypedCommandAndShowsLoggedLines()
        {
            using (var h = new GuiHarness())
            {
                var console = new ConsoleWidget(h.Font, 16, 0, 0, 300, 5, 0.66f, true);
                var sums = new List<int>();
                console.AddCommand("add", "Adds two numbers", (cmd, args) =>
                {
                    // The arguments arrive already converted to the declared types, so they can be
                    // cast straight to int.
                    sums.Add((int)args[0] + (int)args[1]);
                    Dev.WriteLine(LogType.Warning, "sum " + sums[0]);
                }, typeof(int), typeof(int));
                h.Gui.Add(console);

                // Input line at the bottom: 5 lines of 16 plus 10 padding above it.
                h.Click(10, 95);
                h.Type("add 2 3\r");
                Assert.Equal(new[] { 5 }, sums);
                // After the command runs, the input line is cleared.
                Assert.Equal("", console.Input.Text);

                // The output redraws at most ten times a second.
                Thread.Sleep(150);
                h.Frame();
                // The line is logged as "Warning: sum 5"; Drawn drops the spaces.
                Assert.Contains("Warning:sum5", h.Drawn());

                // Enter left the input; typing goes nowhere until it is clicked again.
                h.Type("add 1 1\r");
                // sums still holds only the first result, so the second command never ran.
                Assert.Single(sums);

                // help wraps its listing after the "Available commands: " it starts with.
                h.Click(10, 95);
                h.Type("help\r");
                Thread.Sleep(150);
                h.Frame();
                // The listing shows each command with its argument type names in brackets,
                // separated by commas. Drawn shows it without spaces.
                Assert.EndsWith("Availablecommands:add[Int32][Int32],help", h.Drawn());
            }
        }

        /// <summary>
        /// Assigned by each call to VideoAndAudioMenu, so a test can read or change the options the
        /// latest menu holds.
        /// </summary>
        static GameOption<bool> vsync;
        static GameOption<int> volume;
        static GameOption<string> quality;
        static Keybind jump;

        /// <summary>
        /// Builds a menu with two Video options, one Audio option and a Jump keybind. Reorder lays
        /// out their rows before the menu joins the GUI, and one frame is rendered so the first tab
        /// can be read back.
        /// </summary>
        static OptionsMenu VideoAndAudioMenu(GuiHarness h)
        {
            var menu = Menu(h);
            menu.AddOption(vsync = new GameOption<bool>("vsync", "VSync", true, null, category: "Video"));
            menu.AddOption(quality = new GameOption<string>("quality", "Quality", "Low", null, new List<string> { "Low", "High" }, category: "Video"));
            menu.AddOption(volume = new GameOption<int>("volume", "Volume", 50, null, 0, 100, category: "Audio"));
            menu.AddKeybind(jump = new Keybind(Action.Jump, "Jump", null, false, new ButtonOrKey(Keys.Space)));
            menu.Reorder();
            h.Gui.Add(menu);
            h.Frame();
            return menu;
        }

        [Fact]
        public void OptionsMenuTabsSwitchTheShownCategory()
        {
            using (var h = new GuiHarness())
            {
                VideoAndAudioMenu(h);
                Assert.Contains("VSync", h.Drawn());
                // Only the first tab's category, Video, is shown at first.
                Assert.DoesNotContain("Volume", h.Drawn());

                // Second tab: 277 wide, from x 292.
                h.Click(300, 20);
                Assert.Contains("Volume", h.Drawn());
                Assert.DoesNotContain("VSync", h.Drawn());
            }
        }

        [Fact]
        public void OptionsMenuControlsSetOptionsAndSaveAndLoadThemWithTheKeybinds()
        {
            string file = TempFile();
            try
            {
                using (var h = new GuiHarness())
                {
                    var menu = VideoAndAudioMenu(h);

                    // The check mark at the right end of the VSync row, and the Jump row's first
                    // keybind slot, which waits for the input to bind once clicked.
                    h.Click(550, 56);
                    // VSync started out true, so the click toggled it off.
                    Assert.False((bool)vsync.Value);
                    h.Click(250, 108);
                    // BindKey gives the waiting slot the input, as a game's input handling would
                    // pass it on.
                    menu.BindKey(new ButtonOrKey(Keys.W));
                    Assert.Equal(new ButtonOrKey(Keys.W), jump.GetBind(0));
                    menu.SaveToFile(file);

                    menu.SetOption("vsync", true);
                    menu.SetOption("volume", 10);
                    menu.SetOption("quality", "High");
                    jump.SetBind(0, new ButtonOrKey(Keys.Q));

                    // Loading brings back every value saved before the changes, the keybind
                    // included.
                    menu.LoadFromFile(file);
                    Assert.False((bool)vsync.Value);
                    Assert.Equal(50, volume.Value);
                    Assert.Equal("Low", quality.Value);
                    Assert.Equal(new ButtonOrKey(Keys.W), jump.GetBind(0));
                    h.Frame();
                    // The Jump row shows its rebound key after the label; Drawn drops the space
                    // between them.
                    Assert.Contains("JumpW", h.Drawn());
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void KeybindControlRebindsThroughTheGameWhichRefusesReservedKeysAndCancelsOnEscape()
        {
            var game = new Galsavel.Framework.Tests.Xna.TestGame(800, 600);
            using (var h = new GuiHarness(game))
            {
                // The game's RequestKeybind is passed as the menu's callback, so a clicked slot is
                // filled by the game's input handling on game.Tick instead of by BindKey.
                var menu = new OptionsMenu(typeof(Action), h.Font, Color.Black, h.Texture(16, 16), h.Texture(16, 16), h.Texture(16, 16),
                    h.Texture(100, 16), h.Texture(100, 16), game.RequestKeybind, 0, 0, 600, 400);
                var jump = new Keybind(Action.Jump, "Jump", null, false, new ButtonOrKey(Keys.Space));
                menu.AddKeybind(jump);
                menu.Reorder();
                h.Gui.Add(menu);

                // The Jump row's first slot; the game's mode then captures the next input.
                h.Click(250, 18);
                Keyboard.SetState(new KeyboardState(Keys.F12));
                game.Tick();
                // F12 is refused as a reserved key, so the bind stays Space and the slot keeps
                // waiting.
                Assert.Equal(new ButtonOrKey(Keys.Space), jump.GetBind(0));
                Keyboard.SetState(new KeyboardState(Keys.B));
                game.Tick();
                Assert.Equal(new ButtonOrKey(Keys.B), jump.GetBind(0));
                h.Frame();
                Assert.Contains("JumpB", h.Drawn());

                // Keyboard.SetState releases B before the next click, so the held key cannot reach
                // the slot that click opens.
                Keyboard.SetState(new KeyboardState());
                h.Click(250, 18);
                Keyboard.SetState(new KeyboardState(Keys.Escape));
                game.Tick();
                Assert.Equal(new ButtonOrKey(Keys.B), jump.GetBind(0));
                // Escape cancels: the bind stays B and the slot gives up the focus.
                Assert.Null(h.Gui.FocussedWidget);
            }
        }

        [Fact]
        public void RevertTimerWindowCountsDownAndRevertsAnUnconfirmedChange()
        {
            string file = TempFile();
            try
            {
                using (var h = new GuiHarness())
                {
                    var menu = Menu(h);
                    // ApplyOnly holds a change back from OnChange until Apply runs, and
                    // ConfirmTimer then starts the revert countdown.
                    var mode = new GameOption<string>("mode", "Mode", "A", null, new List<string> { "A", "B" }) { ApplyOnly = true, ConfirmTimer = true };
                    var applied = new List<string>();
                    mode.OnChange += o => applied.Add((string)o.Value);
                    menu.AddOption(mode);
                    menu.Reorder();
                    h.Gui.Add(menu);
                    // A game loads its saved settings; they are what a change reverts to.
                    menu.SaveToFile(file);
                    // The save-and-load pair records "A" as the value a change reverts to.
                    menu.LoadFromFile(file);

                    // The list's ">" at the right end of the row, then Apply.
                    h.Click(555, 18);
                    Assert.Equal("B", mode.Value);
                    // The change is shown but not yet applied, so OnChange has not run.
                    Assert.Empty(applied);
                    h.Click(500, 380);
                    Assert.Equal(new[] { "B" }, applied);
                    Assert.True(menu.ConfirmingChanges);
                    // The countdown starts at 10 seconds; Drawn shows "after 10 seconds" without
                    // spaces.
                    Assert.Contains("after10seconds", h.Drawn());

                    // Wait(11) runs 110 frames of 0.1 s, one second past the countdown. The
                    // unconfirmed "B" reverts to "A", and OnChange runs again with "A".
                    h.Wait(11);
                    Assert.False(menu.ConfirmingChanges);
                    Assert.Equal("A", mode.Value);
                    Assert.Equal(new[] { "B", "A" }, applied);

                    // An option added after the load reverts to the value it was added with.
                    var late = new GameOption<string>("late", "Late", "A", null, new List<string> { "A", "B" }) { ApplyOnly = true, ConfirmTimer = true };
                    menu.AddOption(late);
                    menu.Reorder();
                    menu.SetOption("late", "B");
                    // Apply(false) is the Apply button's work done from code; it starts the same
                    // countdown.
                    menu.Apply(false);
                    h.Wait(11);
                    Assert.Equal("A", late.Value);

                    // A removed option loses its row and is no longer reverted when the menu
                    // closes.
                    menu.RemoveOption(mode);
                    // The removed option's row is gone, so a click where its ">" used to be leaves
                    // it at "A".
                    h.Click(555, 18);
                    Assert.Equal("A", mode.Value);
                    // Hide returns true when the menu closes. By now no option that was removed is
                    // left to revert.
                    Assert.True(menu.Hide(false));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void PropertiesWidgetListsAnObjectsValuesAndCloses()
        {
            using (var h = new GuiHarness())
            {
                // Starts with no properties; the Ship's values are added after the widget joins
                // the GUI.
                var props = new PropertiesWidget(h.Font, 16, 300, 400, new PropertyValues[0], "props");
                h.Gui.Add(props);
                props.AddProperties(new PropertyValues(new Ship()));
                h.Frame();
                // Each row shows a property's name and then its value; Drawn drops the space
                // between them.
                Assert.Contains("NameKestrel", h.Drawn());
                Assert.Contains("Speed12", h.Drawn());

                // The Close button sits at the right, just below the last row.
                h.Click(250, 70);
                // Closing removes the widget from the manager's children by its name, "props", and
                // nothing is drawn afterwards.
                Assert.False(h.Gui.Child.ContainsKey("props"));
                Assert.Equal("", h.Drawn());
            }
        }
    }
}
