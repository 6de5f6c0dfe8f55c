using Microsoft.Xna.Framework.Graphics;

namespace Galsavel.Framework.Xna
{
	/// <summary>
	/// An effect for 2D drawing that sets its own parameters (SetParameters) each time it is
	/// applied, i.e. while SpriteBatch draws with it and the texture is bound.
	/// </summary>
	public class Effect2D : Effect
	{
		private bool setParametersOnApply;

		/// <summary>
		/// A copy of effect; with setParametersOnApply, SetParameters runs on every apply.
		/// </summary>
		public Effect2D(Effect effect, bool setParametersOnApply) : base(effect)
		{
			this.setParametersOnApply = setParametersOnApply;
		}

		protected override bool OnApply()
		{
			if (setParametersOnApply)
				SetParameters();
			return false;
		}

		protected virtual void SetParameters()
		{
		}
	}
}
