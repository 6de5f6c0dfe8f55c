/*
 * Shows groups of name/value pairs in a scrollable frame with a Close button that unloads it. Each
 * added group stacks a heading and one row per pair below the existing children. The Close button
 * then moves under the last row, and the frame grows while it stays under its initial height.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Galsavel.Framework.Xna.Fonts;
using Galsavel.Framework.Reflection;

namespace Galsavel.Framework.Xna.GUI.Widgets
{
    public class PropertiesWidget : FrameWidget
    {
        ButtonWidget closeButton;

        int maxHeight;

        public PropertiesWidget(Font font, float fontSize, int width, int height, IEnumerable<PropertyValues> properties, string name = null)
            : base(name, Color.Black, 0, 0, width, height, 0.66f)
        {
            Font = font;
            this.fontSize = fontSize;

            maxHeight = height;

            SetPadding(10);

            closeButton = new ButtonWidget("Close",Font,fontSize, 0, 0, new Padding(Calc.Round(fontSize * 2), Calc.Round(fontSize)), true);
            closeButton.SetPosition(ClientWidth - closeButton.Right, 0);
            closeButton.OnClick += new ClickEventHandler(closeButton_OnClick);
            AddChild(closeButton);

            foreach (PropertyValues pv in properties)
                AddProperties(pv);

        }

        void closeButton_OnClick(Widget source)
        {
            Unload();
        }

        public void AddProperties(PropertyValues props)
        {
            int lineHeight = Font.GetLineSize(fontSize);
            int y = 0;

            // The close button is always the first child, so more than one child means earlier
            // groups exist; the new heading then starts half a line below the last child.
            if (Children.Count > 1)
                y = Children[Children.Count - 1].Bottom + (lineHeight / 2);

            AddChild(new Label(props.FullName, Font, fontSize, 0, y, true));

            y = Children[Children.Count - 1].Bottom;

            foreach (KeyValuePair<string, string> kvp in props)
            {
                AddChild(new KeyValueWidget<string>(Font, kvp.Key, ClientWidth, kvp.Value, 0, y, new Padding(0), fontSize, HorizontalAlign.Left, false, true));
                y = Children[Children.Count - 1].Bottom;
            }

            closeButton.SetY(Children[Children.Count - 1].Bottom);

            // Adding WindowArea.Height minus ClientHeight turns the button's bottom into a full
            // frame height. The frame grows only while that stays below maxHeight; taller content
            // is reached through Scroll.
            if (closeButton.Bottom + WindowArea.Height - ClientHeight < maxHeight)
            {
                SetHeight(closeButton.Bottom + WindowArea.Height - ClientHeight);
            }
        }

        public override void Scroll(ref double? units)
        {
            Point v = View;
            // Each unit moves one line: with units = 2 and a 20-pixel line, View.Y drops by 40. It
            // is then clamped between 0 and closeButton.Bottom - ClientHeight, which is 0 when the
            // content fits.
            v.Y -= Calc.Round(units.Value * Font.GetLineSize(fontSize));

            if (v.Y < 0)
                v.Y = 0;
            if (v.Y > Math.Max(closeButton.Bottom - ClientHeight, 0))
                v.Y = Math.Max(closeButton.Bottom - ClientHeight, 0);

            SetView(v);
        }
    }
}
