/*
 * Key-binding widgets: KeybindControl shows the bound key and, on gaining focus while enabled,
 * raises OnRequestKeybind so its owner can capture a key and then call Bind or CancelBind, both of
 * which unfocus it. Its background highlight is off by default, low on hover and high while
 * focused. KeybindDeleteControl is an "x" label linked to one KeybindControl; its own code only
 * changes its opacity on hover and click, and the link is exposed through its KeybindControl
 * property.
 */
using Galsavel.Framework.Xna.Fonts;
using Galsavel.Framework.Xna.Input;
using Microsoft.Xna.Framework.Graphics;
using Rectangle = Microsoft.Xna.Framework.Rectangle;

namespace Galsavel.Framework.Xna.GUI.Widgets
{
	public class KeybindDeleteControl : Label
	{
		private KeybindControl keybindControl;
		private float lowOpacity = 0.25f;
		private float midOpacity = 0.5f;

		public KeybindDeleteControl(KeybindControl keybindControl, Font font, int x, int y, int width, int height,
			bool bold = false, bool italic = false)
			: base("x", font, font.DefaultSize, x, y, width, height, new Padding(0), false, bold, italic, false)
		{
			TextAlign = Xna.GUI.TextAlign.Center;
			SetOpacity(lowOpacity, false);
			this.keybindControl = keybindControl;
		}

		protected override void MouseOver(int x, int y)
		{
			base.MouseOver(x, y);
			SetOpacity(midOpacity, false);
		}

		protected override void MouseOut(int x, int y)
		{
			base.MouseOut(x, y);
			SetOpacity(lowOpacity, false);
		}

		public override void Click()
		{
			base.Click();
			// The jump to 1.0 comes first; the second call, with its flag set, then targets the
			// hover level from there.
			SetOpacity(1.0f, false);
			SetOpacity(midOpacity, true);
		}

		public KeybindControl KeybindControl
		{
			get
			{
				return keybindControl;
			}
		}
	}

	public class KeybindControl : Label
	{
		private bool mouseOver;
		private float bgOpacity;
		private float lowOpacity = 0.25f;
		private float highOpacity = 0.5f;
		public event RequestKeybindHandler OnRequestKeybind;

		public KeybindControl(string name, Font font, int x, int y, int width, int height,
			bool bold = false, bool italic = false)
			: base(name, "", font, font.DefaultSize, x, y, width, height, new Padding(0), true, bold, italic, false)
		{
			TextAlign = Xna.GUI.TextAlign.Center;
			this.canFocus = true;
			bgOpacity = 0.0f;
		}

		protected override void MouseOver(int x, int y)
		{
			base.MouseOver(x, y);
			mouseOver = true;
			// While focused, Render owns the highlight, so hovering leaves bgOpacity alone.
			if(!HasFocus)
			{
				bgOpacity = lowOpacity;
			}
		}

		protected override void MouseOut(int x, int y)
		{
			base.MouseOut(x, y);
			mouseOver = false;
			if(!HasFocus)
			{
				bgOpacity = 0.0f;
			}
		}

		protected override void Hidden(ref bool cancel)
		{
			base.Hidden(ref cancel);
			bgOpacity = 0.0f;
			mouseOver = false;
		}

		public override void LostFocus()
		{
			base.LostFocus();
			if(!mouseOver)
			{
				bgOpacity = 0.0f;
			}
			else
			{
				bgOpacity = lowOpacity;
			}
		}

		public override void SetFocus()
		{
			base.SetFocus();
			// A disabled control still takes the base focus, but no keybind request is raised.
			if(!IsEnabled)
			{
				return;
			}
			if(OnRequestKeybind != null)
			{
				OnRequestKeybind(this);
			}
		}

		public void Bind(string text)
		{
			// A disabled control ignores the bind and keeps its focus.
			if(!IsEnabled)
			{
				return;
			}
			this.Text = text;
			Unfocus();
		}

		public void CancelBind()
		{
			Unfocus();
		}

		protected override void BeginRender(SpriteBatch batch)
		{
			SamplerState ss = SamplerState.PointClamp;
			batch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, ss, null, null);
		}

		protected override void Render(SpriteBatch batch, int x, int y)
		{
			// Focus forces the high level on every frame; that level stays after focus ends until
			// LostFocus or a mouse event lowers it.
			if(HasFocus)
			{
				bgOpacity = highOpacity;
			}
			if(bgOpacity > 0.0f)
			{
				batch.Draw(borderTexture, new Rectangle(0, 0, windowArea.Width, windowArea.Height), Microsoft.Xna.Framework.Color.White * bgOpacity * Opacity);
			}
			base.Render(batch, x, y);
		}
	}
}
