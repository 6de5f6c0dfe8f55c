using Microsoft.Xna.Framework;
using Galsavel.Framework.Xna.Fonts;

namespace Galsavel.Framework.Xna.GUI.Widgets
{
    public partial class ContextMenu
    {
        /// <summary>
        /// Creates a new, hidden context menu; set it as a widget's ContextMenu to open it with a
        /// right click on that widget.
        /// </summary>
        public ContextMenu(Color color, Font font, float ptSize = 0, bool bold = false, bool italic = false)
            : base(color, font, ptSize, bold, italic)
        {
        }
    }
}
