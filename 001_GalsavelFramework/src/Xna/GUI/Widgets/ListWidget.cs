/*
 * A one-line selector that shows one option of a list between "<" and ">" buttons and steps
 * through the options with wraparound. Each step, and each SetValue, writes the option's invariant
 * text into the label and raises OnValueChanged with it. index is the only selection state and
 * starts at 0; with an empty list both buttons start disabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;

using Galsavel.Framework.Xna.Fonts;

namespace Galsavel.Framework.Xna.GUI.Widgets
{
	public class ListWidget<T>:Widget, IValueWidget
	{
		private ButtonWidget leftButton;
		private ButtonWidget rightButton;
		private Label label;

		private List<T> options;
		private int index;

		public event ListValueChangedEventHandler<T> OnValueChanged;

		public ListWidget(Font font, int x, int y, int width,
			List<T> options)
			:this(font, 0f, x, y, width, options)
		{
		}

		public ListWidget(Font font, float ptSize, int x, int y,
			int width, List<T> options)
			:this("", font, ptSize, x, y, width, options)
		{
		}

		public ListWidget(string name, Font font, int x, int y,
			int width, List<T> options)
			:this(name, font, 0f, x, y, width, options)
		{
		}

		public ListWidget(string name, Font font, float ptSize,
			int x, int y, int width, List<T> options)
			:this(name, font, ptSize, x, y, width, 0, options)
		{
		}

		public ListWidget(Font font, int x, int y, int width, int height,
			List<T> options)
			:this(font, 0f, x, y, width, height, options)
		{
		}

		public ListWidget(Font font, float ptSize, int x, int y, int width,
			int height, List<T> options)
			:this("", font, ptSize, x, y, width, height, options)
		{
		}

		public ListWidget(string name, Font font, int x, int y, int width,
			int height, List<T> options)
			:this(name, font, 0f, x, y, width, height, options)
		{
		}

		/// <summary>
		/// A zero height becomes one line of the font at ptSize, and a zero ptSize means the font's
		/// default size; the base call repeats that choice because ptSize is only replaced after
		/// it.
		/// </summary>
		public ListWidget(string name, Font font, float ptSize, int x, int y,
			int width, int height, List<T> options)
			:base(name, x, y, width, (height!=0)?height:
			font.GetLineSize((ptSize==0f)?font.DefaultSize:ptSize), Padding.Zero)
		{
			if (ptSize==0f)
				ptSize=font.DefaultSize;

			this.Font=font;
			this.FontSize=ptSize;
			this.options=options;

			// The buttons are centred vertically in the client area, the right one flush with its
			// right edge, and the label fills the width between them.
			leftButton=new MenuButton("<", Font, FontSize, 0, 0,
				null, null, true);
			leftButton.SetY((ClientHeight-leftButton.Height)/2);
			AddChild(leftButton);

			rightButton=new MenuButton(">", Font, FontSize, 0, 0,
				null, null, true);
			rightButton.SetY((ClientHeight-rightButton.Height)/2);
			rightButton.SetX(ClientWidth-rightButton.Width);
			AddChild(rightButton);

			// With an empty list the label shows default(T); for a reference type that value is
			// null, which shows as empty text.
			label=new Label((options.Count>0)?options[0].ToStringInvariant():
				Convert.ToString(default(T), System.Globalization.CultureInfo.InvariantCulture), Font, FontSize,
				leftButton.Right, 0, ClientWidth-leftButton.Width-
				rightButton.Width, ClientHeight, Padding.Zero,
				false, false, false, false);
			label.TextAlign=TextAlign.Center;
			label.ClickThrough=true;
			AddChild(label);

			leftButton.OnClick+=leftButton_OnClick;
			rightButton.OnClick+=rightButton_OnClick;

			if (this.options.Count==0)
			{
				leftButton.Disable();
				rightButton.Disable();
			}
		}

		/// <summary>
		/// Wraps past the end: with three options, index 2 moves to 0.
		/// </summary>
		private void rightButton_OnClick(Widget source)
		{
			index++;
			if (index>=options.Count)
				index=0;

			UpdateLabel();
		}

		/// <summary>
		/// Wraps below zero to the last option; Math.Max keeps 0 for an empty list.
		/// </summary>
		private void leftButton_OnClick(Widget source)
		{
			index--;
			if (index<0)
				index=Math.Max(options.Count-1, 0);

			UpdateLabel();
		}

		/// <summary>
		/// Requires index to be within options.
		/// </summary>
		private void UpdateLabel()
		{
			label.Text=options[index].ToStringInvariant();

			if (OnValueChanged!=null)
				OnValueChanged(this, options[index]);
		}

		/// <summary>
		/// Null, values of another type and values not in the list are ignored; with duplicates,
		/// IndexOf picks the first match.
		/// </summary>
		public void SetValue(object val)
		{
			if (val!=null && val is T)
			{
				T item=(T)val;
				if (options.Contains(item))
				{
					index=options.IndexOf(item);
					UpdateLabel();
				}
			}
		}

		/// <summary>
		/// Both overloads copy into a new List&lt;T&gt;, which picks the List overload below; that
		/// overload keeps the list it is given, so later changes to that list show in the widget.
		/// </summary>
		public void SetOptions(params T[] options)
		{
			this.SetOptions(options.ToList());
		}

		public void SetOptions(IEnumerable<T> options)
		{
			this.SetOptions(options.ToList());
		}

		/// <summary>
		/// Selects the first item, so the list must hold at least one item; the label and event
		/// update only through SetValue. Buttons disabled for an empty list are enabled again.
		/// </summary>
		public void SetOptions(List<T> options)
		{
			this.options=options;
			if (!this.IsDisabled)
			{
				leftButton.Enable();
				rightButton.Enable();
			}
			this.SetValue(options[0]);
		}
	}
}
