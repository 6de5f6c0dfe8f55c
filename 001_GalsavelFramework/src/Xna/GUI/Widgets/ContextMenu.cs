using Microsoft.Xna.Framework;

namespace Galsavel.Framework.Xna.GUI.Widgets
{
    /// <summary>
    /// A drop down menu that opens at the mouse position.
    /// </summary>
    public partial class ContextMenu : DropDownMenu
    {
        /// <summary>
        /// Once shown, the menu moves to the mouse pointer, and the SetPosition override keeps it
        /// on screen.
        /// </summary>
        protected override void Shown(ref bool cancel)
        {
            base.Shown(ref cancel);
            if (!cancel)
            {
                // This assumes a GUI manager is present; the base only skips registration when it
                // is null.
                this.SetPosition(new Point(this.GuiManager.Mouse.X, this.GuiManager.Mouse.Y));
            }
        }
    }
}
