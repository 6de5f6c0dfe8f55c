using Microsoft.Xna.Framework;

namespace Galsavel.Framework.Xna.Particles {
	/// <summary>
	/// Projects a world position to the screen: X and Y in pixels, Z the depth (0..1, larger is
	/// farther).
	/// </summary>
	public delegate Vector3 TransformDelegate(Vector3D position);
}
