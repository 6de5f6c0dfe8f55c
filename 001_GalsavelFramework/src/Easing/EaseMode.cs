/*
 * Names the three modes an easing formula can be built with.
 */
namespace Galsavel.Framework.Easing {
	public enum EaseMode {
		In,
		Out,
		InOut
	}
}
