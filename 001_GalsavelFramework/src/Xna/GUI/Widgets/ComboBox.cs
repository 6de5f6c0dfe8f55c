/*
 * A drop-down selector in which a child Label shows the current text and a DropDownMenu holds the
 * choices. A click positions the menu under the box and only sets a flag. The next Update attaches
 * the menu to this widget and its GUI manager on first use, then shows it. Picking an item copies
 * its text into Text, which raises OnValueChanged only when the text changes. One highlight
 * texture is shared by every instance.
 */
using System;
using Galsavel.Framework.Xna.Fonts;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Galsavel.Framework.Xna.GUI.Widgets
{
    public class ComboBox : Widget
    {
        private Label label;
        private DropDownMenu menu;

        private bool lit;

        private static Texture2D _highlightTexture;

        public event ComboValueChangedHandler OnValueChanged;
        public event ShowItemsHandler OnShowItems;

        private bool showMenu = false;

        public ComboBox (Font font, float ptSize, int x, int y, int width, int height, string name = "",
            bool bold = false, bool italic = false)
            : base (name, x, y, width, height)
        {
            this.Font = font;
            this.FontSize = ptSize;
            this.EnforceClipping = false;

            label = new Label ("", Font, FontSize, 0, 0, width, height, new Padding (5), true, bold, italic, false);
            label.EnforceClipping = true;
            label.TextAlign = new TextAlign (HorizontalAlign.Left, VerticalAlign.Center);
            label.ClickThrough = true;
            AddChild (label);

            // The menu is not added as a child here; it starts hidden and gets its parent and GUI
            // manager in Update.
            menu = new DropDownMenu (Color.Black, this.Font, this.FontSize, bold, italic, false);
            menu.SetWidth (width);
            menu.Hide (false);

            OnClick += ComboBox_OnClick;
        }

        private void ComboBox_OnClick (Widget source)
        {
            bool handled = false;

            // OnShowItems runs before the item count check, so a handler can fill the list first,
            // or set handled to true to stop the built-in menu from opening.
            if (OnShowItems != null) OnShowItems (this, ref handled);
            if (handled) { return; }
            if (menu.MenuItems.Count == 0) { return; }

            Rectangle screenRect = GetScreenArea();
            // Places the menu's top at the box's bottom edge raised by the label's border size, in
            // screen coordinates.
            menu.SetPosition (new Point(screenRect.X, screenRect.Y + this.Height - label.BorderSize));
            showMenu = true;
        }

        protected override TimeSpan? Update (TimeSpan currentTime)
        {
            if (showMenu)
            {
                // Only the first show attaches the menu; later shows reuse that attachment.
                if (menu.GuiManager == null)
                {
                    menu.SetParent (this);
                    menu.SetGuiManager (GuiManager);
                }

                menu.Show();
                showMenu = false;
            }

            return base.Update (currentTime);
        }

        public override void SetSize (int width, int height)
        {
            base.SetSize (width, height);
            menu.SetWidth (width);
        }

        public void AddItems (params string[] items)
        {
            AddItems ((System.Collections.Generic.IEnumerable<string>)items);
        }

        public void AddItems (System.Collections.Generic.IEnumerable<string> items)
        {
            foreach (string item in items)
            {
                menu.AddMenuItem (item, Item_OnClick, false);
            }
        }

        public void ClearItems()
        {
            menu.ClearItems();
        }

        public string Text
        {
            get { return label.Text; }
            set
            {
                // Setting the same text does nothing and raises no event; the old text is captured
                // first so handlers receive both values.
                if (label.Text == value) { return; }
                string old = label.Text;
                label.Text = value;
                if (OnValueChanged != null) { OnValueChanged (this, old, this.Text); }
            }
        }

        private void Item_OnClick (Widget widget)
        {
            // Each menu item is expected to be a Label; any other widget type makes this cast
            // throw InvalidCastException.
            this.Text = ((Label)widget).Text;
        }

        protected override void MouseOver (int x, int y)
        {
            base.MouseOver (x, y);
            lit = true;
        }

        protected override void MouseOut (int x, int y)
        {
            base.MouseOut (x, y);
            lit = false;
        }

        protected override void Render (SpriteBatch batch, int x, int y)
        {
            // The overlay is white at 33 percent opacity and is drawn before base.Render, so
            // whatever base.Render draws lands on top.
            if (lit && IsEnabled) { batch.Draw (highlightTexture, new Rectangle (x, y, Width, Height), Color.White*0.33f); }
            base.Render (batch, x, y);
        }

        private void CreateTexture()
        {
            // Because the texture is static, the first instance to render creates it on its own
            // GraphicsDevice and all later instances reuse it.
            _highlightTexture = new Texture2D (this.GuiManager.GraphicsDevice, 1, 1);
            Color[] colors = { Color.White };
            _highlightTexture.SetData (colors);
        }

        protected Texture2D highlightTexture
        {
            get
            {
                if (_highlightTexture == null) { CreateTexture(); }
                return _highlightTexture;
            }
        }

        public override Widget UpdateAll (TimeSpan currentTime, int x, int y, Rectangle clipRect,
            ref bool handleMouse, ref bool handleScroll, ref bool handleHover,
            bool parentVisible = true)
        {
            return base.UpdateAll (currentTime, x, y, clipRect, ref handleMouse, ref handleScroll, ref handleHover,
                parentVisible);
        }

        protected override void Hidden (ref bool cancel)
        {
            base.Hidden (ref cancel);
            // The open menu is hidden only when the hide was not cancelled.
            if (!cancel) { menu.Hide(); }
        }
    }
}
