/*
 * Shows a bitmap in a modal, fixed-size dialog whose client area matches the image size, and
 * disposes the form once the dialog closes.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Galsavel.Framework.Imaging {
	public static class BitmapDialog {
		public static void Show(Bitmap bmp, string title = "") {
			using (Form f = new Form {
				ClientSize = bmp.Size,
				BackgroundImage = bmp,
				FormBorderStyle = FormBorderStyle.FixedDialog,
				MinimizeBox = false,
				MaximizeBox = false,
				Text = title
			}) {
				f.ShowDialog();
			}
		}
	}
}
