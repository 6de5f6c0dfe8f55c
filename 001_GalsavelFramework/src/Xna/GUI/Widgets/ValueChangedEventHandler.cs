/*
 * Receives a widget's new value as a double, without the old one.
 */
namespace Galsavel.Framework.Xna.GUI.Widgets
{
	public delegate void ValueChangedEventHandler(Widget sender, double newValue);
}
