/*
 * Back easing t³ − amplitude·t·sin(πt): it is 0 at t=0 and 1 at t=1 and dips below zero between;
 * with amplitude 1, t=0.5 gives 0.125 − 0.5 = −0.375.
 */
using System;

namespace Galsavel.Framework.Easing
{
	public class BackEase : EasingFormula
	{
		private double amplitude;

		public BackEase(double amplitude = 1.0, EaseMode? mode = null)
			: base(mode)
		{
			this.amplitude = amplitude;
		}

		protected override double Formula(double t)
		{
			return Math.Pow(t, 3.0) - (t * amplitude * Math.Sin(t * Math.PI));
		}

		public double Amplitude
		{
			get { return amplitude; }
			set { amplitude = value; }
		}
	}
}
