namespace Galsavel.Framework.Xna
{
	/// <summary>
	/// Double-precision 2D vector.
	/// </summary>
	public struct Vector2D
	{
		public double X;
		public double Y;

		public Vector2D(double x, double y)
		{
			X = x;
			Y = y;
		}
	}
}
