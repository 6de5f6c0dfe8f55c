using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Galsavel.Framework.Xna {
	/// <summary>
	/// Represents a texture to use in mode 7 and keeps track of how it repeats.
	/// </summary>
	public class Mode7Texture {
		/// <summary>
		/// If true, the texture is rendered repeated across, from its upper edge to the camera's far plane,
		/// vertically.
		/// </summary>
		public bool Repeats;

		/// <summary>
		/// The order the texture is rendered in.
		/// </summary>
		public float ZOrder;

		public SourceTexture Texture;

		/// <summary>
		/// Repeats defaults to false, so the texture is drawn once unless repeating is asked for.
		/// </summary>
		public Mode7Texture(SourceTexture texture, float zOrder, bool repeats = false) {
			Texture = texture;
			Repeats = repeats;
			ZOrder = zOrder;
		}
	}
}
