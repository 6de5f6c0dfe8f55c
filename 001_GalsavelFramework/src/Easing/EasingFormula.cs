/*
 * Turns a progress value into an eased value in one of three modes; subclasses override Formula,
 * and EaseIn, EaseOut and InOut are all built from it.
 */
namespace Galsavel.Framework.Easing {
	public class EasingFormula : IEasing {
		public EasingFormula(EaseMode? mode = null) {
			if (mode.HasValue)
				this.mode = mode.Value;
			else
				this.mode = EaseMode.InOut;
		}

		public float EaseF(double progress) {
			return (float)Ease(progress);
		}

		public double Ease(double progress) {
			switch (mode) {
				case EaseMode.In:
					return EaseIn(progress);
				case EaseMode.Out:
					return EaseOut(progress);
			}

			// InOut splits at 0.5: progress 0.25 gives EaseIn(0.5)/2, and 0.75 gives 0.5 +
			// EaseOut(0.5)/2.
			if (progress < 0.5)
				return EaseIn(progress*2)/2.0;
			
			return 0.5 + EaseOut((progress - 0.5)*2)/2.0;
		}

		protected double EaseIn(double progress) {
			return Formula(progress);
		}

		protected double EaseOut(double progress) {
			return 1 - Formula(1 - progress);
		}

		protected virtual double Formula(double t) {
			return t;
		}

		public EaseMode Mode { get { return mode; } set { mode = value; } }

		EaseMode mode = EaseMode.InOut;
	}
}
