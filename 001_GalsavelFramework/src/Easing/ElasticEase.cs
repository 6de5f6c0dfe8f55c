/*
 * Elastic curve: a sine running n + 1/4 cycles over t, scaled by an exponential envelope
 * normalized to reach 1 at t = 1 when springiness is positive, otherwise by t; both give 0 at 0
 * and 1 at 1.
 */
using System;

namespace Galsavel.Framework.Easing {
	public class ElasticEase : EasingFormula {
		public ElasticEase(int oscillations = 3, double springiness = 3, EaseMode? mode = null)
			: base(mode) {
			n = oscillations;
			s = springiness;
		}

		protected override double Formula(double t) {
			if (s > 0)
				return Math.Sin(t*(n + 1/4.0)*2.0*Math.PI)*(Math.Exp(s*t) - 1)/(Math.Exp(s) - 1);
			else
				return Math.Sin(t*(n + 1/4.0)*2.0*Math.PI) * t;
		}

		public int Oscillations { get { return n; } set { n = value; } }

		int n;
		double s;
	}
}
