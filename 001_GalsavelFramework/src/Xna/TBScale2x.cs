/*
 * A Scale2x pass whose Tolerance is staged: the setter only stores it, and SetParameters pushes it
 * to the effect's "Tolerance" parameter when it differs from the value last pushed.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Galsavel.Framework.Xna {
	public class TBScale2x : Scale2x {
		private float newTolerance;
		private float tolerance;

		public TBScale2x(GameMode mode, float tolerance = 0.1f, string effectName = null) :
			this(mode.Content, tolerance, effectName) { }

		public TBScale2x(Game game, float tolerance = 0.1f, string effectName = null) :
			this(game.Content, tolerance, effectName) { }

		/// <summary>
		/// Without an effect name, "shaders/tbscale2x" is loaded when it exists, otherwise
		/// "tbscale2x".
		/// </summary>
		public TBScale2x(ContentManager content, float tolerance = 0.1f, string effectName = null)
			: base(effectName.IsNullOrEmpty() ? (content.Exists<Effect>("shaders/tbscale2x") ? content.LoadEffect("shaders/tbscale2x") : content.LoadEffect("tbscale2x")) : content.LoadEffect(effectName)) {
			this.Tolerance = tolerance;
		}

		public TBScale2x(Effect effect, float tolerance = 0.1f)
			: base(effect) {
			this.Tolerance = tolerance;
		}

		protected override void SetParameters() {
			base.SetParameters();

			// The pushed copy starts at 0, so a tolerance of 0 is not sent until it changes.
			if ( this.newTolerance != this.tolerance ) {
				this.tolerance = this.newTolerance;
				this.Parameters["Tolerance"].SetValue(this.tolerance);
			}
		}

		public float Tolerance {
			get { return this.newTolerance; }
			set { this.newTolerance = value; }
		}
	}
}
