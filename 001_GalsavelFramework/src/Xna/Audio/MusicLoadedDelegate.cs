/*
 * Declares a callback type that receives a Music object and returns nothing.
 */
namespace Galsavel.Framework.Xna.Audio {
	public delegate void MusicLoadedDelegate(Music music);
}
