/*
 * Shows the trial state that the AppMode given to the constructor holds, the days left or that the
 * trial has expired, and offers the ways to unlock the product through Esell: a purchase, or a
 * serial number activated online or manually. Only a returned 0 counts. Esell records the unlocked
 * mode itself for a purchase; for the two activations this dialog records it. The AppMode is kept
 * as a copy, so the running add-in sees a new licence only at its next start.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ReminderForwarding
{
    /// <summary>
    /// Load fills the one status line through InitializeDisplay. Each unlock button creates a new
    /// Esell and passes its return value to Activated or checks it directly. Activated writes the
    /// mode key through SettingsUtil before Unlocked changes this dialog's AppMode fields, redraws
    /// the status line and tells the user to restart Outlook. A failed call changes nothing and
    /// shows nothing. The Close button is also the CancelButton and carries DialogResult.Cancel, so
    /// Escape closes the dialog too.
    /// </summary>
    public class UserLicenseInfo : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblTrialState;
        private System.Windows.Forms.LabelWithDivider labelWithDivider1;
        private System.Windows.Forms.Button cmdPurchase;
        private System.Windows.Forms.LabelWithDivider labelWithDivider2;
        private System.Windows.Forms.TextBox txtSerialNumber;
        private System.Windows.Forms.Button cmdActivate;
        private System.Windows.Forms.Button cmdManuallyActivate;
        private System.Windows.Forms.LabelWithDivider labelWithDivider3;
        private System.Windows.Forms.Button button1;
        private AppMode m_appMode;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public UserLicenseInfo(ref AppMode appMode)
        {
            InitializeComponent();
            // The status text is filled in the Load handler, not here, so the field is always set
            // before InitializeDisplay reads it.
            m_appMode = appMode;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.lblTrialState = new System.Windows.Forms.Label();
            this.labelWithDivider1 = new System.Windows.Forms.LabelWithDivider();
            this.cmdPurchase = new System.Windows.Forms.Button();
            this.labelWithDivider2 = new System.Windows.Forms.LabelWithDivider();
            this.txtSerialNumber = new System.Windows.Forms.TextBox();
            this.cmdActivate = new System.Windows.Forms.Button();
            this.cmdManuallyActivate = new System.Windows.Forms.Button();
            this.labelWithDivider3 = new System.Windows.Forms.LabelWithDivider();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTrialState
            // 
            this.lblTrialState.Location = new System.Drawing.Point(16, 16);
            this.lblTrialState.Name = "lblTrialState";
            this.lblTrialState.Size = new System.Drawing.Size(344, 32);
            this.lblTrialState.TabIndex = 0;
            // 
            // labelWithDivider1
            // 
            this.labelWithDivider1.Location = new System.Drawing.Point(8, 56);
            this.labelWithDivider1.Name = "labelWithDivider1";
            this.labelWithDivider1.Size = new System.Drawing.Size(352, 16);
            this.labelWithDivider1.TabIndex = 1;
            this.labelWithDivider1.Text = "Buy a licence";
            // 
            // cmdPurchase
            // 
            this.cmdPurchase.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(244)), ((System.Byte)(245)), ((System.Byte)(253)));
            this.cmdPurchase.Location = new System.Drawing.Point(16, 80);
            this.cmdPurchase.Name = "cmdPurchase";
            this.cmdPurchase.Size = new System.Drawing.Size(120, 23);
            this.cmdPurchase.TabIndex = 2;
            this.cmdPurchase.Text = "&Purchase";
            this.cmdPurchase.Click += new System.EventHandler(this.cmdPurchase_Click);
            // 
            // labelWithDivider2
            // 
            this.labelWithDivider2.Location = new System.Drawing.Point(8, 120);
            this.labelWithDivider2.Name = "labelWithDivider2";
            this.labelWithDivider2.Size = new System.Drawing.Size(352, 16);
            this.labelWithDivider2.TabIndex = 3;
            this.labelWithDivider2.Text = "Activate your serial number";
            // 
            // txtSerialNumber
            // 
            this.txtSerialNumber.Location = new System.Drawing.Point(16, 144);
            this.txtSerialNumber.Name = "txtSerialNumber";
            this.txtSerialNumber.Size = new System.Drawing.Size(344, 20);
            this.txtSerialNumber.TabIndex = 4;
            this.txtSerialNumber.Text = "";
            // 
            // cmdActivate
            // 
            this.cmdActivate.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(244)), ((System.Byte)(245)), ((System.Byte)(253)));
            this.cmdActivate.Location = new System.Drawing.Point(16, 176);
            this.cmdActivate.Name = "cmdActivate";
            this.cmdActivate.Size = new System.Drawing.Size(120, 23);
            this.cmdActivate.TabIndex = 5;
            this.cmdActivate.Text = "&Activate";
            this.cmdActivate.Click += new System.EventHandler(this.cmdActivate_Click);
            // 
            // cmdManuallyActivate
            // 
            this.cmdManuallyActivate.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(244)), ((System.Byte)(245)), ((System.Byte)(253)));
            this.cmdManuallyActivate.Location = new System.Drawing.Point(144, 176);
            this.cmdManuallyActivate.Name = "cmdManuallyActivate";
            this.cmdManuallyActivate.Size = new System.Drawing.Size(120, 23);
            this.cmdManuallyActivate.TabIndex = 6;
            this.cmdManuallyActivate.Text = "Activate &Manually";
            this.cmdManuallyActivate.Click += new System.EventHandler(this.cmdManuallyActivate_Click);
            // 
            // labelWithDivider3
            // 
            this.labelWithDivider3.Location = new System.Drawing.Point(0, 216);
            this.labelWithDivider3.Name = "labelWithDivider3";
            this.labelWithDivider3.Size = new System.Drawing.Size(376, 16);
            this.labelWithDivider3.TabIndex = 7;
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(244)), ((System.Byte)(245)), ((System.Byte)(253)));
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button1.Location = new System.Drawing.Point(288, 236);
            this.button1.Name = "button1";
            this.button1.TabIndex = 8;
            this.button1.Text = "&Close";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // UserLicenseInfo
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.button1;
            this.ClientSize = new System.Drawing.Size(376, 272);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.labelWithDivider3);
            this.Controls.Add(this.cmdManuallyActivate);
            this.Controls.Add(this.cmdActivate);
            this.Controls.Add(this.txtSerialNumber);
            this.Controls.Add(this.labelWithDivider2);
            this.Controls.Add(this.cmdPurchase);
            this.Controls.Add(this.labelWithDivider1);
            this.Controls.Add(this.lblTrialState);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MinimizeBox = false;
            this.Name = "UserLicenseInfo";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Reminder Forwarding Licence";
            this.Load += new System.EventHandler(this.UserLicenseInfo_Load);
            this.ResumeLayout(false);
        }
        #endregion

        private void UserLicenseInfo_Load(object sender, System.EventArgs e)
        {
            InitializeDisplay();
        }

        private void InitializeDisplay()
        {
            // Licensed is tested first, so a mode with both Licensed and Expired set shows the
            // thank-you text. The day count is shown only when neither flag is set.
            if (m_appMode.Licensed)
                lblTrialState.Text = "Thank you for buying Reminder Forwarding.";
            else if (m_appMode.Expired)
                lblTrialState.Text = "Your free trial of Reminder Forwarding has expired.";
            else
                lblTrialState.Text = "You have " + m_appMode.TrialDaysLeft.ToString() + " days left in your free trial of Reminder Forwarding.";
        }

        private void cmdPurchase_Click(object sender, System.EventArgs e)
        {
            Esell esell = new Esell();
            // Any non-zero result leaves the dialog as it is, with no message.
            if (esell.Purchase() == 0)
                Unlocked();
        }

        private void cmdActivate_Click(object sender, System.EventArgs e)
        {
            Esell esell = new Esell();
            // Surrounding spaces are trimmed before the serial number goes to Esell. The same
            // applies to manual activation below.
            Activated(esell.Activate(txtSerialNumber.Text.Trim()));
        }

        private void cmdManuallyActivate_Click(object sender, System.EventArgs e)
        {
            Esell esell = new Esell();
            Activated(esell.ManuallyActivate(txtSerialNumber.Text.Trim()));
        }

        /// <summary>
        /// Esell leaves recording an activation to its caller; only 0 counts.
        /// </summary>
        private void Activated(int esellReturn)
        {
            // A non-zero return leaves the mode key, the status text and the AppMode untouched,
            // with no message.
            if (esellReturn == 0)
            {
                // The key is written before Unlocked runs, so it is stored even if showing the
                // message fails.
                SettingsUtil.SetAppModeKey("AM", "F");
                Unlocked();
            }
        }

        /// <summary>
        /// Records a licence in this dialog's copy of the AppMode, as CustomForwardingRules does.
        /// </summary>
        private void Unlocked()
        {
            // InitializeDisplay would show the thank-you text from Licensed alone. Clearing
            // Expired keeps the two flags from both being set.
            m_appMode.Licensed = true;
            m_appMode.Expired = false;
            InitializeDisplay();
            MessageBox.Show("Your activation was successful!" + System.Environment.NewLine + "Please close and re-open Outlook to start using Reminder Forwarding again.");
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
    }
}
