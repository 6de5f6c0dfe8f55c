using Microsoft.Xna.Framework;

namespace Galsavel.Framework.Xna
{
	/// <summary>
	/// A billboard sprite that Mode7 draws at Position (x, height, -y), tinted with Color.
	/// </summary>
	public interface IMode7Entity
	{
		Vector3D Position { get; }
		SourceTexture Texture { get; }
		Color Color { get; }
	}
}
