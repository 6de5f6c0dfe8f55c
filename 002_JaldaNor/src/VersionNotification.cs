using Galsavel.Framework.Networking;
using System.Drawing;

namespace JaldaNor
{
    /// <summary>
    /// Tells that a newer version than the running one is out; it stays until the user closes it.
    /// </summary>
    public class VersionNotification : Notification
    {
        VersionInfo current;
        VersionInfo retrieved;

        public VersionNotification(VersionInfo current, VersionInfo retrieved)
        {
            this.current = current;
            this.retrieved = retrieved;

            BackgroundColor = BackgroundColors.Green;
        }

        public override Image Icon
        {
            get { return Resources.Images["tray_icon"]; }
        }

        public override string Title
        {
            get { return "New version available"; }
        }

        public override string Description
        {
            get { return "Version " + retrieved + " is out"; }
        }

        public override string Subscript
        {
            get { return "You have version " + current; }
        }
    }
}
