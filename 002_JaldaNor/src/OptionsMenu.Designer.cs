namespace JaldaNor
{
    partial class OptionsMenu
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Notifications");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Tray Icon");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsMenu));
            this.treeOptions = new System.Windows.Forms.TreeView();
            this.PanelNotifications = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.ComboCloseNotificationButtons = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.ComboBossExpireTime = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ComboBossPreTime = new System.Windows.Forms.ComboBox();
            this.ChkHideClaimedBosses = new System.Windows.Forms.CheckBox();
            this.ChkToolTipsEnabled = new System.Windows.Forms.CheckBox();
            this.PanelTrayIcon = new System.Windows.Forms.Panel();
            this.ComboTrayAction = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.PanelNotifications.SuspendLayout();
            this.PanelTrayIcon.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeOptions
            // 
            this.treeOptions.Dock = System.Windows.Forms.DockStyle.Left;
            this.treeOptions.Location = new System.Drawing.Point(0, 0);
            this.treeOptions.Name = "treeOptions";
            treeNode1.Name = "NodeNotifications";
            treeNode1.Text = "Notifications";
            treeNode2.Name = "NodeTrayIcon";
            treeNode2.Text = "Tray Icon";
            this.treeOptions.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2});
            this.treeOptions.Size = new System.Drawing.Size(174, 351);
            this.treeOptions.TabIndex = 0;
            this.treeOptions.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeOptions_AfterSelect);
            // 
            // PanelNotifications
            // 
            this.PanelNotifications.AutoScroll = true;
            this.PanelNotifications.Controls.Add(this.label4);
            this.PanelNotifications.Controls.Add(this.ComboCloseNotificationButtons);
            this.PanelNotifications.Controls.Add(this.label2);
            this.PanelNotifications.Controls.Add(this.ComboBossExpireTime);
            this.PanelNotifications.Controls.Add(this.label1);
            this.PanelNotifications.Controls.Add(this.ComboBossPreTime);
            this.PanelNotifications.Controls.Add(this.ChkHideClaimedBosses);
            this.PanelNotifications.Controls.Add(this.ChkToolTipsEnabled);
            this.PanelNotifications.Location = new System.Drawing.Point(186, 0);
            this.PanelNotifications.Name = "PanelNotifications";
            this.PanelNotifications.Size = new System.Drawing.Size(385, 223);
            this.PanelNotifications.TabIndex = 1;
            this.PanelNotifications.Visible = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 120);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(139, 17);
            this.label4.TabIndex = 7;
            this.label4.Text = "Close notification on:";
            // 
            // ComboCloseNotificationButtons
            // 
            this.ComboCloseNotificationButtons.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboCloseNotificationButtons.FormattingEnabled = true;
            this.ComboCloseNotificationButtons.Items.AddRange(new object[] {
            "Left Click",
            "Right Click",
            "Both"});
            this.ComboCloseNotificationButtons.Location = new System.Drawing.Point(151, 117);
            this.ComboCloseNotificationButtons.Name = "ComboCloseNotificationButtons";
            this.ComboCloseNotificationButtons.Size = new System.Drawing.Size(119, 24);
            this.ComboCloseNotificationButtons.TabIndex = 6;
            this.ComboCloseNotificationButtons.SelectedIndexChanged += new System.EventHandler(this.ComboCloseNotificationButtons_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 90);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(189, 17);
            this.label2.TabIndex = 5;
            this.label2.Text = "Minutes before boss expires:";
            // 
            // ComboBossExpireTime
            // 
            this.ComboBossExpireTime.FormattingEnabled = true;
            this.ComboBossExpireTime.Items.AddRange(new object[] {
            "5",
            "10",
            "15",
            "20"});
            this.ComboBossExpireTime.Location = new System.Drawing.Point(206, 87);
            this.ComboBossExpireTime.Name = "ComboBossExpireTime";
            this.ComboBossExpireTime.Size = new System.Drawing.Size(64, 24);
            this.ComboBossExpireTime.TabIndex = 4;
            this.ComboBossExpireTime.SelectedIndexChanged += new System.EventHandler(this.ComboBossExpireTime_SelectedIndexChanged);
            this.ComboBossExpireTime.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ComboBossExpireTime_KeyPress);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 60);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(194, 17);
            this.label1.TabIndex = 3;
            this.label1.Text = "Minutes before boss to notify:";
            // 
            // ComboBossPreTime
            // 
            this.ComboBossPreTime.FormattingEnabled = true;
            this.ComboBossPreTime.Items.AddRange(new object[] {
            "5",
            "10",
            "15",
            "20",
            "25",
            "30",
            "40",
            "50",
            "60"});
            this.ComboBossPreTime.Location = new System.Drawing.Point(206, 57);
            this.ComboBossPreTime.Name = "ComboBossPreTime";
            this.ComboBossPreTime.Size = new System.Drawing.Size(64, 24);
            this.ComboBossPreTime.TabIndex = 2;
            this.ComboBossPreTime.SelectedIndexChanged += new System.EventHandler(this.ComboBossPreTime_SelectedIndexChanged);
            this.ComboBossPreTime.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ComboBossPreTime_KeyPress);
            // 
            // ChkHideClaimedBosses
            // 
            this.ChkHideClaimedBosses.AutoSize = true;
            this.ChkHideClaimedBosses.Checked = true;
            this.ChkHideClaimedBosses.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkHideClaimedBosses.Location = new System.Drawing.Point(6, 30);
            this.ChkHideClaimedBosses.Name = "ChkHideClaimedBosses";
            this.ChkHideClaimedBosses.Size = new System.Drawing.Size(349, 21);
            this.ChkHideClaimedBosses.TabIndex = 1;
            this.ChkHideClaimedBosses.Text = "Don't show notification if boss bonus chest claimed";
            this.ChkHideClaimedBosses.UseVisualStyleBackColor = true;
            this.ChkHideClaimedBosses.CheckedChanged += new System.EventHandler(this.ChkHideClaimedBosses_CheckedChanged);
            // 
            // ChkToolTipsEnabled
            // 
            this.ChkToolTipsEnabled.AutoSize = true;
            this.ChkToolTipsEnabled.Checked = true;
            this.ChkToolTipsEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkToolTipsEnabled.Location = new System.Drawing.Point(6, 3);
            this.ChkToolTipsEnabled.Name = "ChkToolTipsEnabled";
            this.ChkToolTipsEnabled.Size = new System.Drawing.Size(127, 21);
            this.ChkToolTipsEnabled.TabIndex = 0;
            this.ChkToolTipsEnabled.Text = "Enable tool tips";
            this.ChkToolTipsEnabled.UseVisualStyleBackColor = true;
            this.ChkToolTipsEnabled.CheckedChanged += new System.EventHandler(this.ChkToolTipsEnabled_CheckedChanged);
            // 
            // PanelTrayIcon
            // 
            this.PanelTrayIcon.AutoScroll = true;
            this.PanelTrayIcon.Controls.Add(this.ComboTrayAction);
            this.PanelTrayIcon.Controls.Add(this.label3);
            this.PanelTrayIcon.Location = new System.Drawing.Point(180, 282);
            this.PanelTrayIcon.Name = "PanelTrayIcon";
            this.PanelTrayIcon.Size = new System.Drawing.Size(354, 285);
            this.PanelTrayIcon.TabIndex = 3;
            this.PanelTrayIcon.Visible = false;
            // 
            // ComboTrayAction
            // 
            this.ComboTrayAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboTrayAction.FormattingEnabled = true;
            this.ComboTrayAction.Items.AddRange(new object[] {
            "Hide/Show Notifications",
            "Reshow Closed Notifications"});
            this.ComboTrayAction.Location = new System.Drawing.Point(139, 8);
            this.ComboTrayAction.Name = "ComboTrayAction";
            this.ComboTrayAction.Size = new System.Drawing.Size(212, 24);
            this.ComboTrayAction.TabIndex = 1;
            this.ComboTrayAction.SelectedIndexChanged += new System.EventHandler(this.ComboTrayAction_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 9);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(130, 17);
            this.label3.TabIndex = 0;
            this.label3.Text = "Double click action:";
            // 
            // OptionsMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(576, 351);
            this.Controls.Add(this.PanelTrayIcon);
            this.Controls.Add(this.PanelNotifications);
            this.Controls.Add(this.treeOptions);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "OptionsMenu";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Options";
            this.PanelNotifications.ResumeLayout(false);
            this.PanelNotifications.PerformLayout();
            this.PanelTrayIcon.ResumeLayout(false);
            this.PanelTrayIcon.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TreeView treeOptions;
        private System.Windows.Forms.Panel PanelNotifications;
        private System.Windows.Forms.CheckBox ChkHideClaimedBosses;
        private System.Windows.Forms.CheckBox ChkToolTipsEnabled;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox ComboBossPreTime;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox ComboBossExpireTime;
        private System.Windows.Forms.Panel PanelTrayIcon;
        private System.Windows.Forms.ComboBox ComboTrayAction;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox ComboCloseNotificationButtons;
    }
}
