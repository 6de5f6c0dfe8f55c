/*
 * Tests GUIManager-wide behaviour through a GuiHarness: focus moving with clicks, dragging with
 * screen limits and locking, modal dialogs, scrolling of the options list, and saving and loading
 * the layout as XML. DragPanel turns on dragging and repositioning and counts the clicks the
 * manager reports as outside it. Drag presses at one point and presses again at the target before
 * releasing, so the move happens while the button is held.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Galsavel.Framework.Xml;
using Galsavel.Framework.Xna.GUI;
using Galsavel.Framework.Xna.GUI.Widgets;
using Microsoft.Xna.Framework;
using Xunit;

namespace Galsavel.Framework.Tests.Gui
{
    public class ManagerTests
    {
        class DragPanel : FrameWidget
        {
            public DragPanel(string name, int x, int y) : base(name, Color.Black, x, y, 100, 50, 1f)
            {
                // draggable is a protected field that only a subclass can set; Repositionable is
                // set as well so that a drag moves the panel.
                draggable = true;
                Repositionable = true;
            }

            public int OutsideClicks;
            public override void OutsideClick() { OutsideClicks++; }
        }

        /// <summary>
        /// The second Press moves the mouse with the button still down. That frame is what carries
        /// the widget, and the release then drops it.
        /// </summary>
        static void Drag(GuiHarness h, int fromX, int fromY, int toX, int toY)
        {
            h.Move(fromX, fromY);
            h.Press(fromX, fromY);
            h.Press(toX, toY);
            h.Release(toX, toY);
        }

        [Fact]
        public void FocusFollowsClicksAndTypedTextGoesToTheFocusedWidget()
        {
            using (var h = new GuiHarness())
            {
                var a = new TextBox(h.Font, 0, 10, 10, 100, false, false, false);
                var b = new TextBox(h.Font, 0, 10, 50, 100, false, false, false);
                var lost = new List<Widget>();
                a.OnLostFocus += w => lost.Add(w);
                h.Gui.Add(a);
                h.Gui.Add(b);

                h.Click(20, 15);
                h.Type("1");
                h.Click(20, 55);
                h.Type("2");
                Assert.Equal("1", a.Text);
                Assert.Equal("2", b.Text);
                // Only a loses the focus; b still has it when the checks run.
                Assert.Equal(new Widget[] { a }, lost);
                Assert.Same(b, h.Gui.FocussedWidget);

                // A removed widget no longer has the focus nor gets typed text.
                h.Gui.Remove(b);
                h.Type("3");
                Assert.Equal("2", b.Text);
                Assert.Null(h.Gui.FocussedWidget);
            }
        }

        [Fact]
        public void DragMovesARepositionableWidgetKeepsSixteenPixelsOnScreenAndNotWhenLocked()
        {
            using (var h = new GuiHarness())
            {
                var panel = new DragPanel("panel", 100, 100);
                var drops = 0;
                panel.OnDrop += w => drops++;
                h.Gui.Add(panel);

                Drag(h, 110, 110, 160, 130);
                // The drag moves the mouse by (50, 20), and the panel moves from (100, 100) by the
                // same amount.
                Assert.Equal(new Point(150, 120), panel.Position);

                Drag(h, 160, 130, -400, 130);
                // The drag moves the panel 560 pixels to the left, so x would be -410. It is
                // clamped to 16 - 100 = -84, which keeps a 16-pixel strip of the panel on screen.
                Assert.Equal(16 - panel.Width, panel.X);

                panel.Lock();
                Drag(h, 0, 130, 300, 300);
                Assert.Equal(new Point(16 - panel.Width, 120), panel.Position);
                // The locked panel does not move, and only the two unlocked drags raised OnDrop.
                Assert.Equal(2, drops);

                // A moved widget takes its children along.
                var go = new ButtonWidget("Go", h.Font, 5, 5);
                var clicks = 0;
                go.OnClick += w => clicks++;
                panel.AddChild(go);
                panel.MoveTo(300, 300, WidgetMoveStyle.LINEAR);
                // Wait(2) runs 20 frames of 0.1 s so the linear move can finish. The child's
                // offset of (5, 5) then puts the button near (305, 305).
                h.Wait(2);
                h.Click(310, 310);
                Assert.Equal(1, clicks);

                // Hiding a widget that is not dragged drops nothing.
                panel.Hide(false);
                Assert.Equal(2, drops);
            }
        }

        [Fact]
        public void ModalDialogKeepsTheMouseFromWidgetsBehindIt()
        {
            using (var h = new GuiHarness())
            {
                var button = new ButtonWidget("Behind", h.Font, 10, 10);
                var clicks = 0;
                button.OnClick += w => clicks++;
                var dialog = new FrameWidget("dialog", Color.Black, 300, 300, 100, 100, 1f);
                var back = new DragPanel("back", 500, 10);
                h.Gui.Add(back);
                h.Gui.Add(button);
                h.Gui.Add(dialog);

                // The dialog is added last and then shown modally; the click at (15, 15) meant for
                // the button behind it must not reach that button.
                dialog.ShowDialog();
                h.Click(15, 15);
                Assert.Equal(0, clicks);
                Assert.True(h.Gui.Modal);
                // The click taken by the dialog in front is a click outside the panel further back.
                Assert.NotEqual(0, back.OutsideClicks);

                dialog.Hide(false);
                h.Click(15, 15);
                // Once the dialog is hidden, the manager is no longer modal, so the same click
                // reaches the button.
                Assert.Equal(1, clicks);
            }
        }

        [Fact]
        public void ScrollButtonsAndTheWheelScrollTheOptionsList()
        {
            using (var h = new GuiHarness())
            {
                var menu = new OptionsMenu(typeof(DayOfWeek), h.Font, Color.Black, h.Texture(16, 16), h.Texture(16, 16), h.Texture(16, 16),
                    h.Texture(100, 16), h.Texture(100, 16), null, 0, 0, 600, 400);
                for (int i = 0; i < 30; i++)
                    menu.AddOption(new GameOption<bool>("o" + i, "Option " + i, true, null));
                menu.Reorder();
                h.Gui.Add(menu);
                // The menu is expected to hold exactly one FrameWidget child, the list of options
                // whose View moves as it scrolls.
                Widget options = menu.Children.OfType<FrameWidget>().Single();

                // Down button above OK; one step scrolls 3.4 lines of 16.
                h.Click(585, 355);
                // 3.4 lines of 16 pixels are 54.4 pixels, and the view's Y is an integer of 54.
                Assert.Equal(54, options.View.Y);
                h.Scroll(300, 200, 1);
                // One wheel notch adds 120 to the wheel value and scrolls up; the view stops at
                // the top, 0.
                Assert.Equal(0, options.View.Y);
            }
        }

        [Fact]
        public void LayoutIsSavedToAnXmlFileAndLoadedBack()
        {
            string file = Path.Combine(Path.GetTempPath(), "layout-" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                using (var h = new GuiHarness())
                {
                    // Only a widget marked Serializable, with SaveSizeAndPosition set, puts its
                    // area into the manager's XML.
                    var panel = new DragPanel("panel", 100, 100) { Serializable = true, SaveSizeAndPosition = true };
                    h.Gui.Add(panel);
                    panel.Lock();
                    XmlFile.SaveToFile(file, h.Gui.ToXml(), null, true, true);

                    panel.Unlock();
                    panel.SetWindowArea(new Rectangle(5, 5, 50, 20));
                    // Loading the layout back restores both the area saved at (100, 100) with size
                    // 100 by 50 and the locked state.
                    h.Gui.FromXml(XmlFile.LoadFromFile(file, true));
                    Assert.Equal(new Rectangle(100, 100, 100, 50), panel.WindowArea);
                    Assert.True(panel.Locked);
                }
            }
            finally
            {
                // The finally block deletes the temporary file even when an assertion fails.
                File.Delete(file);
            }
        }
    }
}
