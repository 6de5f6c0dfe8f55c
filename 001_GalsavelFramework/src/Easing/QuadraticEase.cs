/*
 * Easing whose formula squares the progress: t=0.5 gives 0.25.
 */
namespace Galsavel.Framework.Easing {
	public class QuadraticEase : EasingFormula {
		public QuadraticEase(EaseMode? mode = null)
			: base(mode) {
		}

		protected override double Formula(double t) {
			return t*t;
		}
	}
}
