/*
 * Receives a ComboBox's value change as the old and new strings.
 */
namespace Galsavel.Framework.Xna.GUI.Widgets
{
	public delegate void ComboValueChangedHandler(ComboBox sender, string oldValue, string newValue);
}
