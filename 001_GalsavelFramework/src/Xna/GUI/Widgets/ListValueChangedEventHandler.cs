/*
 * Receives a widget's new value as a T, without the old one.
 */
namespace Galsavel.Framework.Xna.GUI.Widgets
{
	public delegate void ListValueChangedEventHandler<T>(Widget sender, T newValue);
}
