using Galsavel.Framework;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using System.Windows.Forms;

namespace JaldaNor
{
    /// <summary>
    /// Clickable area on a form that opens a web address in the default handler when clicked; the
    /// hint icon is used unless another image is given.
    /// </summary>
    public class InfoLinkRegion : FormRegion
    {
        string url;

        public InfoLinkRegion(Form parent, Rectangle area,  ToolTip toolTip, string url, string toolTipText = "Open website", string toolTipTitle = null, Image image = null)
            : base(parent, area, toolTip, toolTipText, toolTipTitle, image ?? Resources.Images["icon_hint"])
        {
            this.url = url;
            OnClick += InfoLinkRegion_OnClick;
        }

        void InfoLinkRegion_OnClick(FormRegion region)
        {
            // Process.Start hands the address to the shell, so whatever program is registered for
            // it opens it. Mono on Linux no longer hands an address to xdg-open that way, so there
            // the address goes to xdg-open itself.
            if (System.Environment.OSVersion.Platform == System.PlatformID.Unix)
                Process.Start("xdg-open", url);
            else
                Process.Start(url);
        }
        
        public string Url
        {
            get { return url; }
            set { url = value; }
        }
    }
}
