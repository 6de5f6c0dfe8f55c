namespace Galsavel.Framework.Xna.GUI.Widgets
{
    /// <summary>
    /// One entry of a DropDownMenu: the label it shows and the handler run when it is clicked, with
    /// the label as sender.
    /// </summary>
    public class MenuItem
    {
        private Label widget;
        private ClickEventHandler onClick;

        public MenuItem(Label label, ClickEventHandler onClick)
        {
            this.widget = label;
            this.onClick = onClick;
            if (this.onClick != null)
                this.widget.OnClick += this.onClick;
        }

        public Label Widget
        {
            get { return this.widget; }
        }
    }
}
