using System;

namespace Galsavel.Framework.Xna.GUI.Widgets
{
	/// <summary>
	/// A check box drawn with one texture per state; a click toggles it.
	/// </summary>
	public class CheckMark : ImageWidget, IValueWidget
	{
		private SourceTexture uncheckedTexture;
		private SourceTexture checkedTexture;
		private bool isChecked;

		/// <summary>
		/// Raised whenever the state is set, by a click or through SetValue.
		/// </summary>
		public event CheckEventHandler OnCheck;

		public CheckMark(string name, int x, int y, SourceTexture uncheckedTexture, SourceTexture checkedTexture, bool isChecked)
			: base(name, isChecked ? checkedTexture : uncheckedTexture, x, y, checkedTexture.Width, checkedTexture.Height)
		{
			this.uncheckedTexture = uncheckedTexture;
			this.checkedTexture = checkedTexture;
			this.isChecked = isChecked;
		}

		private void SetChecked(bool value)
		{
			this.isChecked = value;
			this.texture = value ? this.checkedTexture : this.uncheckedTexture;

			if (this.OnCheck != null)
				this.OnCheck(this, value);
		}

		public override void Click()
		{
			this.SetChecked(!this.isChecked);
			base.Click();
		}

		public void SetValue(object value)
		{
			this.SetChecked(Convert.ToBoolean(value));
		}
	}

	public delegate void CheckEventHandler(Widget sender, bool newValue);
}
