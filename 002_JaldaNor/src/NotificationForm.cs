/*
 * Draws a notification into an off-screen bitmap and paints that bitmap with the added regions on
 * top of it. Call SelectBitmap after construction and again whenever the texts change; until then
 * only the regions are painted. Mouse moves track the single region under the pointer so its
 * tooltip can be swapped. A click goes to the topmost region hit, or else may close the window. A
 * close started by such a click is reported through OnClosedByUser from OnFormClosing.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace JaldaNor
{
    /// <summary>
    /// Borderless, topmost window of one notification: its background, icon and texts are drawn
    /// into one bitmap, its regions over it. A click on a region runs the region; a click
    /// elsewhere with a button the options allow closes the window.
    /// </summary>
    public class NotificationForm : Form
    {
        Notification notification;
        List<FormRegion> regions;
        Bitmap bitmap;
        ToolTip toolTip;
        /// <summary>
        /// Region under the pointer whose tooltip may be showing; null when the pointer is over no
        /// region or has left the form.
        /// </summary>
        FormRegion hoverRegion;
        /// <summary>
        /// Set only by a click that closes the form, so OnFormClosing can tell user closes from
        /// closes made in code.
        /// </summary>
        bool closingByUser;

        public event FormClosedByUserHandler OnClosedByUser;

        public NotificationForm(Notification notification)
        {
            this.notification = notification;
            this.regions = new List<FormRegion>();
            this.toolTip = new ToolTip();

            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            // The client area takes the background image's size, so the bitmap built in
            // SelectBitmap maps onto it one to one.
            ClientSize = Resources.Background(notification.BackgroundColor).Size;
            // Painting everything in WM_PAINT with double buffering avoids flicker when regions
            // repaint over the bitmap.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
        }

        /// <summary>
        /// Showing the form does not take focus from the window the user is working in.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        public void AddRegion(FormRegion region)
        {
            regions.Add(region);
        }

        public IEnumerable<FormRegion> Regions
        {
            get { return regions; }
        }

        /// <summary>
        /// Draws the background, the icon and the notification's current texts into a new bitmap
        /// and shows it.
        /// </summary>
        public void SelectBitmap()
        {
            // The new bitmap is finished before it replaces the old one, so OnPaint never draws a
            // half-built image.
            Bitmap newBitmap = new Bitmap(ClientSize.Width, ClientSize.Height);

            using (Graphics g = Graphics.FromImage(newBitmap))
            {
                g.DrawImage(Resources.Background(notification.BackgroundColor), new Rectangle(Point.Empty, ClientSize));

                Image iconBackground = Resources.Images["icon_background"];
                // Placed 8 px from the left and centred vertically; for example, a client height
                // of 80 and an image height of 48 give y = 16.
                Rectangle iconArea = new Rectangle(8, (ClientSize.Height - iconBackground.Height) / 2, iconBackground.Width, iconBackground.Height);
                g.DrawImage(iconBackground, iconArea);

                if (notification.Icon != null)
                {
                    // Inflate changes iconArea itself, so with a 48 px icon background the icon
                    // gets 40x40 at x = 12. The text's left edge is then 52 + 12 = 64, against 56
                    // + 12 = 68 when there is no icon.
                    iconArea.Inflate(-4, -4);
                    g.DrawImage(notification.Icon, iconArea);
                }

                int left = iconArea.Right + 12;

                g.DrawString(notification.Title, Resources.Fonts[NotifyFont.Title], Brushes.White, left, 6);
                g.DrawString(notification.Description, Resources.Fonts[NotifyFont.Description], Brushes.White, left, 32);
                g.DrawString(notification.Subscript, Resources.Fonts[NotifyFont.Subscript], Brushes.White, left, ClientSize.Height - 22);
            }

            // The old bitmap is disposed only after the new one is assigned.
            if (bitmap != null)
                bitmap.Dispose();

            bitmap = newBitmap;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (bitmap != null)
                e.Graphics.DrawImage(bitmap, 0, 0);

            // Regions are drawn in the order they were added, so later ones lie on top; RegionAt
            // relies on this order.
            foreach (var region in regions)
                region.Draw(e.Graphics);
        }

        FormRegion RegionAt(Point location)
        {
            // LastOrDefault returns the last added region containing the point, which is the one
            // drawn on top, or null when no region contains it.
            return regions.LastOrDefault(r => r.Area.Contains(location));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            FormRegion region = RegionAt(e.Location);

            // Tooltips are swapped only when the region under the pointer changes, not on every
            // move.
            if (region != hoverRegion)
            {
                if (hoverRegion != null)
                    hoverRegion.HideToolTip();

                hoverRegion = region;

                // With tooltips disabled the region is still tracked, so later changes call
                // HideToolTip on it.
                if (hoverRegion != null && Engine.Options.ToolTipsEnabled)
                    hoverRegion.ShowToolTip(toolTip);
            }

            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            if (hoverRegion != null)
                hoverRegion.HideToolTip();

            hoverRegion = null;

            base.OnMouseLeave(e);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            FormRegion region = RegionAt(e.Location);

            // Only a left click runs a region. A right click on a region falls through to the
            // close check and may close the window.
            if (region != null && e.Button == MouseButtons.Left)
                region.PerformClick();
            else if (ClosesOn(e.Button))
            {
                closingByUser = true;
                Close();
            }

            base.OnMouseClick(e);
        }

        static bool ClosesOn(MouseButtons button)
        {
            // Any other setting of the option closes on no button.
            switch (Engine.Options.NotificationCloseButtons)
            {
                case CloseButtons.LeftClick:
                    return button == MouseButtons.Left;
                case CloseButtons.RightClick:
                    return button == MouseButtons.Right;
                case CloseButtons.Both:
                    return button == MouseButtons.Left || button == MouseButtons.Right;
                default:
                    return false;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Raised before base.OnFormClosing, with the same event arguments.
            if (closingByUser && OnClosedByUser != null)
                OnClosedByUser(this, e);

            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // When called from the finalizer, disposing is false and these managed objects are
                // left alone.
                toolTip.Dispose();

                if (bitmap != null)
                    bitmap.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
