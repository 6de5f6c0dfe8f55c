// Stands in for XNA 4.0's Windows game window: a real WinForms Form, so Control.FromHandle(Window.Handle) finds it.
using System;
using System.Windows.Forms;

namespace Microsoft.Xna.Framework
{
    internal class WindowsGameWindow : GameWindow
    {
        private readonly Form form;

        public WindowsGameWindow()
        {
            form = new Form();
            form.Text = AppDomain.CurrentDomain.FriendlyName;
            form.StartPosition = FormStartPosition.Manual;
        }

        public override IntPtr Handle { get { return form.Handle; } }

        internal Form Form { get { return form; } }
    }
}
