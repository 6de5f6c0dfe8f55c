/*
 * Edits Engine.Options. Check boxes and lists write their setting as soon as they change. The two
 * minute boxes also take typed numbers, which are applied on Enter or when the form is hidden.
 * ReloadValues copies the current options back into the controls, and a tree on the left picks
 * which of two panels fills the rest of the form.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using Galsavel.Framework;


namespace JaldaNor
{
    public partial class OptionsMenu : Form
    {
        Panel currentPanel;

        public OptionsMenu()
        {
            InitializeComponent();

            // Filling lets each panel take all the space beside the tree, whatever its designer
            // size; SwitchPanels keeps only one visible.
            PanelNotifications.Dock = DockStyle.Fill;
            PanelTrayIcon.Dock = DockStyle.Fill;

            // Minute values typed into the boxes are parsed under the invariant culture on this
            // thread.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

            VisibleChanged += OptionsMenu_VisibleChanged;
        }

        void OptionsMenu_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible)
            {
                // Hiding the form is what applies text that was typed but never confirmed with
                // Enter.
                SaveInputValues();
            }
        }

        public void SaveInputValues()
        {
            // An empty box, or text that isn't a whole number, keeps the option's value.
            int minutes;
            if (int.TryParse(ComboBossPreTime.Text, out minutes))
                Engine.Options.BossPreTime = TimeSpan.FromMinutes(minutes);
            if (int.TryParse(ComboBossExpireTime.Text, out minutes))
                Engine.Options.BossPostTime = TimeSpan.FromMinutes(minutes);
        }

        public void ReloadValues()
        {
            ChkToolTipsEnabled.Checked = Engine.Options.ToolTipsEnabled;
            ChkHideClaimedBosses.Checked = Engine.Options.HideClaimedBosses;

            // The cast drops any fraction, so 90 seconds shows as "1".
            ComboBossPreTime.Text = ((int)Engine.Options.BossPreTime.TotalMinutes).ToStringInvariant();
            ComboBossExpireTime.Text = ((int)Engine.Options.BossPostTime.TotalMinutes).ToStringInvariant();

            foreach (object o in ComboCloseNotificationButtons.Items)
            {
                // An item's text with its spaces removed must equal the option's enum text, as
                // "Left Click" matches LeftClick. If nothing matches, the previous selection
                // stays.
                if (ComboCloseNotificationButtons.GetItemText(o).Replace(" ", "") == Engine.Options.NotificationCloseButtons.ToStringInvariant())
                {
                    ComboCloseNotificationButtons.SelectedItem = o;
                    break;
                }
            }

            switch (Engine.Options.TrayAction)
            {
                case TrayActions.ShowClosed:
                    ComboTrayAction.SelectedIndex = 1;
                    break;
                // ShowClosed selects the second item, and every other value, HideShow included,
                // selects the first.
                default:
                case TrayActions.HideShow:
                    ComboTrayAction.SelectedIndex = 0;
                    break;
            }
        }

        private void treeOptions_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Nodes are told apart by the names the designer gives them; any other node changes
            // nothing.
            if (e.Node.Name == "NodeNotifications")
            {
                SwitchPanels(PanelNotifications);
            }
            else if (e.Node.Name == "NodeTrayIcon")
            {
                SwitchPanels(PanelTrayIcon);
            }
        }

        private void SwitchPanels(Panel panel)
        {
            // Both panels start hidden, so before the first selection there is no earlier panel to
            // hide.
            if (currentPanel != null)
            {
                currentPanel.Visible = false;
            }
            
            panel.Visible = true;
            currentPanel = panel;
        }

        private void ChkHideClaimedBosses_CheckedChanged(object sender, EventArgs e)
        {
            Engine.Options.HideClaimedBosses = ChkHideClaimedBosses.Checked;
        }

        private void ChkToolTipsEnabled_CheckedChanged(object sender, EventArgs e)
        {
            Engine.Options.ToolTipsEnabled = ChkToolTipsEnabled.Checked;
        }

        private void ComboBossPreTime_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Picking an item sets its text, so "15" becomes 15 minutes.
            Engine.Options.BossPreTime = TimeSpan.FromMinutes(Convert.ToInt32(ComboBossPreTime.Text));
        }

        private void ComboBossExpireTime_SelectedIndexChanged(object sender, EventArgs e)
        {
            Engine.Options.BossPostTime = TimeSpan.FromMinutes(Convert.ToInt32(ComboBossExpireTime.Text));
        }

        private void ComboTrayAction_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ComboTrayAction.SelectedIndex == 0)
                Engine.Options.TrayAction = TrayActions.HideShow;
            else
                Engine.Options.TrayAction = TrayActions.ShowClosed;
        }

        private void ComboCloseNotificationButtons_SelectedIndexChanged(object sender, EventArgs e)
        {
            // "Right Click" becomes "RightClick" and parses as that CloseButtons member;
            // Enum.Parse throws for text that names no member.
            Engine.Options.NotificationCloseButtons = (CloseButtons) Enum.Parse(typeof(CloseButtons), ComboCloseNotificationButtons.GetItemText(ComboCloseNotificationButtons.SelectedItem).Replace(" ", ""));
        }

        private void ComboBossPreTime_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter applies the typed minutes at once, clears the highlight, moves focus off the
            // box and swallows the key.
            if (char.IsControl(e.KeyChar) && e.KeyChar == '\r')
            {
                // If the text isn't a whole number, Convert throws and nothing is applied, and the
                // key falls through to the filter below.
                try
                {
                    Engine.Options.BossPreTime = TimeSpan.FromMinutes(Convert.ToInt32(ComboBossPreTime.Text));
                    ComboBossPreTime.SelectionLength = 0;
                    label1.Focus();
                    e.Handled = true;
                    return;
                }
                catch
                {
                }
            }

            // A key that IsNumberOnlyKeyPress rejects, given the text, caret and selection, is
            // swallowed and never reaches the box.
            if (!e.KeyChar.IsNumberOnlyKeyPress(ComboBossPreTime.Text, ComboBossPreTime.SelectionStart, false, false, ComboBossPreTime.SelectionLength))
                e.Handled = true;
        }

        private void ComboBossExpireTime_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Same handling as the pre-time box, but it writes BossPostTime.
            if (char.IsControl(e.KeyChar) && e.KeyChar == '\r')
            {
                try
                {
                    Engine.Options.BossPostTime = TimeSpan.FromMinutes(Convert.ToInt32(ComboBossExpireTime.Text));
                    ComboBossExpireTime.SelectionLength = 0;
                    label1.Focus();
                    e.Handled = true;
                    return;
                }
                catch
                {
                }
            }

            if (!e.KeyChar.IsNumberOnlyKeyPress(ComboBossExpireTime.Text, ComboBossExpireTime.SelectionStart, false, false, ComboBossExpireTime.SelectionLength))
                e.Handled = true;
        }
    }
}
