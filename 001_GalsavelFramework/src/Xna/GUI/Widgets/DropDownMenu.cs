/*
 * Implements a popup menu as a hidden frame whose children are Label widgets stacked from top to
 * bottom, one for each MenuItem. Showing the menu registers it with the GuiManager, and hiding it
 * removes it again. A click on any item plays the click sound and hides the menu, and losing focus
 * or clicking outside also hides it. Font size, bold and italic are stored on the menu and copied
 * to every label, after which Resize restacks the labels and fits the frame around them.
 * SetPosition pulls the menu back inside the screen, and ContextMenu relies on this when it opens
 * the menu at the mouse.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Xna.Framework;
using Galsavel.Framework.Xna.Audio;

namespace Galsavel.Framework.Xna.GUI.Widgets
{
    /// <summary>
    /// A menu of clickable text items that is shown on top of other widgets.
    /// </summary>
    public class DropDownMenu : FrameWidget
    {
        /// <summary>
        /// Sound played by new menus when an item is clicked.
        /// </summary>
        public static Sound DefaultClickSound;

        /// <summary>
        /// Copied from DefaultClickSound when the menu is created, so later changes to the static
        /// field affect only menus created afterwards. A null value means clicks make no sound.
        /// </summary>
        Sound clickSound;
        /// <summary>
        /// Runs in step with the label children; ClearItems uses it to find which children to
        /// remove.
        /// </summary>
        List<MenuItem> menuItems;
        bool bold;
        bool italic;
        bool autoSize;

        /// <summary>
        /// Creates a new, hidden DropDownMenu.
        /// </summary>
        /// <param name="color">frame colour</param>
        /// <param name="font">font of the menu items</param>
        /// <param name="ptSize">font size, or 0 to use the font's default size</param>
        /// <param name="bold">whether the items are bold</param>
        /// <param name="italic">whether the items are italic</param>
        /// <param name="autoSize">whether the menu resizes to fit its items</param>
        public DropDownMenu(Color color, Galsavel.Framework.Xna.Fonts.Font font, float ptSize = 0, bool bold = false, bool italic = false, bool autoSize = true)
            : base("", color, 0, 0, 0, 0, 0.66f)
        {
            this.Font = font;
            this.clickSound = DefaultClickSound;
            // The list must exist before FontSize is set below, because that setter walks the
            // items and calls Resize.
            this.menuItems = new List<MenuItem>();
            this.autoSize = autoSize;
            this.EnforceClipping = true;
            this.SetVisible(false);
            this.canFocus = true;
            // A ptSize of 0 means the font's own default size is used.
            if (ptSize == 0)
            {
                this.FontSize = font.DefaultSize;
            }
            else
            {
                this.FontSize = ptSize;
            }
            this.bold = bold;
            this.italic = italic;
        }

        /// <summary>
        /// Adds an item below the existing items.
        /// </summary>
        public MenuItem AddMenuItem(string text, ClickEventHandler onClick, bool disabled = false)
        {
            int top;
            // The new label goes under the bottom of the last child, whatever widget that is; with
            // no children it starts at 0.
            if (this.Children.Count > 0)
            {
                top = this.Children[this.Children.Count - 1].WindowArea.Bottom;
            }
            else
            {
                top = 0;
            }
            Label label = new Label(text, this.Font, this.FontSize, 0, top, this.bold, this.italic);
            label.OnClick += new ClickEventHandler(this.ItemClicked);
            label.EnforceClipping = false;
            // AutoSize is on only while the label's text is measured. It is turned off before the
            // label's width is forced to the menu's client width below, so the label keeps that
            // width.
            label.AutoSize = true;
            if (disabled)
            {
                label.Disable();
            }
            // Example with autoSize on: an 80-pixel-wide menu given a label 120 wide whose bottom
            // is at 60 becomes 120 by 60. With autoSize off, only the height grows.
            if (this.autoSize)
            {
                this.SetSize(Math.Max(label.Width, this.Width), label.WindowArea.Bottom);
            }
            else
            {
                this.SetHeight(label.WindowArea.Bottom);
            }
            label.AutoSize = false;
            this.AddChild(label);
            MenuItem item = new MenuItem(label, onClick);
            this.menuItems.Add(item);
            // Every item is widened, not just the new one, because the client width may have just
            // grown.
            foreach (MenuItem menuItem in this.menuItems)
            {
                menuItem.Widget.SetWidth(this.ClientWidth);
            }
            return item;
        }

        /// <summary>
        /// Removes all items from the menu.
        /// </summary>
        public void ClearItems()
        {
            // Only the item labels are removed; the menu keeps its current size.
            for (int i = this.menuItems.Count - 1; i >= 0; i--)
            {
                this.RemoveChild(this.menuItems[i].Widget);
            }
            this.menuItems.Clear();
        }

        /// <summary>
        /// Registered on every label's click. The handler passed to AddMenuItem is held by the
        /// item's MenuItem instead.
        /// </summary>
        void ItemClicked(Widget source)
        {
            if (this.clickSound != null)
            {
                this.clickSound.Play();
            }
            this.Hide();
        }

        public override void LostFocus()
        {
            base.LostFocus();
            this.Hide(false);
        }

        public override bool Hide()
        {
            return this.Hide(false);
        }

        public override bool Show()
        {
            return this.Show(false);
        }

        /// <summary>
        /// The menu is added to the GuiManager only when the base did not cancel, so the manager's
        /// list stays in step with visibility; Hidden removes it under the same rule.
        /// </summary>
        protected override void Shown(ref bool cancel)
        {
            base.Shown(ref cancel);
            if (!cancel && this.GuiManager != null)
            {
                this.GuiManager.Add(this);
            }
        }

        protected override void Hidden(ref bool cancel)
        {
            base.Hidden(ref cancel);
            if (!cancel && this.GuiManager != null)
            {
                this.GuiManager.Remove(this, false);
            }
        }

        /// <summary>
        /// Stacks the items and fits the menu around them.
        /// </summary>
        public virtual void Resize()
        {
            // Does nothing for an empty menu or one with autoSize off.
            if (this.menuItems.Count == 0 || !this.autoSize)
            {
                return;
            }
            int width = 0;
            // Finds the widest label and places each label under the previous one; the first label
            // keeps its Y position.
            for (int i = 0; i < this.menuItems.Count; i++)
            {
                width = Math.Max(this.menuItems[i].Widget.WindowArea.Width, width);
                if (i > 0)
                {
                    this.menuItems[i].Widget.SetY(this.menuItems[i - 1].Widget.WindowArea.Bottom);
                }
            }
            if (this.autoSize)
            {
                this.SetSize(width, this.menuItems[this.menuItems.Count - 1].Widget.WindowArea.Bottom);
            }
            else
            {
                this.SetHeight(this.menuItems[this.menuItems.Count - 1].Widget.WindowArea.Bottom);
            }
            // Labels are widened after the frame is sized, so they match the new client width.
            for (int i = 0; i < this.menuItems.Count; i++)
            {
                this.menuItems[i].Widget.SetWidth(this.ClientWidth);
            }
        }

        public override void SetPosition(int x, int y)
        {
            base.SetPosition(x, y);
            if (this.GuiManager != null)
            {
                Widget parent = this.Parent;
                if (parent != null)
                {
                    parent.GetScreenArea();
                    // If the menu crosses the right or bottom screen edge, that coordinate becomes
                    // the screen size minus the menu size. For example, a menu 100 wide on an
                    // 800-wide screen moves to x 700. The nested SetPosition repeats the check
                    // with the adjusted values. The check runs only when the menu has both a
                    // GuiManager and a parent.
                    if (this.Right > this.GuiManager.ScreenWidth || this.Bottom > this.GuiManager.ScreenHeight)
                    {
                        int newX = x;
                        int newY = y;
                        if (this.Right > this.GuiManager.ScreenWidth)
                        {
                            newX = this.GuiManager.ScreenWidth - this.Width;
                        }
                        if (this.Bottom > this.GuiManager.ScreenHeight)
                        {
                            newY = this.GuiManager.ScreenHeight - this.Height;
                        }
                        this.SetPosition(newX, newY);
                    }
                }
            }
        }

        public override void OutsideClick()
        {
            // Any click outside the menu closes it before the base handling runs.
            this.Hide();
            base.OutsideClick();
        }

        /// <summary>
        /// Gets the items of this menu.
        /// </summary>
        public ReadOnlyCollection<MenuItem> MenuItems
        {
            get
            {
                // A read-only view over the live list, so it reflects items added or cleared
                // later.
                return this.menuItems.AsReadOnly();
            }
        }

        public override float FontSize
        {
            get
            {
                return base.FontSize;
            }
            set
            {
                // The new size is copied to every label, and Resize then restacks them and refits
                // the frame.
                base.FontSize = value;
                foreach (MenuItem item in this.menuItems)
                {
                    item.Widget.FontSize = this.FontSize;
                }
                this.Resize();
            }
        }

        public override Color FontColor
        {
            get
            {
                return base.FontColor;
            }
            set
            {
                // Only the colour changes here, so Resize is not called.
                base.FontColor = value;
                foreach (MenuItem item in this.menuItems)
                {
                    item.Widget.FontColor = this.FontColor;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the items are bold.
        /// </summary>
        public bool Bold
        {
            get
            {
                return this.bold;
            }
            set
            {
                // As with FontSize, the flag is pushed to each label and then Resize runs; Italic
                // works the same way.
                this.bold = value;
                foreach (MenuItem item in this.menuItems)
                {
                    item.Widget.Bold = this.bold;
                }
                this.Resize();
            }
        }

        /// <summary>
        /// Gets or sets whether the items are italic.
        /// </summary>
        public bool Italic
        {
            get
            {
                return this.italic;
            }
            set
            {
                this.italic = value;
                foreach (MenuItem item in this.menuItems)
                {
                    item.Widget.Italic = this.italic;
                }
                this.Resize();
            }
        }
    }
}
