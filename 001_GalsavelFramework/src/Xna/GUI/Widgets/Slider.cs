/*
 * Horizontal slider: a base texture with a bar drawn over it up to the current position, a value
 * in [min, max] and an optional centred label. Left-button presses and drags map the pointer x to
 * a fraction of the client width, which an optional easing reshapes before it is scaled onto the
 * range. Each assignment to Value refreshes the label and raises OnValueChanged; Value itself is
 * not clamped, and only the Min and Max setters pull it into range.
 */
using System;
using System.Globalization;
using Galsavel.Framework.Easing;
using Galsavel.Framework.Xna.Fonts;
using Galsavel.Framework.Xna.Graphics;
using Galsavel.Framework.Xna.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Rectangle = Microsoft.Xna.Framework.Rectangle;

namespace Galsavel.Framework.Xna.GUI.Widgets
{
	public class Slider : ImageWidget, IValueWidget
	{
		protected SourceTexture barTexture;
		private double max, min, val;
		private int labelPrecision;
		private IEasing ease;
		private double easedPerc;
		public event ValueChangedEventHandler OnValueChanged;
		private bool bold, italic;
		public Label Label { get; set; }

		public Slider(string name, Font font, SourceTexture baseTexture, SourceTexture barTexture, int x, int y, int width,
			double min = 0, double max = 1, double val = 1, bool showLabel = true, int labelPrecision = 2, bool bold = false, bool italic = false)
			: base(name, baseTexture, x, y, width, baseTexture.Height)
		{
			this.barTexture = barTexture;
			this.min = min;
			this.max = max;
			this.val = val;
			this.labelPrecision = labelPrecision;
			this.bold = bold;
			this.italic = italic;
			draggable = true;
			// Without a font no label is made, and ShowLabel also returns early while Font is
			// null.
			if(font != null)
			{
				if(showLabel)
				{
					Font = font;
					ShowLabel();
				}
			}
		}

		public void ShowLabel()
		{
			if(Font == null) return;
			if(Label != null) return;
			Label = new Label(val.ToString(CultureInfo.InvariantCulture), Font, 0, 0, bold, italic);
			Label.ClickThrough = true;
			AddChild(Label);
			RepositionLabel();
		}

		public void RepositionLabel()
		{
			// Center the label in the client area
			if(Label == null) return;
			Label.SetPosition((clientArea.Width - Label.Width) / 2, (clientArea.Height - Label.Height) / 2);
		}

		public void RefreshLabel()
		{
			if(Label != null) Label.Text = Math.Round(val, labelPrecision).ToString(CultureInfo.InvariantCulture);
			RepositionLabel();

			// If we're using an easing, detect what the eased percentage of the original percentage is
			if(ease != null)
			{
				int x;
				// With easing, this scans the columns for the first fraction whose eased value
				// reaches Value; e.g. width 101, ease t² on 0..1 and Value 0.25: x=50 gives 0.5² =
				// 0.25, so easedPerc is 0.5. If no column reaches it, easedPerc keeps its old
				// value.
				for(x = 0; x < ClientWidth; x++)
				{
					var perc = (double)x / (ClientWidth - 1);
					var eased = ease.Ease(perc) * (max - min) + min;
					if(eased >= Value)
					{
						easedPerc = perc;
						break;
					}
				}
			}
		}

		protected override void MouseDown(int x, int y, MouseButton button)
		{
			base.MouseDown(x, y, button);
			if(button == MouseButton.Left)
				DragSlider(x);
		}

		protected internal override void Drag(int x, int y, int alphaX, int alphaY, bool leftButton, bool middleButton, bool rightButton)
		{
			base.Drag(x, y, alphaX, alphaY, leftButton, middleButton, rightButton);
			DragSlider(x);
		}

		private void DragSlider(int x)
		{
			// Find the percentage of x out of the client width and apply to val
			x = Calc.Clamp(x, 0, clientArea.Width - 1);
			var perc = (double)x / (clientArea.Width - 1);

			Value = (ease != null ? ease.Ease(perc) : perc) * (max - min) + min;
			// Set after Value so that the pointer's own fraction replaces the one RefreshLabel has
			// just searched for.
			easedPerc = perc;
		}

		protected override void Render(SpriteBatch batch, int x, int y)
		{
			base.Render(batch, x, y);
			if(barTexture != null)
			{
				// The same fraction sizes the destination and crops the bar texture, so the bar is
				// revealed rather than squeezed.
				double perc = (ease == null ? (val - min) / (max - min) : easedPerc);
				batch.Draw(barTexture, new Rectangle(x, y, Calc.Round(clientArea.Width * perc), WindowArea.Height),
					new Rectangle(0, 0, Calc.Round(barTexture.Width * perc), barTexture.Height), Color.White * Opacity);
			}
		}

		public void SetValue(object val)
		{
			try
			{
				Value = Convert.ToDouble(val);
			}
			catch(Exception e)
			{
				// Only cast and format failures are logged, and the value stays unchanged; any
				// other exception, such as an overflow, propagates.
				if(e is InvalidCastException || e is FormatException)
					Dev.WriteLine(IO.LogType.Error, "Exception of type '{0}' occurred while casting value '{1}' of type '{2}' to double in '{3}'. Value was not set.",
						e.GetType().ToString(), val.ToString(), val.GetType().ToString(), this.ToString());
				else
					throw;
			}
		}

		public double Value
		{
			get
			{
				return val;
			}
			set
			{
				val = value;
				RefreshLabel();
				if(OnValueChanged != null) OnValueChanged(this, val);
			}
		}

		public double Min
		{
			get
			{
				return min;
			}
			set
			{
				min = value;
				// This assigns Value even when it is already above min, so OnValueChanged fires
				// anyway.
				Value = Math.Max(Value, min);
			}
		}

		public double Max
		{
			get
			{
				return max;
			}
			set
			{
				max = value;
				Value = Math.Min(Value, max);
			}
		}

		public int LabelPrecision
		{
			get
			{
				return labelPrecision;
			}
			set
			{
				labelPrecision = value;
				if(Label != null) RefreshLabel();
			}
		}

		public IEasing Ease
		{
			get
			{
				return ease;
			}
			set
			{
				ease = value;
				// Re-applying the current value recomputes easedPerc for the new curve and raises
				// OnValueChanged.
				SetValue(val);
			}
		}
	}
}
