// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.GraphicsAdapter: reports this machine's primary screen (WinForms Screen).
using System.Windows.Forms;

namespace Microsoft.Xna.Framework.Graphics
{
    public sealed class GraphicsAdapter
    {
        private static readonly GraphicsAdapter defaultAdapter = new GraphicsAdapter();

        private GraphicsAdapter()
        {
        }

        public static GraphicsAdapter DefaultAdapter { get { return defaultAdapter; } }

        /// <summary>
        /// The primary screen's current size, read each time as XNA does.
        /// </summary>
        public DisplayMode CurrentDisplayMode
        {
            get
            {
                var bounds = Screen.PrimaryScreen.Bounds;
                return new DisplayMode(bounds.Width, bounds.Height, SurfaceFormat.Color);
            }
        }

        /// <summary>
        /// WinForms reports only the mode the screen is in, so that is the one mode this
        /// adapter offers.
        /// </summary>
        public DisplayModeCollection SupportedDisplayModes
        {
            get { return new DisplayModeCollection(new[] { CurrentDisplayMode }); }
        }
    }
}
