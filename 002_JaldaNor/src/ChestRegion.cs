/*
 * A clickable chest icon on a form that toggles a boss's bonus-chest claim. Each click flips
 * Claimed, which swaps the icon and tooltip and redraws the parent. It then records or removes the
 * claim through Bosses, which writes it to disk.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace JaldaNor
{
    public class ChestRegion : FormRegion
    {
        /// <summary>
        /// Starts false; the constructor doesn't consult Bosses for an existing claim.
        /// </summary>
        bool claimed;
        string boss;

        public ChestRegion(Form parent, Rectangle area, ToolTip toolTip, string boss)
            : base(parent, area, toolTip, "Claim bonus chest", null, Resources.Images["icon_chest"])
        {
            this.boss = boss;
            OnClick += ChestRegion_OnClick;
        }

        void ChestRegion_OnClick(FormRegion region)
        {
            if (!claimed)
            {
                Claimed = true;
                Bosses.Claim(boss);
            }
            else
            {
                Claimed = false;
                Bosses.Declaim(boss);
            }
        }

        void RefreshForm()
        {
            NotificationForm form;

            // Parents other than NotificationForm get no redraw request.
            if ((form = Parent as NotificationForm) != null)
                form.SelectBitmap();
        }

        public bool Claimed
        {
            get { return claimed; }
            set
            {
                claimed = value;
                Image = claimed ? Resources.Images["icon_chest_opened"] : Resources.Images["icon_chest"];
                ToolTipText = claimed ? "Bonus chest claimed" : "Claim bonus chest";

                RefreshForm();
            }
        }
    }
}
