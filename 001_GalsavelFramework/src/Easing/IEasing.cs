namespace Galsavel.Framework.Easing {
	/// <summary>
	/// Maps linear progress (0 to 1) onto an eased progress.
	/// </summary>
	public interface IEasing {
		float EaseF(double progress);
		double Ease(double progress);
	}
}
