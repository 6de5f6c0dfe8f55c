using System;

namespace Galsavel.Framework.Easing {
	public class ExponentialEase : EasingFormula {
		public ExponentialEase(double exponent = 2, EaseMode? mode = null)
			: base(mode) {
			this.exponent = exponent;
		}

		/// <summary>
		/// (e^(kt) - 1)/(e^k - 1); an exponent of 0 falls back to t.
		/// </summary>
		protected override double Formula(double t) {
			if (exponent == 0)
				return t;
			return (Math.Exp(exponent*t) - 1)/(Math.Exp(exponent) - 1);
		}

		double exponent;
	}
}
