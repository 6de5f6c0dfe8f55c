using System.Drawing;
using System.Windows.Forms;

namespace JaldaNor
{
    /// <summary>
    /// Clickable image area on a form, with an optional tooltip; the form that owns it draws the
    /// image and passes clicks on the area to it.
    /// </summary>
    public class FormRegion
    {
        Form parent;
        Rectangle area;
        ToolTip toolTip;
        ToolTip shownToolTip;
        string toolTipText;
        string toolTipTitle;
        Image image;

        public event FormRegionClickHandler OnClick;

        public FormRegion(Form parent, Rectangle area, ToolTip toolTip, string toolTipText, string toolTipTitle, Image image)
        {
            this.parent = parent;
            this.area = area;
            this.toolTip = toolTip;
            this.toolTipText = toolTipText;
            this.toolTipTitle = toolTipTitle;
            this.image = image;
        }

        /// <summary>
        /// Raises OnClick, as a click on the area does.
        /// </summary>
        public void PerformClick()
        {
            if (OnClick != null)
                OnClick(this);
        }

        public void Draw(Graphics graphics)
        {
            if (image != null)
                graphics.DrawImage(image, area);
        }

        /// <summary>
        /// Shows this region's text on the parent through its own tooltip, or through the given
        /// one when the region has none.
        /// </summary>
        public void ShowToolTip(ToolTip fallback)
        {
            shownToolTip = toolTip ?? fallback;

            if (shownToolTip != null)
            {
                shownToolTip.ToolTipTitle = toolTipTitle ?? "";
                shownToolTip.Show(toolTipText, parent, area.Left, area.Bottom);
            }
        }

        public void HideToolTip()
        {
            if (shownToolTip != null)
                shownToolTip.Hide(parent);

            shownToolTip = null;
        }

        public Form Parent
        {
            get { return parent; }
        }

        public Rectangle Area
        {
            get { return area; }
        }

        public Image Image
        {
            get { return image; }
            set
            {
                image = value;
                parent.Invalidate(area);
            }
        }

        public string ToolTipText
        {
            get { return toolTipText; }
            set
            {
                toolTipText = value;

                // A tooltip showing this region takes the new text at once.
                if (shownToolTip != null)
                    shownToolTip.Show(toolTipText, parent, area.Left, area.Bottom);
            }
        }
    }
}
