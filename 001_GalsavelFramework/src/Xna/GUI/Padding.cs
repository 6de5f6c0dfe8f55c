/*
 * Immutable padding for the four sides of a GUI element, with X and Y as the horizontal and
 * vertical totals; an int converts implicitly to equal padding on all sides.
 */
using System;

namespace Galsavel.Framework.Xna.GUI
{
	public struct Padding
	{
		private int left;
		private int top;
		private int right;
		private int bottom;

		public Padding(int padding)
			:this(padding, padding, padding, padding)
		{
		}

		/// <summary>
		/// Splits each total with Math.Round's default banker's rounding: x=3 gives left 2 and
		/// right 1, but x=5 gives left 2 and right 3.
		/// </summary>
		public Padding(int x, int y)
		{
			left=(int)Math.Round((double)x/2d);
			top=(int)Math.Round((double)y/2d);
			right=x-left;
			bottom=y-top;
		}

		public Padding(int left, int top, int right, int bottom)
		{
			this.left=left;
			this.top=top;
			this.right=right;
			this.bottom=bottom;
		}

		public static implicit operator Padding(int padding)
		{
			return new Padding(padding);
		}

		public int X
		{
			get
			{
				return this.Left+this.Right;
			}
		}

		public int Y
		{
			get
			{
				return this.Top+this.Bottom;
			}
		}

		public int Left
		{
			get
			{
				return left;
			}
		}

		public int Right
		{
			get
			{
				return right;
			}
		}

		public int Top
		{
			get
			{
				return top;
			}
		}

		public int Bottom
		{
			get
			{
				return bottom;
			}
		}

		public override string ToString()
		{
			return String.Format("{{Left:{0} Top:{1} Right:{2} Bottom:{3}}}",
				this.Left.ToString(), this.Top.ToString(),
				this.Right.ToString(), this.Bottom.ToString());
		}

		public static Padding Zero
		{
			get { return new Padding(0); }
		}
	}
}
