namespace Galsavel.Framework.Xna
{
	/// <summary>
	/// The direction (in screen space, Y down) that VectorMath.GetRotation counts as angle 0.
	/// </summary>
	public enum RotationOrigin
	{
		Top,
		Right,
		Bottom,
		Left
	}
}
