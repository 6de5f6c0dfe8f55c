/*
 * A text button for menus that can fade its opacity and can ease its font between 85% and 100%
 * scale as hover, focus and enabled state change, optionally playing a hover sound. Each change
 * that affects scale calls SetDuration to start a 0.15-second exponential ease, and records the
 * start scale in fromScale and the signed distance to the target in scaleAlpha. Update advances
 * the ease and sets scale. Render multiplies the base font size by scale and draws the text
 * centred in the window area. Fades go through SetOpacity with animation enabled.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Galsavel.Framework.Xna.Audio;
using Galsavel.Framework.Xna.Fonts;

namespace Galsavel.Framework.Xna.GUI.Widgets
{
	public class MenuButton : ButtonWidget
	{
		public MenuButton(string text, Font font, float ptSize, int x, int y, Sound clickSound = null, Sound mouseOverSound = null, bool fading = true, bool shrinking = false)
			: this("", text, font, ptSize, x, y, clickSound, mouseOverSound, fading, shrinking) {}
		public MenuButton(string name, string text, Font font, float ptSize, int x, int y, Sound clickSound = null, Sound mouseOverSound = null, bool fading = true, bool shrinking = false)
			: base(name, text, font, ptSize, x, y, new Padding(0), false)
		{
			this.fading = fading;
			this.shrinking = shrinking;
			this.mouseOverSound = mouseOverSound;

			EnforceClipping = false;
			canFocus = true;
			if (clickSound != null) ClickSound = clickSound;
			if (fading)
			{
				fadeDuration = TimeSpan.FromSeconds(0.075);
				SetOpacity(highOpacity, false);
			}
			baseFontSize = ptSize;
			if (shrinking)
			{
				// Shrinking buttons start at minScale, so with a 20-point base the drawn size is
				// 17.
				fontSize = baseFontSize * minScale;
				this.scale = minScale;
			}
		}
		float highOpacity = 0.66f;
		float lowOpacity = 0.33f;
		bool stayLit = false;
		float minScale = 0.85f;
		float maxScale = 1f;
		float scale = 1f;
		double scaleSeconds = 0.15;

		float baseFontSize;
		float fromScale;
		float scaleAlpha;

		Sound mouseOverSound;
		bool fading = false;
		bool shrinking;

		/// <summary>
		/// Keeps baseFontSize as the unscaled size, so the FontSize getter returns it while the
		/// drawn size stays base times scale.
		/// </summary>
		protected override void FontSizeChanged(float fromSize, float toSize)
		{
			baseFontSize = toSize;
			fontSize = baseFontSize * scale;

			base.FontSizeChanged(fromSize, toSize);
		}

		protected override void MouseOver(int x, int y)
		{
			if (fading)
			{
				SetOpacity(1f, true);
			}
			if (shrinking)
			{
				SetDuration();
				fromScale = scale;
				// scaleAlpha is the remaining distance: from 0.85 it is 0.15, so scale reaches 1
				// when the ease modifier reaches 1.
				scaleAlpha = maxScale - fromScale;
			}
			// The hover sound plays only while the game window is active and the button is not
			// already focused.
			if (mouseOverSound != null && GuiManager.Game.IsActive && !HasFocus)
				mouseOverSound.Play();

			base.MouseOver(x, y);
		}
		protected override void MouseOut(int x, int y)
		{
			// A focused button stays lit and full-size when the mouse leaves.
			if (!HasFocus)
			{
				if (fading)
				{
					SetOpacity(highOpacity, true);
				}
				if (shrinking)
				{
					SetDuration();
					fromScale = scale;
					scaleAlpha = minScale - fromScale;
				}
			}
			base.MouseOut(x, y);
		}

		/// <summary>
		/// stayLit chooses whether the disabled button shows at full opacity and scale, or dims to
		/// lowOpacity and minScale.
		/// </summary>
		public void Disable(bool stayLit = true)
		{
			base.Disable();
			Disabled(stayLit);
		}

		private void Disabled(bool stayLit = true)
		{
			if (fading)
			{
				this.stayLit = stayLit;

				if (this.stayLit) SetOpacity(1f, true);
				else SetOpacity(lowOpacity, true);
			}
			if (shrinking)
			{
				if (stayLit && scale != maxScale)
				{
					SetDuration();
					fromScale = scale;
					scaleAlpha = maxScale - fromScale;
				}
				else if (!stayLit && scale != minScale)
				{
					SetDuration();
					fromScale = scale;
					scaleAlpha = minScale - fromScale;
				}
			}
			base.Disabled();
		}

		/// <summary>
		/// Moves the look from the one chosen at disable time to match the current hover state,
		/// animating only when the scale actually differs.
		/// </summary>
		protected override void Enabled()
		{
			if (fading)
			{
				if (stayLit && !isMouseOver)
				{
					SetOpacity(highOpacity, true);
				}
				else if (!stayLit && isMouseOver)
					SetOpacity(1f, true);
			}
			if (shrinking)
			{
				if (!stayLit && isMouseOver && scale != maxScale)
				{
					SetDuration();
					fromScale = scale;
					scaleAlpha = maxScale - fromScale;
				}
				else if (stayLit && !isMouseOver && scale != minScale)
				{
					SetDuration();
					fromScale = scale;
					scaleAlpha = minScale - fromScale;
				}
			}
			base.Enabled();
		}

		private void SetDuration()
		{
			dur = new Framework.Time.Duration(TimeSpan.FromSeconds(scaleSeconds), new Galsavel.Framework.Easing.ExponentialEase(2));
		}

		public override void SetFocus()
		{
			base.SetFocus();
			if (IsEnabled)
			{
				if (fading)
					SetOpacity(1f, true);
				if (shrinking)
				{
					SetDuration();
					fromScale = scale;
					scaleAlpha = maxScale - fromScale;
				}
			}
		}
		public override void LostFocus()
		{
			base.LostFocus();
			if (IsEnabled)
			{
				if (fading)
					SetOpacity(highOpacity, true);
				if (shrinking)
				{
					SetDuration();
					fromScale = scale;
					scaleAlpha = minScale - fromScale;
				}
			}
		}

		protected override void Render(SpriteBatch batch, int x, int y)
		{
			fontSize = baseFontSize * scale;
			float width = Font.CalcWidth(Text, fontSize);
			float height = Font.GetLineSize(fontSize);

			Font.DrawString(batch, Text, fontSize,
				x + (windowArea.Width - width) / 2f,
				y + (windowArea.Height - height) / 2f, Color.White * Opacity);
		}

		public Sound MouseOverSound { get { return mouseOverSound; } set { mouseOverSound = value; } }

		TimeSpan now;
		Framework.Time.Duration dur;
		/// <summary>
		/// Steps the ease by the time since the base class's lastTime. The duration is dropped once
		/// it ends, so scale stays at the target.
		/// </summary>
		protected override TimeSpan? Update(TimeSpan currentTime)
		{
			now = currentTime;

			if (dur != null)
			{
				dur.AddTime(currentTime - lastTime);
				scale = fromScale + scaleAlpha * dur.Modifier;
				if (dur.Ended) dur = null;
			}

			return base.Update(currentTime);
		}

		/// <summary>
		/// Returns the unscaled base size, not the animated size used for drawing.
		/// </summary>
		public override float FontSize
		{
			get { return baseFontSize; }
			set { base.FontSize = value; }
		}
	}
}
