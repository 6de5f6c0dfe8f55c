/*
 * Starts the tray program. It puts the UI thread on the invariant culture and turns off updates
 * when "-noupdate" appears among the arguments in any letter case. Then it runs the message loop
 * around a new SysTrayApp.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Galsavel.Framework;

namespace JaldaNor
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

            foreach (string s in CommandLineArguments.Parse())
            {
                if (s.ToLowerInvariant() == "-noupdate")
                {
                    Engine.NoUpdate = true;
                }
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new SysTrayApp());
        }
    }
}
