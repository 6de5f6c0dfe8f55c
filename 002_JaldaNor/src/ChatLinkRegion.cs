/*
 * A clickable area on a form, drawn with a copy icon unless another image is given. Clicking it
 * puts its chat link's bracketed code on the clipboard.
 */
using Galsavel.Framework;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace JaldaNor
{
    public class ChatLinkRegion : FormRegion
    {
        ChatLink link;

        public ChatLinkRegion(Form parent, Rectangle area, ToolTip toolTip, ChatLink link, string toolTipText = "Copy chat link", string toolTipTitle = null, Image image = null)
            : base(parent, area, toolTip, toolTipText, toolTipTitle, image ?? Resources.Images["icon_copy"])
        {
            this.link = link;
            OnClick += ChatLinkRegion_OnClick;
        }

        void ChatLinkRegion_OnClick(FormRegion region)
        {
            Clipboard.SetText(link.ToString());
        }

        public ChatLink Link
        {
            get { return link; }
            // Replacing the link changes what the next click copies.
            set { link = value; }
        }
    }
    
}
