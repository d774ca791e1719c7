/*
 * Greets a user who has not registered and asks them to register. Registering stores "UR" = "9",
 * the value UserHasRegistered looks for, and closes; Not Now closes with nothing stored, and the
 * caller then turns reminders off.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ReminderForwarding
{
    public class Welcome : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.LabelWithDivider labelWithDivider1;
        private System.Windows.Forms.Button button1;
        /// <summary>
        /// Only button2 carries a DialogResult. button1 sets none, so the stored preference, not
        /// the dialog's result, shows that the user registered.
        /// </summary>
        private System.Windows.Forms.Button button2;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public Welcome()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are released only on an explicit Dispose, not when the finalizer runs.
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
        /// <summary>
        /// Layout is suspended while the controls are built. AcceptButton makes Enter take
        /// Register, and CancelButton makes Escape take Not Now.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.labelWithDivider1 = new System.Windows.Forms.LabelWithDivider();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(344, 112);
            this.label1.TabIndex = 0;
            this.label1.Text = "Welcome to Reminder Forwarding." + System.Environment.NewLine + System.Environment.NewLine
                + "It resends the Outlook reminders you leave unanswered, mails you a daily list of your appointments "
                + "and forwards the new e-mail you choose, to your mobile phone or another e-mail address." + System.Environment.NewLine + System.Environment.NewLine
                + "Please register to start using it.";
            // 
            // labelWithDivider1
            // 
            this.labelWithDivider1.Location = new System.Drawing.Point(0, 136);
            this.labelWithDivider1.Name = "labelWithDivider1";
            this.labelWithDivider1.Size = new System.Drawing.Size(376, 16);
            this.labelWithDivider1.TabIndex = 1;
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(244)), ((System.Byte)(245)), ((System.Byte)(253)));
            this.button1.Location = new System.Drawing.Point(200, 156);
            this.button1.Name = "button1";
            this.button1.TabIndex = 2;
            this.button1.Text = "&Register";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(244)), ((System.Byte)(245)), ((System.Byte)(253)));
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Location = new System.Drawing.Point(280, 156);
            this.button2.Name = "button2";
            this.button2.TabIndex = 3;
            this.button2.Text = "&Not Now";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // Welcome
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.button2;
            this.ClientSize = new System.Drawing.Size(376, 192);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.labelWithDivider1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MinimizeBox = false;
            this.Name = "Welcome";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Welcome to Reminder Forwarding";
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Registers the user: "9" is the only value UserHasRegistered accepts.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            // The preference is stored before Close, so it is already in place when the caller
            // checks whether the user registered.
            SettingsUtil.setUserPreference("UR", "9");
            this.Close();
        }

        private void button2_Click(object sender, System.EventArgs e)
        {
            // DialogResult.Cancel already ends a dialog shown with ShowDialog. Close also ends the
            // form when it is shown with Show.
            this.Close();
        }
    }
}
