/*
 * Raised when a widget already tied to another GUI manager is added; the message names the widget
 * and both managers.
 */
using System;

namespace Galsavel.Framework.Xna.GUI
{
	public class InvalidGuiManagerException : CustomException
	{
		public InvalidGuiManagerException(Widget widget, GUIManager gui) :
			base(String.Format("Gui manager on widget '{0}' was not null, but also not equal to '{1}'. Was '{2}' instead.",
			    widget.ToString(), gui.ToString(), widget.GuiManager.ToString()))
		{ }
	}
}
