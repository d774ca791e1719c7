/*
 * Lets the user edit the forwarding filters and the body-length option. Stored values are loaded
 * into the controls when the form loads, and written back through ForwardingOptions when Save is
 * pressed. Each filter (sender, subject words, body words) has a list fed by an Add/Remove pair
 * and two checkboxes, include and exclude, whose handlers keep at most one of the pair checked.
 * Loading and saving each build their own ForwardingOptions, so between the two the controls are
 * the only state. Saving first checks the AppMode held since construction: once it reports
 * expired, settings are written only after a purchase returns zero.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ReminderForwarding
{
	/// <summary>
	/// Modal-style rule editor; closing without Save discards every change, since nothing is
	/// persisted until SaveUserSettings runs.
	/// </summary>
	public class CustomForwardingRules : System.Windows.Forms.Form
	{
        private const string EMAIL_FORWARDING_FEATURE = "EmailForwarding";

		private System.Windows.Forms.PictureBox pictureBox8;
		private System.Windows.Forms.LabelWithDivider labelWithDivider8;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.LabelWithDivider labelWithDivider1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.LabelWithDivider labelWithDivider2;
		private System.Windows.Forms.LabelWithDivider labelWithDivider3;
		private System.Windows.Forms.ListBox lstEmailAddress;
		private System.Windows.Forms.TextBox txtEmailAddress;
		private System.Windows.Forms.Button cmdAddEmailAddress;
		private System.Windows.Forms.Button cmdRemoveEmailAddress;
		private System.Windows.Forms.Button cmdRemoveSubjectWord;
		private System.Windows.Forms.Button cmdAddSubjectWord;
		private System.Windows.Forms.TextBox txtSubjectWord;
		private System.Windows.Forms.ListBox lstSubject;
		private System.Windows.Forms.Button cmdRemoveBodyWord;
		private System.Windows.Forms.Button cmdAddBodyWord;
		private System.Windows.Forms.TextBox txtBodyWord;
		private System.Windows.Forms.ListBox lstBody;
		private System.Windows.Forms.Button button7;
		private System.Windows.Forms.Button button8;
		private System.Windows.Forms.CheckBox cbSendAddressFilterEnabled;
		private System.Windows.Forms.CheckBox cbSubjectWordsFilterEnabled;
		private System.Windows.Forms.CheckBox cbBodyWordsFilteredEnabled;
		/// <summary>
		/// License state consulted by the Save button; it is set to licensed and not expired after
		/// a successful purchase.
		/// </summary>
		private AppMode m_appMode;
		private System.Windows.Forms.CheckBox cbSendAddressNegativeFilterEnabled;
		private System.Windows.Forms.CheckBox cbSubjectWordsNegativeFilterEnabled;
		private System.Windows.Forms.CheckBox cbBodyWordsNegativeFilterEnabled;
		private System.Windows.Forms.LabelWithDivider labelWithDivider4;
		private System.Windows.Forms.TextBox txtNumberOfCharacters;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.RadioButton rdoForwardFullBody;
		private System.Windows.Forms.RadioButton rdoForwardPartOfBody;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent must run first so that every control field exists before any handler
		/// can touch it; the stored settings are not read here but in the Load handler.
		/// </summary>
		public CustomForwardingRules(ref AppMode appMode)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			m_appMode = appMode;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed cleanup is done, and only when called from Dispose rather than from a
			// finalizer.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomForwardingRules));
			this.pictureBox8 = new System.Windows.Forms.PictureBox();
			this.lstEmailAddress = new System.Windows.Forms.ListBox();
			this.txtEmailAddress = new System.Windows.Forms.TextBox();
			this.cmdAddEmailAddress = new System.Windows.Forms.Button();
			this.cmdRemoveEmailAddress = new System.Windows.Forms.Button();
			this.cbSendAddressFilterEnabled = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.cbSubjectWordsFilterEnabled = new System.Windows.Forms.CheckBox();
			this.cmdRemoveSubjectWord = new System.Windows.Forms.Button();
			this.cmdAddSubjectWord = new System.Windows.Forms.Button();
			this.txtSubjectWord = new System.Windows.Forms.TextBox();
			this.lstSubject = new System.Windows.Forms.ListBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.cmdRemoveBodyWord = new System.Windows.Forms.Button();
			this.cmdAddBodyWord = new System.Windows.Forms.Button();
			this.txtBodyWord = new System.Windows.Forms.TextBox();
			this.lstBody = new System.Windows.Forms.ListBox();
			this.cbBodyWordsFilteredEnabled = new System.Windows.Forms.CheckBox();
			this.button7 = new System.Windows.Forms.Button();
			this.button8 = new System.Windows.Forms.Button();
			this.cbSendAddressNegativeFilterEnabled = new System.Windows.Forms.CheckBox();
			this.cbSubjectWordsNegativeFilterEnabled = new System.Windows.Forms.CheckBox();
			this.cbBodyWordsNegativeFilterEnabled = new System.Windows.Forms.CheckBox();
			this.txtNumberOfCharacters = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.rdoForwardFullBody = new System.Windows.Forms.RadioButton();
			this.rdoForwardPartOfBody = new System.Windows.Forms.RadioButton();
			this.labelWithDivider4 = new System.Windows.Forms.LabelWithDivider();
			this.labelWithDivider3 = new System.Windows.Forms.LabelWithDivider();
			this.labelWithDivider2 = new System.Windows.Forms.LabelWithDivider();
			this.labelWithDivider1 = new System.Windows.Forms.LabelWithDivider();
			this.labelWithDivider8 = new System.Windows.Forms.LabelWithDivider();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox8
			// 
			this.pictureBox8.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox8.Image")));
			this.pictureBox8.Location = new System.Drawing.Point(22, 77);
			this.pictureBox8.Name = "pictureBox8";
			this.pictureBox8.Size = new System.Drawing.Size(40, 32);
			this.pictureBox8.TabIndex = 31;
			this.pictureBox8.TabStop = false;
			// 
			// lstEmailAddress
			// 
			this.lstEmailAddress.Location = new System.Drawing.Point(87, 107);
			this.lstEmailAddress.Name = "lstEmailAddress";
			this.lstEmailAddress.Size = new System.Drawing.Size(311, 56);
			this.lstEmailAddress.TabIndex = 33;
			// 
			// txtEmailAddress
			// 
			this.txtEmailAddress.Location = new System.Drawing.Point(87, 77);
			this.txtEmailAddress.Name = "txtEmailAddress";
			this.txtEmailAddress.Size = new System.Drawing.Size(311, 20);
			this.txtEmailAddress.TabIndex = 34;
			// 
			// cmdAddEmailAddress
			// 
			this.cmdAddEmailAddress.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(244)), ((System.Byte)(245)), ((System.Byte)(253)));
			this.cmdAddEmailAddress.Location = new System.Drawing.Point(423, 74);
			this.cmdAddEmailAddress.Name = "cmdAddEmailAddress";
			this.cmdAddEmailAddress.Size = new System.Drawing.Size(80, 24);
			this.cmdAddEmailAddress.TabIndex = 35;
			this.cmdAddEmailAddress.Text = "&Add";
			this.cmdAddEmailAddress.UseVisualStyleBackColor = false;
			this.cmdAddEmailAddress.Click += new System.EventHandler(this.cmdAddEmailAddress_Click);
			// 
			// cmdRemoveEmailAddress
			// 
			this.cmdRemoveEmailAddress.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(244)), ((System.Byte)(245)), ((System.Byte)(253)));
			this.cmdRemoveEmailAddress.Location = new System.Drawing.Point(423, 104);
			this.cmdRemoveEmailAddress.Name = "cmdRemoveEmailAddress";
			this.cmdRemoveEmailAddress.Size = new System.Drawing.Size(80, 24);
			this.cmdRemoveEmailAddress.TabIndex = 36;
			this.cmdRemoveEmailAddress.Text = "&Remove";
			this.cmdRemoveEmailAddress.UseVisualStyleBackColor = false;
			this.cmdRemoveEmailAddress.Click += new System.EventHandler(this.cmdRemoveEmailAddress_Click);
			// 
			// cbSendAddressFilterEnabled
			// 
			this.cbSendAddressFilterEnabled.Location = new System.Drawing.Point(17, 38);
			this.cbSendAddressFilterEnabled.Name = "cbSendAddressFilterEnabled";
			this.cbSendAddressFilterEnabled.Size = new System.Drawing.Size(51, 30);
			this.cbSendAddressFilterEnabled.TabIndex = 37;
			this.cbSendAddressFilterEnabled.Text = "from";
			this.cbSendAddressFilterEnabled.CheckedChanged += new System.EventHandler(this.cbSendAddressFilterEnabled_CheckedChanged);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(400, 23);
			this.label1.TabIndex = 39;
			this.label1.Text = "Which condition(s) do you want to check?";
			// 
			// cbSubjectWordsFilterEnabled
			// 
			this.cbSubjectWordsFilterEnabled.Location = new System.Drawing.Point(17, 197);
			this.cbSubjectWordsFilterEnabled.Name = "cbSubjectWordsFilterEnabled";
			this.cbSubjectWordsFilterEnabled.Size = new System.Drawing.Size(51, 16);
			this.cbSubjectWordsFilterEnabled.TabIndex = 41;
			this.cbSubjectWordsFilterEnabled.Text = "with";
			this.cbSubjectWordsFilterEnabled.CheckedChanged += new System.EventHandler(this.cbSubjectWordsFilterEnabled_CheckedChanged);
			// 
			// cmdRemoveSubjectWord
			// 
			this.cmdRemoveSubjectWord.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(244)), ((System.Byte)(245)), ((System.Byte)(253)));
			this.cmdRemoveSubjectWord.Location = new System.Drawing.Point(423, 260);
			this.cmdRemoveSubjectWord.Name = "cmdRemoveSubjectWord";
			this.cmdRemoveSubjectWord.Size = new System.Drawing.Size(80, 24);
			this.cmdRemoveSubjectWord.TabIndex = 45;
			this.cmdRemoveSubjectWord.Text = "&Remove";
			this.cmdRemoveSubjectWord.UseVisualStyleBackColor = false;
			this.cmdRemoveSubjectWord.Click += new System.EventHandler(this.cmdRemoveSubjectWord_Click);
			// 
			// cmdAddSubjectWord
			// 
			this.cmdAddSubjectWord.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(244)), ((System.Byte)(245)), ((System.Byte)(253)));
			this.cmdAddSubjectWord.Location = new System.Drawing.Point(423, 230);
			this.cmdAddSubjectWord.Name = "cmdAddSubjectWord";
			this.cmdAddSubjectWord.Size = new System.Drawing.Size(80, 24);
			this.cmdAddSubjectWord.TabIndex = 44;
			this.cmdAddSubjectWord.Text = "&Add";
			this.cmdAddSubjectWord.UseVisualStyleBackColor = false;
			this.cmdAddSubjectWord.Click += new System.EventHandler(this.cmdAddSubjectWord_Click);
			// 
			// txtSubjectWord
			// 
			this.txtSubjectWord.Location = new System.Drawing.Point(87, 234);
			this.txtSubjectWord.Name = "txtSubjectWord";
			this.txtSubjectWord.Size = new System.Drawing.Size(311, 20);
			this.txtSubjectWord.TabIndex = 43;
			// 
			// lstSubject
			// 
			this.lstSubject.Location = new System.Drawing.Point(87, 261);
			this.lstSubject.Name = "lstSubject";
			this.lstSubject.Size = new System.Drawing.Size(311, 56);
			this.lstSubject.TabIndex = 42;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(22, 235);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(40, 32);
			this.pictureBox1.TabIndex = 46;
			this.pictureBox1.TabStop = false;
			// 
			// pictureBox2
			// 
			this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.Location = new System.Drawing.Point(22, 393);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(40, 32);
			this.pictureBox2.TabIndex = 53;
			this.pictureBox2.TabStop = false;
			// 
			// cmdRemoveBodyWord
			// 
			this.cmdRemoveBodyWord.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(244)), ((System.Byte)(245)), ((System.Byte)(253)));
			this.cmdRemoveBodyWord.Location = new System.Drawing.Point(423, 422);
			this.cmdRemoveBodyWord.Name = "cmdRemoveBodyWord";
			this.cmdRemoveBodyWord.Size = new System.Drawing.Size(80, 24);
			this.cmdRemoveBodyWord.TabIndex = 52;
			this.cmdRemoveBodyWord.Text = "&Remove";
			this.cmdRemoveBodyWord.UseVisualStyleBackColor = false;
			this.cmdRemoveBodyWord.Click += new System.EventHandler(this.cmdRemoveBodyWord_Click);
			// 
			// cmdAddBodyWord
			// 
			this.cmdAddBodyWord.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(244)), ((System.Byte)(245)), ((System.Byte)(253)));
			this.cmdAddBodyWord.Location = new System.Drawing.Point(423, 390);
			this.cmdAddBodyWord.Name = "cmdAddBodyWord";
			this.cmdAddBodyWord.Size = new System.Drawing.Size(80, 24);
			this.cmdAddBodyWord.TabIndex = 51;
			this.cmdAddBodyWord.Text = "&Add";
			this.cmdAddBodyWord.UseVisualStyleBackColor = false;
			this.cmdAddBodyWord.Click += new System.EventHandler(this.cmdAddBodyWord_Click);
			// 
			// txtBodyWord
			// 
			this.txtBodyWord.Location = new System.Drawing.Point(87, 390);
			this.txtBodyWord.Name = "txtBodyWord";
			this.txtBodyWord.Size = new System.Drawing.Size(320, 20);
			this.txtBodyWord.TabIndex = 50;
			// 
			// lstBody
			// 
			this.lstBody.Location = new System.Drawing.Point(87, 422);
			this.lstBody.Name = "lstBody";
			this.lstBody.Size = new System.Drawing.Size(320, 56);
			this.lstBody.TabIndex = 49;
			// 
			// cbBodyWordsFilteredEnabled
			// 
			this.cbBodyWordsFilteredEnabled.Location = new System.Drawing.Point(17, 352);
			this.cbBodyWordsFilteredEnabled.Name = "cbBodyWordsFilteredEnabled";
			this.cbBodyWordsFilteredEnabled.Size = new System.Drawing.Size(56, 19);
			this.cbBodyWordsFilteredEnabled.TabIndex = 48;
			this.cbBodyWordsFilteredEnabled.Text = "with";
			this.cbBodyWordsFilteredEnabled.CheckedChanged += new System.EventHandler(this.cbBodyWordsFilteredEnabled_CheckedChanged);
			// 
			// button7
			// 
			this.button7.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(244)), ((System.Byte)(245)), ((System.Byte)(253)));
			this.button7.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button7.Location = new System.Drawing.Point(455, 639);
			this.button7.Name = "button7";
			this.button7.Size = new System.Drawing.Size(75, 23);
			this.button7.TabIndex = 56;
			this.button7.Text = "&Cancel";
			this.button7.UseVisualStyleBackColor = false;
			this.button7.Click += new System.EventHandler(this.button7_Click);
			// 
			// button8
			// 
			this.button8.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(244)), ((System.Byte)(245)), ((System.Byte)(253)));
			this.button8.Location = new System.Drawing.Point(374, 639);
			this.button8.Name = "button8";
			this.button8.Size = new System.Drawing.Size(75, 23);
			this.button8.TabIndex = 55;
			this.button8.Text = "&Save";
			this.button8.UseVisualStyleBackColor = false;
			this.button8.Click += new System.EventHandler(this.button8_Click);
			// 
			// cbSendAddressNegativeFilterEnabled
			// 
			this.cbSendAddressNegativeFilterEnabled.Location = new System.Drawing.Point(87, 45);
			this.cbSendAddressNegativeFilterEnabled.Name = "cbSendAddressNegativeFilterEnabled";
			this.cbSendAddressNegativeFilterEnabled.Size = new System.Drawing.Size(70, 17);
			this.cbSendAddressNegativeFilterEnabled.TabIndex = 57;
			this.cbSendAddressNegativeFilterEnabled.Text = "not from";
			this.cbSendAddressNegativeFilterEnabled.CheckedChanged += new System.EventHandler(this.cbSendAddressNegativeFilterEnabled_CheckedChanged);
			// 
			// cbSubjectWordsNegativeFilterEnabled
			// 
			this.cbSubjectWordsNegativeFilterEnabled.Location = new System.Drawing.Point(87, 197);
			this.cbSubjectWordsNegativeFilterEnabled.Name = "cbSubjectWordsNegativeFilterEnabled";
			this.cbSubjectWordsNegativeFilterEnabled.Size = new System.Drawing.Size(80, 17);
			this.cbSubjectWordsNegativeFilterEnabled.TabIndex = 58;
			this.cbSubjectWordsNegativeFilterEnabled.Text = "not with";
			this.cbSubjectWordsNegativeFilterEnabled.CheckedChanged += new System.EventHandler(this.cbSubjectWordsNegativeFilterEnabled_CheckedChanged);
			// 
			// cbBodyWordsNegativeFilterEnabled
			// 
			this.cbBodyWordsNegativeFilterEnabled.Location = new System.Drawing.Point(87, 352);
			this.cbBodyWordsNegativeFilterEnabled.Name = "cbBodyWordsNegativeFilterEnabled";
			this.cbBodyWordsNegativeFilterEnabled.Size = new System.Drawing.Size(80, 19);
			this.cbBodyWordsNegativeFilterEnabled.TabIndex = 59;
			this.cbBodyWordsNegativeFilterEnabled.Text = "not with";
			this.cbBodyWordsNegativeFilterEnabled.CheckedChanged += new System.EventHandler(this.cbBodyWordsNegativeFilterEnabled_CheckedChanged);
			// 
			// txtNumberOfCharacters
			// 
			this.txtNumberOfCharacters.Enabled = false;
			this.txtNumberOfCharacters.Location = new System.Drawing.Point(423, 547);
			this.txtNumberOfCharacters.Name = "txtNumberOfCharacters";
			this.txtNumberOfCharacters.Size = new System.Drawing.Size(64, 20);
			this.txtNumberOfCharacters.TabIndex = 62;
			this.txtNumberOfCharacters.Text = "150";
			this.txtNumberOfCharacters.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtNumberOfCharacters_KeyPress);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(182, 550);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(216, 13);
			this.label2.TabIndex = 64;
			this.label2.Text = "Specify the number of characters to forward:";
			// 
			// rdoForwardFullBody
			// 
			this.rdoForwardFullBody.AutoSize = true;
			this.rdoForwardFullBody.Checked = true;
			this.rdoForwardFullBody.Location = new System.Drawing.Point(17, 525);
			this.rdoForwardFullBody.Name = "rdoForwardFullBody";
			this.rdoForwardFullBody.Size = new System.Drawing.Size(132, 17);
			this.rdoForwardFullBody.TabIndex = 65;
			this.rdoForwardFullBody.TabStop = true;
			this.rdoForwardFullBody.Text = "Forward full email body";
			this.rdoForwardFullBody.UseVisualStyleBackColor = true;
			this.rdoForwardFullBody.CheckedChanged += new System.EventHandler(this.rdoForwardFullBody_CheckedChanged);
			// 
			// rdoForwardPartOfBody
			// 
			this.rdoForwardPartOfBody.AutoSize = true;
			this.rdoForwardPartOfBody.Location = new System.Drawing.Point(17, 548);
			this.rdoForwardPartOfBody.Name = "rdoForwardPartOfBody";
			this.rdoForwardPartOfBody.Size = new System.Drawing.Size(149, 17);
			this.rdoForwardPartOfBody.TabIndex = 66;
			this.rdoForwardPartOfBody.Text = "Forward part of email body";
			this.rdoForwardPartOfBody.UseVisualStyleBackColor = true;
			this.rdoForwardPartOfBody.CheckedChanged += new System.EventHandler(this.rdoForwardPartOfBody_CheckedChanged);
			// 
			// labelWithDivider4
			// 
			this.labelWithDivider4.Location = new System.Drawing.Point(-1, 600);
			this.labelWithDivider4.Name = "labelWithDivider4";
			this.labelWithDivider4.Size = new System.Drawing.Size(546, 20);
			this.labelWithDivider4.TabIndex = 60;
			// 
			// labelWithDivider3
			// 
			this.labelWithDivider3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelWithDivider3.Location = new System.Drawing.Point(14, 502);
			this.labelWithDivider3.Name = "labelWithDivider3";
			this.labelWithDivider3.Size = new System.Drawing.Size(531, 20);
			this.labelWithDivider3.TabIndex = 54;
			this.labelWithDivider3.Text = "Additional Email Forwarding Options";
			// 
			// labelWithDivider2
			// 
			this.labelWithDivider2.Location = new System.Drawing.Point(182, 354);
			this.labelWithDivider2.Name = "labelWithDivider2";
			this.labelWithDivider2.Size = new System.Drawing.Size(430, 16);
			this.labelWithDivider2.TabIndex = 47;
			this.labelWithDivider2.Text = "specific words or phrases in the email body";
			// 
			// labelWithDivider1
			// 
			this.labelWithDivider1.Location = new System.Drawing.Point(182, 198);
			this.labelWithDivider1.Name = "labelWithDivider1";
			this.labelWithDivider1.Size = new System.Drawing.Size(403, 16);
			this.labelWithDivider1.TabIndex = 40;
			this.labelWithDivider1.Text = "specific words or phrases in the email subject";
			// 
			// labelWithDivider8
			// 
			this.labelWithDivider8.Location = new System.Drawing.Point(182, 46);
			this.labelWithDivider8.Name = "labelWithDivider8";
			this.labelWithDivider8.Size = new System.Drawing.Size(371, 16);
			this.labelWithDivider8.TabIndex = 30;
			this.labelWithDivider8.Text = "the following sender\'s email address";
			// 
			// CustomForwardingRules
			// 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(542, 674);
			this.Controls.Add(this.rdoForwardPartOfBody);
			this.Controls.Add(this.rdoForwardFullBody);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtNumberOfCharacters);
			this.Controls.Add(this.labelWithDivider4);
			this.Controls.Add(this.cbBodyWordsNegativeFilterEnabled);
			this.Controls.Add(this.cbSubjectWordsNegativeFilterEnabled);
			this.Controls.Add(this.cbSendAddressNegativeFilterEnabled);
			this.Controls.Add(this.button7);
			this.Controls.Add(this.button8);
			this.Controls.Add(this.labelWithDivider3);
			this.Controls.Add(this.pictureBox2);
			this.Controls.Add(this.cmdRemoveBodyWord);
			this.Controls.Add(this.cmdAddBodyWord);
			this.Controls.Add(this.txtBodyWord);
			this.Controls.Add(this.lstBody);
			this.Controls.Add(this.cbBodyWordsFilteredEnabled);
			this.Controls.Add(this.labelWithDivider2);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.cmdRemoveSubjectWord);
			this.Controls.Add(this.cmdAddSubjectWord);
			this.Controls.Add(this.txtSubjectWord);
			this.Controls.Add(this.lstSubject);
			this.Controls.Add(this.cbSubjectWordsFilterEnabled);
			this.Controls.Add(this.labelWithDivider1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cbSendAddressFilterEnabled);
			this.Controls.Add(this.cmdRemoveEmailAddress);
			this.Controls.Add(this.cmdAddEmailAddress);
			this.Controls.Add(this.txtEmailAddress);
			this.Controls.Add(this.lstEmailAddress);
			this.Controls.Add(this.pictureBox8);
			this.Controls.Add(this.labelWithDivider8);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "CustomForwardingRules";
			this.ShowInTaskbar = false;
			this.Text = "Custom Rule Wizard";
			this.Load += new System.EventHandler(this.CustomForwardingRules_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/*************************************************************
		 * 
		 * USER-DEFINED METHODS
		 * 
		 *************************************************************/

		private void cmdAddEmailAddress_Click(object sender, System.EventArgs e)
		{
			if (this.txtEmailAddress.Text.Trim().Length > 0
				&& 
				!this.lstEmailAddress.Items.Contains(this.txtEmailAddress.Text))
				
				this.lstEmailAddress.Items.Add(this.txtEmailAddress.Text);
			
			// The box is cleared even when the entry was rejected as blank or duplicate.
			this.txtEmailAddress.Clear();
	
		}
		private void button7_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Removes the item equal to the current selection; the add handler keeps entries unique,
		/// so this is the selected row.
		/// </summary>
		private void cmdRemoveEmailAddress_Click(object sender, System.EventArgs e)
		{
			this.lstEmailAddress.Items.Remove(lstEmailAddress.SelectedItem);
		}


		/// <summary>
		/// Same rules as the sender list: non-blank after trimming, exact-match duplicates
		/// rejected, box always cleared.
		/// </summary>
		private void cmdAddSubjectWord_Click(object sender, System.EventArgs e)
		{
			if (this.txtSubjectWord.Text.Trim().Length > 0
				&& 
				!this.lstSubject.Items.Contains(this.txtSubjectWord.Text))
				
				this.lstSubject.Items.Add(this.txtSubjectWord.Text);

			this.txtSubjectWord.Clear();
		}

		/// <summary>
		/// Same rules as the sender and subject lists, applied to body words.
		/// </summary>
		private void cmdAddBodyWord_Click(object sender, System.EventArgs e)
		{
			if (this.txtBodyWord.Text.Trim().Length > 0
				&& 
				!this.lstBody.Items.Contains(this.txtBodyWord.Text))
				
				this.lstBody.Items.Add(this.txtBodyWord.Text);

			this.txtBodyWord.Clear();
		}

		private void cmdRemoveSubjectWord_Click(object sender, System.EventArgs e)
		{
			this.lstSubject.Items.Remove(this.lstSubject.SelectedItem);
		}

		private void cmdRemoveBodyWord_Click(object sender, System.EventArgs e)
		{
			this.lstBody.Items.Remove(this.lstBody.SelectedItem);
		}

		/// <summary>
		/// Save path. While not expired, settings are saved and the form closes. Once expired,
		/// nothing is saved unless the user agrees to buy and Purchase returns 0. Declining or any
		/// non-zero return leaves the form open with its edits intact.
		/// </summary>
		private void button8_Click(object sender, System.EventArgs e)
		{
			if (!m_appMode.Expired)
			{
				SaveUserSettings();
				this.Close();
			}
			else
			{
				if(DoesUserWantToPurchase())
				{
					Esell esell = new Esell();
					// Only a return of 0 is treated as success; every other value falls through
					// silently.
					int esellReturn = esell.Purchase();
					if (esellReturn == 0)
					{
						// The license flags are updated before the settings are written, so the
						// change is in place by the time the form closes.
						m_appMode.Licensed = true;
						m_appMode.Expired = false;
						MessageBox.Show("Your activation was successful!" + System.Environment.NewLine + "Please close and re-open Outlook to start using Reminder Forwarding again.");
						SaveUserSettings();
						this.Close();
					}
				}
			}
		}

		/// <summary>
		/// Returns true only when Yes is clicked; the dialog is owned by this form and defaults to
		/// Yes.
		/// </summary>
		private bool DoesUserWantToPurchase()
		{
			string message = "Your free trial of Reminder Forwarding has expired." +
							 System.Environment.NewLine +
							 "You may instantly activate this product to start using it again." +
							 System.Environment.NewLine +
							 System.Environment.NewLine +
							 "Would you like to activate for a one-time license fee?";
		
			DialogResult result = MessageBox.Show(this, message, "Instantly Activate", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

			return (result == DialogResult.Yes);
		}

		/// <summary>
		/// Copies every control's current state into a new ForwardingOptions, then persists it with
		/// SaveSettings. Each include/exclude pair is saved as two separate flags, and both may be
		/// false.
		/// </summary>
		private void SaveUserSettings()
		{
			ForwardingOptions forwardingOption = new ForwardingOptions();
			forwardingOption.SenderAddressFilterEnabled =  this.cbSendAddressFilterEnabled.Checked;
			forwardingOption.SubjectWordsFilterEnabled = this.cbSubjectWordsFilterEnabled.Checked ;  
			forwardingOption.BodyWordsFilteredEnabled = this.cbBodyWordsFilteredEnabled.Checked; 
			forwardingOption.SenderAddressNegativeFilterEnabled = this.cbSendAddressNegativeFilterEnabled.Checked;  
			forwardingOption.SubjectWordsNegativeFilterEnabled = this.cbSubjectWordsNegativeFilterEnabled.Checked;  
			forwardingOption.BodyWordsNegativeFilterEnabled = this.cbBodyWordsNegativeFilterEnabled.Checked;  

			forwardingOption.EmailAddressFilterWords = ListBoxItemsToStringArray(this.lstEmailAddress);
			forwardingOption.SubjectFilterWords = ListBoxItemsToStringArray(this.lstSubject);
			forwardingOption.BodyFilterWords = ListBoxItemsToStringArray(this.lstBody);

			forwardingOption.ForwardFullBody = this.rdoForwardFullBody.Checked;
			forwardingOption.ForwardPartOfBody = this.rdoForwardPartOfBody.Checked;
			// Stored as the raw text. The key filter admits only digits and backspace, but the
			// value can still be empty.
			forwardingOption.NumberOfBodyCharactersToSend = this.txtNumberOfCharacters.Text;
			
			forwardingOption.SaveSettings();
			forwardingOption = null;
		}

		/// <summary>
		/// Each item is cast to string. Items only ever come from text boxes or from the string
		/// arrays loaded in InitializeDisplay, so the cast holds. An empty list yields a
		/// zero-length array.
		/// </summary>
		private string[] ListBoxItemsToStringArray(System.Windows.Forms.ListBox listBox)
		{
			string[] strArray = new string[listBox.Items.Count];
			for(int i=0; i < strArray.Length; i++)
				strArray[i] = (string)listBox.Items[i];

			return strArray;
		}

		/// <summary>
		/// Maps true to "1" and false to "0".
		/// </summary>
		private string BoolToStringInt(bool input)
		{
			string returnValue = "0";
			if (input)
				returnValue = "1";
			else
				returnValue = "0";


			return returnValue;
		}

		/// <summary>
		/// Only the exact string "1" gives true; any other value, including null, gives false.
		/// </summary>
		private bool StringIntToBool(string input)
		{
			bool returnValue;
			if (input == "1")
				returnValue = true;
			else
				returnValue = false;

			return returnValue;
		}

		private void CustomForwardingRules_Load(object sender, System.EventArgs e)
		{
			InitializeDisplay();
		}

		/// <summary>
		/// Each assignment fires the matching CheckedChanged handler. If both flags of a pair were
		/// stored as true, the exclude box is set second and clears the include box, so only the
		/// exclude box stays checked.
		/// </summary>
		private void InitializeDisplay()
		{
			ForwardingOptions forwardingOption = new ForwardingOptions();
			this.cbSendAddressFilterEnabled.Checked = forwardingOption.SenderAddressFilterEnabled;
			this.cbSubjectWordsFilterEnabled.Checked = forwardingOption.SubjectWordsFilterEnabled;
			this.cbBodyWordsFilteredEnabled.Checked = forwardingOption.BodyWordsFilteredEnabled;
			this.cbSendAddressNegativeFilterEnabled.Checked = forwardingOption.SenderAddressNegativeFilterEnabled;
			this.cbSubjectWordsNegativeFilterEnabled.Checked = forwardingOption.SubjectWordsNegativeFilterEnabled;  
			this.cbBodyWordsNegativeFilterEnabled.Checked = forwardingOption.BodyWordsNegativeFilterEnabled;
			this.rdoForwardFullBody.Checked = forwardingOption.ForwardFullBody;
			this.rdoForwardPartOfBody.Checked = forwardingOption.ForwardPartOfBody;
		
			// Runs once per form load on lists that the designer leaves empty, so the stored words
			// are not doubled.
			this.lstEmailAddress.Items.AddRange(forwardingOption.EmailAddressFilterWords);
			this.lstSubject.Items.AddRange(forwardingOption.SubjectFilterWords);
			this.lstBody.Items.AddRange(forwardingOption.BodyFilterWords) ;
			this.txtNumberOfCharacters.Text = forwardingOption.NumberOfBodyCharactersToSend;
		
			// The designer leaves the count box disabled, so it has to be re-enabled here when
			// part-of-body was stored.
			if (this.rdoForwardPartOfBody.Checked)
				this.txtNumberOfCharacters.Enabled = true;
		
			forwardingOption = null;							
		}

		/// <summary>
		/// Checking include clears exclude. That fires the other handler with Checked false, which
		/// does nothing, so the two handlers do not loop.
		/// </summary>
		private void cbSendAddressFilterEnabled_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.cbSendAddressFilterEnabled.Checked)
				this.cbSendAddressNegativeFilterEnabled.Checked = false;
		}

		/// <summary>
		/// Mirror of the include handler: checking exclude clears include, and unchecking either
		/// leaves both off.
		/// </summary>
		private void cbSendAddressNegativeFilterEnabled_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.cbSendAddressNegativeFilterEnabled.Checked)
				this.cbSendAddressFilterEnabled.Checked = false;
		}

		private void cbSubjectWordsFilterEnabled_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.cbSubjectWordsFilterEnabled.Checked)
				this.cbSubjectWordsNegativeFilterEnabled.Checked = false;
		}

		private void cbSubjectWordsNegativeFilterEnabled_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.cbSubjectWordsNegativeFilterEnabled.Checked)
				this.cbSubjectWordsFilterEnabled.Checked = false;
		}

		private void cbBodyWordsFilteredEnabled_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.cbBodyWordsFilteredEnabled.Checked)
				this.cbBodyWordsNegativeFilterEnabled.Checked = false;
		}

		private void cbBodyWordsNegativeFilterEnabled_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.cbBodyWordsNegativeFilterEnabled.Checked)
				this.cbBodyWordsFilteredEnabled.Checked = false;
		
		}

		/// <summary>
		/// Accepts backspace and the digits 0 to 9. Any other typed key is marked handled,
		/// so it never reaches the box; for example, typing "1a5" leaves "15".
		/// </summary>
		private void txtNumberOfCharacters_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if(e.KeyChar == (char)Keys.Back)
				return;
			
			switch(e.KeyChar)
			{
				case '0':
					break;
				case '1':
					break;
				case '2':
					break;
				case '3':
					break;
				case '4':
					break;
				case '5':
					break;
				case '6':
					break;
				case '7':
					break;
				case '8':
					break;
				case '9':
					break;
				default:
					e.Handled = true;
					break;
			}
		}

		/// <summary>
		/// Unchecking either radio button forces its partner on, so the pair is never both off.
		/// Setting the partner's Checked raises the partner's own handler whenever its state
		/// changes.
		/// </summary>
		private void rdoForwardFullBody_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.rdoForwardFullBody.Checked)
			{
				this.rdoForwardPartOfBody.Checked = false;
				this.txtNumberOfCharacters.Enabled = false;
				return;
			}
			else
			{
				this.rdoForwardPartOfBody.Checked = true;
				this.txtNumberOfCharacters.Enabled = false;
				return;

			}
		}

		/// <summary>
		/// The count box is enabled only on this branch, when part-of-body becomes checked; the
		/// full-body branch disables it.
		/// </summary>
		private void rdoForwardPartOfBody_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.rdoForwardPartOfBody.Checked)
			{
				this.rdoForwardFullBody.Checked = false;
				this.txtNumberOfCharacters.Enabled = true;
				return;
			}
			else
			{
				this.rdoForwardFullBody.Checked = true;
				this.txtNumberOfCharacters.Enabled = false;
				return;

			}
		}
	}
}
