/*
 * Builds a fixed-size dialog in code with a label holding the given text and one OK button.
 */
using System.Drawing;
using System.Windows.Forms;

namespace JaldaNor
{
    /// <summary>
    /// Dialog showing the given text, closed by its OK button.
    /// </summary>
    public class AboutBox : Form
    {
        public AboutBox(string text)
        {
            Label label = new Label();
            label.Text = text;
            label.Location = new Point(12, 12);
            // 12 + 376 leaves a 12-pixel margin on each side of the 400-wide client area.
            label.Size = new Size(376, 110);

            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            // 313 + 75 = 388 aligns the button's right edge with the label's.
            ok.Location = new Point(313, 130);
            ok.Size = new Size(75, 26);

            Text = "About JaldaNor";
            ClientSize = new Size(400, 168);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            AcceptButton = ok;
            // Enter and Escape both press OK.
            CancelButton = ok;

            Controls.Add(label);
            Controls.Add(ok);
        }
    }
}
