namespace Galsavel.Framework.Xna.GUI.Widgets
{
	/// <summary>
	/// Raised before a combo box opens its list; setting handled keeps it closed.
	/// </summary>
	public delegate void ShowItemsHandler(ComboBox sender, ref bool handled);
}
