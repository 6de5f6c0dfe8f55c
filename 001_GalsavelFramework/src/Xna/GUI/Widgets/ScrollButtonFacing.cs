namespace Galsavel.Framework.Xna.GUI.Widgets
{
	/// <summary>
	/// Direction a ScrollButton points to.
	/// </summary>
	public enum ScrollButtonFacing
	{
		Up,
		Down,
		Left,
		Right
	}
}
