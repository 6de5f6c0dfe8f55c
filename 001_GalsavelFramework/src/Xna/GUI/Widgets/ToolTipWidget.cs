/*
 * Shows a ToolTip's title and text as word-wrapped labels in a frame that ignores clicks and
 * follows the mouse. SetToolTipProperties rebuilds the labels, sizes the frame to the text plus
 * padding and repositions it. It runs when the tip is shown, and on Update while the ToolTip is
 * marked dirty, after which the flag is cleared. Every Update places the tip below the cursor,
 * moved as needed to stay inside the viewport.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Galsavel.Framework.Xna.GUI.Widgets
{
    public class ToolTipWidget : FrameWidget
    {
        ToolTip toolTip;

        public ToolTipWidget(ToolTip toolTip, int x, int y)
            : base(toolTip.Color, x, y, 0, 0, toolTip.Opacity)
        {
            this.toolTip = toolTip;

            ClickThrough = true;
            EnforceClipping = false;
        }

        public void SetToolTipProperties()
        {
            // All children are removed first, so each call builds fresh labels instead of stacking
            // new ones on old ones.
            Children.Clear();

            Font = toolTip.Font;
            FontSize = toolTip.FontSize;

            int tipWidth = 0;
            int tipHeight = 0;

            Point tSize;

            Label titleLabel = null;
            Label textLabel = null;

            if(!toolTip.Title.IsNullOrEmpty())
            {
                tSize = Font.CalcDimensions(toolTip.Title, FontSize, toolTip.TitleBold, toolTip.TitleItalic, toolTip.MaxWidth);

                if (titleLabel == null)
                {
                    titleLabel = new Label(toolTip.Title, Font, FontSize, 0, 0, tSize.X, tSize.Y, Padding.Zero, false, toolTip.TitleBold, toolTip.TitleItalic, false);
                    titleLabel.StripControlCodes = false;
                    titleLabel.EnforceClipping = false;
                    titleLabel.WordWrap = true;
                    
                    AddChild(titleLabel);
                }
                else
                {
                    titleLabel.SetSize(tSize.X, tSize.Y);
                    titleLabel.Text = toolTip.Title;
                    titleLabel.Bold = toolTip.TitleBold;
                    titleLabel.Italic = toolTip.TitleItalic;
                }

                // The title sets the starting size; the text below adds its height and widens the
                // tip to the wider of the two.
                tipWidth = titleLabel.TextSize.X;
                tipHeight = titleLabel.TextSize.Y;
            }

            if (!toolTip.Text.IsNullOrEmpty())
            {
                tSize = Font.CalcDimensions(toolTip.Text, FontSize, toolTip.TextBold, toolTip.TextItalic, toolTip.MaxWidth);

                if (textLabel == null)
                {
                    // The text label sits at the title's bottom, or at the top when there is no
                    // title.
                    textLabel = new Label(toolTip.Text, Font, FontSize, 0, titleLabel != null ? titleLabel.Bottom : 0, tSize.X, tSize.Y, Padding.Zero, false, toolTip.TextBold, toolTip.TextItalic, false);
                    textLabel.StripControlCodes = false;
                    textLabel.EnforceClipping = false;
                    textLabel.WordWrap = true;

                    AddChild(textLabel);
                }
                else
                {
                    textLabel.SetSize(tSize.X, tSize.Y);
                    textLabel.Text = toolTip.Text;
                    textLabel.Bold = toolTip.TextBold;
                    textLabel.Italic = toolTip.TextItalic;
                }

                tipWidth = Math.Max(tipWidth, textLabel.TextSize.X);
                tipHeight += textLabel.TextSize.Y;
            }

            BackgroundOpacity = toolTip.Opacity;

            // Example: a title of 80x12, text of 120x30 and padding (8,6) give a frame of 128x48.
            tipWidth += toolTip.Padding.X;
            tipHeight += toolTip.Padding.Y;

            SetSize(tipWidth, tipHeight);

            SetPadding(toolTip.Padding);

            UpdateToolTipPosition();
        }

        protected virtual void UpdateToolTipPosition()
        {
            // A hidden tip keeps its old position; since Update calls this every frame, it catches
            // up once shown.
            if (!Visible)
                return;

            MouseState m = GuiManager.Mouse;
            Point cursorSize = GuiManager.CursorSize;
            Viewport vp = GuiManager.Viewport;

            // The tip starts at the cursor's X, one cursor height below it. In an 800-wide
            // viewport, a 150-wide tip at mouse X 700 would end at 850, so it moves to X = 650.
            // Past the bottom edge, it is placed fully above the cursor, ending at m.Y.
            Rectangle r = new Rectangle(m.X, m.Y + cursorSize.Y, Width, Height);

            if (vp.Width <= r.Right)
                r.X = vp.Width - Width;
            if (vp.Height <= r.Bottom)
                r.Y = m.Y - Height;

            SetPosition(r.X, r.Y);
        }

        protected override TimeSpan? Update(TimeSpan currentTime)
        {
            // Dirty changes are applied only while visible; the flag stays set while hidden, and
            // Shown rebuilds anyway.
            if (Visible && toolTip.IsDirty)
            {
                SetToolTipProperties();
                toolTip.IsDirty = false;
            }

            UpdateToolTipPosition();

            return base.Update(currentTime);
        }

        protected override void Shown(ref bool cancel)
        {
            base.Shown(ref cancel);

            if(!cancel)
                SetToolTipProperties();
        }
    }
}
