using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Galsavel.Framework.Xna.Fonts;

namespace Galsavel.Framework.Xna.GUI.Widgets
{
	/// <summary>
	/// One-line text input. While focused, typed characters arrive through ReceiveInput and are
	/// inserted at the caret; backspace deletes before the caret, Ctrl+V pastes the GUI manager's
	/// clipboard text, and Enter submits the text.
	/// </summary>
	public class TextBox : Label
	{
		private const char Paste = (char)22;

		private int caret;

		/// <summary>
		/// Raised for each typed character before the box handles it; a handler that sets cancel
		/// keeps the box from handling it. Replaces Widget's OnKeyPress, which is never raised
		/// for a text box.
		/// </summary>
		public new event TextBoxKeyPress OnKeyPress;

		/// <summary>
		/// Creates a text box one line of the font high.
		/// </summary>
		/// <param name="size">font size, or 0 to use the font's default size</param>
		public TextBox(Font font, float size, int x, int y, int width, bool border, bool bold, bool italic)
			: base("", "", font, size, x, y, width, 0, new Padding(5, 2, 5, 2), border, bold, italic, false)
		{
			this.canFocus = true;
			this.SetHeight(font.GetLineSize(this.FontSize, bold, italic) + this.TextPadding.Y);
		}

		/// <summary>
		/// Setting the text puts the caret at its end.
		/// </summary>
		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				this.caret = value == null ? 0 : value.Length;
			}
		}

		protected override bool KeyPressed(char c)
		{
			// Widget sends a null character every frame; it carries no input.
			if (c == '\0' || !this.HasFocus)
				return false;

			bool cancel = false;
			bool result = false;
			if (this.OnKeyPress != null)
				result = this.OnKeyPress(this, c, ref cancel);
			if (cancel)
				return result;

			string text = base.Text ?? "";
			this.caret = Math.Min(this.caret, text.Length);

			if (c == '\r' || c == '\n')
			{
				this.Submit(text);
				return true;
			}
			if (c == '\b')
			{
				if (this.caret > 0)
				{
					base.Text = text.Remove(this.caret - 1, 1);
					this.caret--;
				}
				return true;
			}

			string insert;
			if (c == Paste)
			{
				insert = this.GuiManager.GetClipboardData();
				if (insert == null)
					return result;
				insert = insert.Replace("\r", "").Replace("\n", " ");
			}
			else if (char.IsControl(c))
				return result;
			else
				insert = c.ToString();

			base.Text = text.Insert(this.caret, insert);
			this.caret += insert.Length;
			return true;
		}

		/// <summary>
		/// Draws the caret as a one pixel line while the box has focus.
		/// </summary>
		protected override void Render(SpriteBatch batch, int x, int y)
		{
			base.Render(batch, x, y);

			if (!this.HasFocus || this.Font == null)
				return;

			string text = base.Text ?? "";
			string before = text.Substring(0, Math.Min(this.caret, text.Length));
			// Measuring ignores trailing spaces, so a mark is added after the text before the
			// caret and its own width taken away again.
			int caretX = before.Length == 0 ? 0 : this.Font.CalcWidth(before + "|", this.FontSize, this.Bold, this.Italic) - this.Font.CalcWidth("|", this.FontSize, this.Bold, this.Italic);
			batch.Draw(this.borderTexture, new Rectangle(x + this.TextPadding.Left + caretX, y + this.TextPadding.Top, 1, this.Font.GetLineSize(this.FontSize, this.Bold, this.Italic)), this.FontColor * Opacity);
		}
	}

	/// <summary>
	/// Raised by a TextBox for a typed character; set cancel to keep the box from handling it.
	/// Returns whether the input was taken.
	/// </summary>
	public delegate bool TextBoxKeyPress(Widget sender, char c, ref bool cancel);
}
