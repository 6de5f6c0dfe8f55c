/*
 * Modal countdown window shown over an OptionsMenu. OK calls the menu's ConfirmChanges with the
 * applyOnly flag, and once ten seconds have run down the menu's RevertChanges is called.
 */
using System;

using Microsoft.Xna.Framework;

namespace Galsavel.Framework.Xna.GUI.Widgets
{
	internal class RevertTimerWindow:FrameWidget
	{
		private const string text="You have changed graphical settings, click "+
			"OK to keep these options or they will be reverted after {0} seconds.";

		private OptionsMenu parent;
		private Label label;
		private bool applyOnly;

		private TimeSpan timeRemaining=TimeSpan.FromSeconds(10);

		public RevertTimerWindow(OptionsMenu parent, bool applyOnly)
			:base(Color.Black, 0, 0, (parent.Width*2)/3, parent.Height/2, 0.9f)
		{
			this.parent=parent;
			this.Font=parent.Font;
			this.FontSize=this.Font.DefaultSize;

			this.applyOnly=applyOnly;

			this.Modal=true;

			this.SetPadding(new Padding(10));

			label=new Label(String.Format(text,
				Calc.Ceiling(this.timeRemaining.TotalSeconds)), this.Font, 0, 0,
				this.clientArea.Width, parent.Height, false, false);
			// The label is word-wrapped at the client width, then shrunk to its text height so the
			// button can sit 8 pixels below it.
			label.WordWrap=true;
			label.TextPadding=Padding.Zero;
			label.SetHeight(label.TextSize.Y);
			label.EnforceClipping=false;
			label.AutoSize=false;

			var btn=new ButtonWidget("OK", this.Font, 0,
				label.Bottom+8, Calc.Round(Font.CalcWidth(
				"OK", this.Font.DefaultSize)*2.5),
				Calc.Round(this.Font.GetLineSize()*1.5), true);
			btn.SetPosition((label.Width-btn.Width)/2, label.Bottom+8);
			btn.OnClick+=btn_OnClick;

			// The window height is the button's bottom plus the frame border, the gap between the
			// window and client heights.
			SetHeight(btn.Bottom+(windowArea.Height-clientArea.Height));
			SetPosition((parent.Width-this.Width)/2, (parent.Height-this.Height)/2);

			AddChild(label);
			AddChild(btn);
		}

		private void btn_OnClick(Widget source)
		{
			parent.ConfirmChanges(applyOnly);
		}

		protected override TimeSpan? Update(TimeSpan currentTime)
		{
			if (this.Visible && parent.Visible)
			{
				// Time runs down only while this window and the menu are both visible; the label
				// rounds up, so 9.2 s left shows 10.
				timeRemaining-=currentTime-lastTime;
				label.Text=String.Format(text,
					Calc.Ceiling(timeRemaining.TotalSeconds));
			}

			if (timeRemaining.TotalSeconds<=0)
			{
				parent.RevertChanges();
			}

			return base.Update(currentTime);
		}
	}
}
