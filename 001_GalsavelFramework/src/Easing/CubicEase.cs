/*
 * Easing whose formula cubes the progress: t=0.5 gives 0.125.
 */
namespace Galsavel.Framework.Easing {
	public class CubicEase : EasingFormula {
		public CubicEase(EaseMode? mode = null)
			: base(mode) {
		}

		protected override double Formula(double t) {
			return t*t*t;
		}
	}
}
