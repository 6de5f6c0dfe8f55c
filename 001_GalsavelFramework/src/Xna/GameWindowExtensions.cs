/*
 * Moves and reads an XNA game window's screen position through the Windows Forms form that owns
 * its handle; when no form is found, SetPosition does nothing and GetPosition returns Point.Zero.
 */
using Microsoft.Xna.Framework;
using System.Windows.Forms;

namespace Galsavel.Framework.Xna {
	public static class GameWindowExtensions {
		/// <summary>
		/// Sets the screen position.
		/// </summary>
		public static void SetPosition(this GameWindow window, Point position) {
			Form form = window.GetForm();

			if ( form != null ) {
				form.Location = new System.Drawing.Point(position.X, position.Y);
			}
		}

		/// <summary>
		/// Gets the screen position.
		/// </summary>
		public static Point GetPosition(this GameWindow window) {
			Form form = window.GetForm();

			if ( form != null ) {
				System.Drawing.Point pos = form.Location;
				return new Point(pos.X, form.Location.Y);
			}

			return Point.Zero;
		}

		public static Form GetForm(this GameWindow gameWindow) {
			Control control = Control.FromHandle(gameWindow.Handle);
			// A handle with no control gives null; a control that is not a Form throws
			// InvalidCastException.
			return (Form)control;
		}
	}
}
