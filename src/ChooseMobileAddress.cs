/*
 * Dialog that shows and edits where forwarded items go: a phone number and provider for a mobile
 * address, and a plain e-mail address, each with its own enable box. On load it fills the controls
 * from registry values whose names start with the feature string passed to the constructor. Save
 * validates, writes the values back under the same names and closes. The phone box holds bare
 * digits while being edited and shows a ten-digit number as (555) 123-4567 once focus leaves. The
 * test button builds an address from the current, unsaved phone digits and provider and sends one
 * message through EmailUtil.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace ReminderForwarding
{
	/// <summary>
	/// Summary description for ChooseMobileAddress.
	/// </summary>
	public class ChooseMobileAddress : System.Windows.Forms.Form
	{
		public static string m_appName = "Reminder Forwarding";
		public static string m_errorPrefix = "An error has occurred: ";
		private const string EMAIL_FORWARDING_FEATURE = "EmailForwarding";
		private const string APPOINTMENTS_FEATURE = "DailyAppointments";
		private const string REMINDER_FEATURE = "Reminders";
		
		private System.Windows.Forms.TextBox txtPhoneNumber;
		private System.Windows.Forms.ComboBox cboProvider;
		private System.Windows.Forms.TextBox txtEmailAddress;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.CheckBox cboUseMobilePhone;
		private System.Windows.Forms.CheckBox cboUseEmailAddress;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private ThisApplication m_applicationObject;
		/// <summary>
		/// Prefix for every registry name this form reads and writes; ForwardingOptions reads the
		/// same names under "EmailForwarding", so the form's choices reach it only when that string
		/// is passed in.
		/// </summary>
		private string m_Feature = "";

		private System.Windows.Forms.LabelWithDivider labelWithDivider1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.LabelWithDivider labelWithDivider2;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.LabelWithDivider labelWithDivider3;
		private System.Windows.Forms.Button cmdSendTest;
	
		public ChooseMobileAddress(ThisApplication applicationObject,
									string feature)
		{
			InitializeComponent();
			m_applicationObject = applicationObject;
			m_Feature = feature;
			

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
		private void InitializeComponent() {
   System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ChooseMobileAddress));
   this.cboUseMobilePhone = new System.Windows.Forms.CheckBox();
   this.txtPhoneNumber = new System.Windows.Forms.TextBox();
   this.cboProvider = new System.Windows.Forms.ComboBox();
   this.txtEmailAddress = new System.Windows.Forms.TextBox();
   this.cboUseEmailAddress = new System.Windows.Forms.CheckBox();
   this.button1 = new System.Windows.Forms.Button();
   this.button2 = new System.Windows.Forms.Button();
   this.labelWithDivider1 = new System.Windows.Forms.LabelWithDivider();
   this.pictureBox1 = new System.Windows.Forms.PictureBox();
   this.labelWithDivider2 = new System.Windows.Forms.LabelWithDivider();
   this.pictureBox2 = new System.Windows.Forms.PictureBox();
   this.labelWithDivider3 = new System.Windows.Forms.LabelWithDivider();
   this.cmdSendTest = new System.Windows.Forms.Button();
   this.SuspendLayout();
   // 
   // cboUseMobilePhone
   // 
   this.cboUseMobilePhone.Location = new System.Drawing.Point(56, 40);
   this.cboUseMobilePhone.Name = "cboUseMobilePhone";
   this.cboUseMobilePhone.Size = new System.Drawing.Size(72, 16);
   this.cboUseMobilePhone.TabIndex = 1;
   this.cboUseMobilePhone.Text = "Enable";
   // 
   // txtPhoneNumber
   // 
   this.txtPhoneNumber.Location = new System.Drawing.Point(128, 64);
   this.txtPhoneNumber.Name = "txtPhoneNumber";
   this.txtPhoneNumber.Size = new System.Drawing.Size(176, 20);
   this.txtPhoneNumber.TabIndex = 3;
   this.txtPhoneNumber.Text = "Phone Number";
   this.txtPhoneNumber.Leave += new System.EventHandler(this.txtPhoneNumber_Leave);
   this.txtPhoneNumber.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPhoneNumber_KeyPress);
   this.txtPhoneNumber.Enter += new System.EventHandler(this.txtPhoneNumber_Enter);
   // 
   // cboProvider
   // 
   this.cboProvider.Items.AddRange(new object[] {
					"AT&T",
					"AllTel",
					"Arch",
					"Cingular",
					"MetroCall",
					"NexTel",
					"Quest",
					"SBC",
					"Sprint",
					"SunCom",
					"Telus Mobility",
					"TMobile",
					"Verizon",
					"VoiceStream",
					"WebLinK"});
   this.cboProvider.Location = new System.Drawing.Point(128, 40);
   this.cboProvider.Name = "cboProvider";
   this.cboProvider.Size = new System.Drawing.Size(176, 21);
   this.cboProvider.TabIndex = 2;
   this.cboProvider.Text = "Choose Mobile Provider";
   this.cboProvider.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cboProvider_KeyPress);
   // 
   // txtEmailAddress
   // 
   this.txtEmailAddress.Location = new System.Drawing.Point(16, 192);
   this.txtEmailAddress.Name = "txtEmailAddress";
   this.txtEmailAddress.Size = new System.Drawing.Size(296, 20);
   this.txtEmailAddress.TabIndex = 6;
   this.txtEmailAddress.Text = "";
   // 
   // cboUseEmailAddress
   // 
   this.cboUseEmailAddress.Location = new System.Drawing.Point(56, 160);
   this.cboUseEmailAddress.Name = "cboUseEmailAddress";
   this.cboUseEmailAddress.Size = new System.Drawing.Size(88, 16);
   this.cboUseEmailAddress.TabIndex = 5;
   this.cboUseEmailAddress.Text = "Enable";
   // 
   // button1
   // 
   this.button1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(244)), ((System.Byte)(245)), ((System.Byte)(253)));
   this.button1.Location = new System.Drawing.Point(152, 256);
   this.button1.Name = "button1";
   this.button1.TabIndex = 7;
   this.button1.Text = "&Save";
   this.button1.Click += new System.EventHandler(this.button1_Click);
   // 
   // button2
   // 
   this.button2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(244)), ((System.Byte)(245)), ((System.Byte)(253)));
   this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
   this.button2.Location = new System.Drawing.Point(232, 256);
   this.button2.Name = "button2";
   this.button2.TabIndex = 8;
   this.button2.Text = "&Cancel";
   this.button2.Click += new System.EventHandler(this.button2_Click);
   // 
   // labelWithDivider1
   // 
   this.labelWithDivider1.Location = new System.Drawing.Point(8, 16);
   this.labelWithDivider1.Name = "labelWithDivider1";
   this.labelWithDivider1.Size = new System.Drawing.Size(304, 23);
   this.labelWithDivider1.TabIndex = 0;
   this.labelWithDivider1.Text = "Mobile Phone or Device";
   // 
   // pictureBox1
   // 
   this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
   this.pictureBox1.Location = new System.Drawing.Point(8, 152);
   this.pictureBox1.Name = "pictureBox1";
   this.pictureBox1.Size = new System.Drawing.Size(32, 32);
   this.pictureBox1.TabIndex = 18;
   this.pictureBox1.TabStop = false;
   // 
   // labelWithDivider2
   // 
   this.labelWithDivider2.Location = new System.Drawing.Point(8, 128);
   this.labelWithDivider2.Name = "labelWithDivider2";
   this.labelWithDivider2.Size = new System.Drawing.Size(304, 23);
   this.labelWithDivider2.TabIndex = 19;
   this.labelWithDivider2.Text = "E-mail Address";
   // 
   // pictureBox2
   // 
   this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
   this.pictureBox2.Location = new System.Drawing.Point(8, 40);
   this.pictureBox2.Name = "pictureBox2";
   this.pictureBox2.Size = new System.Drawing.Size(32, 32);
   this.pictureBox2.TabIndex = 20;
   this.pictureBox2.TabStop = false;
   // 
   // labelWithDivider3
   // 
   this.labelWithDivider3.Location = new System.Drawing.Point(0, 240);
   this.labelWithDivider3.Name = "labelWithDivider3";
   this.labelWithDivider3.Size = new System.Drawing.Size(320, 16);
   this.labelWithDivider3.TabIndex = 21;
   // 
   // cmdSendTest
   // 
   this.cmdSendTest.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(244)), ((System.Byte)(245)), ((System.Byte)(253)));
   this.cmdSendTest.Location = new System.Drawing.Point(128, 96);
   this.cmdSendTest.Name = "cmdSendTest";
   this.cmdSendTest.Size = new System.Drawing.Size(176, 23);
   this.cmdSendTest.TabIndex = 4;
   this.cmdSendTest.Text = "Send &Test Message";
   this.cmdSendTest.Click += new System.EventHandler(this.cmdSendTest_Click);
   // 
   // ChooseMobileAddress
   // 
   this.AcceptButton = this.button1;
   this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
   this.BackColor = System.Drawing.SystemColors.Control;
   this.CancelButton = this.button2;
   this.ClientSize = new System.Drawing.Size(322, 288);
   this.Controls.Add(this.cmdSendTest);
   this.Controls.Add(this.labelWithDivider3);
   this.Controls.Add(this.pictureBox2);
   this.Controls.Add(this.labelWithDivider2);
   this.Controls.Add(this.pictureBox1);
   this.Controls.Add(this.labelWithDivider1);
   this.Controls.Add(this.button2);
   this.Controls.Add(this.button1);
   this.Controls.Add(this.txtPhoneNumber);
   this.Controls.Add(this.cboUseMobilePhone);
   this.Controls.Add(this.cboProvider);
   this.Controls.Add(this.txtEmailAddress);
   this.Controls.Add(this.cboUseEmailAddress);
   this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
   this.MinimizeBox = false;
   this.Name = "ChooseMobileAddress";
   this.ShowInTaskbar = false;
   this.Text = "Choose a phone or email address";
   this.Load += new System.EventHandler(this.ChooseMobileAddress_Load);
   this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// When validation fails the dialog stays open, with focus on the field named in the last
		/// message shown.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			if (ValidateUserSettings())
			{
				SaveUserSettings();
				this.Close();
			}
		}

		/// <summary>
		/// Each value is written as soon as it is read from its control; a write that fails shows
		/// its own message box, and the remaining writes still run.
		/// </summary>
		private void SaveUserSettings()
		{
			// E-mail Address
			string email = txtEmailAddress.Text.Trim();
			SettingsUtil.setUserPreference(m_Feature + "_" + "email_address", email);
			string useEmail = "";
			if (cboUseEmailAddress.Checked)
			{
				useEmail = "1";
			}
			else
			{
				useEmail = "0";
			}
			SettingsUtil.setUserPreference(m_Feature + "_" + "use_email_address", useEmail);

			// Mobile Phone or Device
			string useMobileDevice = "";
			if (cboUseMobilePhone.Checked)
			{
				useMobileDevice = "1";
			}
			else
			{
				useMobileDevice = "0";
			}
			SettingsUtil.setUserPreference(m_Feature + "_" + "use_mobile_device", useMobileDevice);

			string mobileEmailSuffix = "";
			//get the emailsuffix of the selected provider
			mobileEmailSuffix = Provider.GetEmailSuffixFromProviderName(cboProvider.Text);
			// Stored whether or not the mobile box is checked; InitializeDisplay maps it back to a
			// list item through Provider.GetProviderNameFromEmailSuffix.
			SettingsUtil.setUserPreference(m_Feature + "_" + "mobile_email_suffix", mobileEmailSuffix);

			// Mobile number
			string number = "";
			// The placeholder "Phone Number" contains no digits and is saved as an empty number,
			// while an empty box skips the write and keeps the earlier number.
			if (txtPhoneNumber.Text.Length > 0)
			{
				number = GetNumbersFromString(txtPhoneNumber.Text);
				// For this one list entry a leading 1 is added, so 5551234567 is saved as
				// 15551234567; InitializeDisplay strips a leading digit from 11-digit numbers only
				// for one specific stored suffix.
				if (cboProvider.Text == "AT&T" && number.Length > 0)
				{
					number = "1" + number;
				}
				SettingsUtil.setUserPreference(m_Feature + "_" + "phone_number", number);
			}
		}

		private bool ValidateUserSettings()
		{
			// Both checks always run, so an enabled phone with no provider plus a bad e-mail shows
			// two messages, and focus ends on the e-mail box.
			bool continueSaving = true;
			string emailAddress = txtEmailAddress.Text.Trim();
			string phoneNumber = txtPhoneNumber.Text.Trim();
			string provider = cboProvider.Text.Trim();

			if ( cboUseMobilePhone.Checked )
			{
				// Only the untouched placeholder counts as missing; any other text, including a
				// partial number, passes.
				if (phoneNumber == "Phone Number")
				{
					continueSaving = false;
					MessageBox.Show("You have not entered your mobile phone number." 
						+ System.Environment.NewLine
						+"If you would like to receive your missed reminders on your mobile phone, you must enter your mobile phone number." , m_appName + " Missing Information", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					txtPhoneNumber.Focus();
				}
				else if (provider == "Choose Mobile Provider")
				{
					continueSaving = false;
					MessageBox.Show("You have not selected your mobile provider." 
						+ System.Environment.NewLine
						+"If you would like to receive your missed reminders on your mobile phone, you must select your mobile provider." , m_appName + " Missing Information", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					cboProvider.Focus();
				}
			}
			if (cboUseEmailAddress.Checked)
			{
				// Needs at least two characters with the first @ past position 0: "a@" passes,
				// while "@b.c" and "ab" fail.
				if (emailAddress.Length < 2 || emailAddress.IndexOf("@") < 1)
				{
					continueSaving = false;
					MessageBox.Show("You have not entered a valid email address." 
						+ System.Environment.NewLine
						+"If you would like to receive your missed reminders via email, you must enter a valid email address." , m_appName + " Missing Information", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					txtEmailAddress.Focus();
				}
			}
			return continueSaving;
		}

		private void ChooseMobileAddress_Load(object sender, System.EventArgs e)
		{
			InitializeDisplay();
		}
		/// <summary>
		/// Keeps only characters for which Char.IsDigit is true, so "(555) 123-4567" becomes
		/// "5551234567".
		/// </summary>
		private string GetNumbersFromString(string phoneString)
		{
			string phoneNumber = "";
			for (int i=0;i< phoneString.Length;i++)
			{
				if (Char.IsDigit(phoneString[i]))
				{
					phoneNumber = phoneNumber + phoneString[i];
				}
			}
			return phoneNumber;
		}

		private void txtPhoneNumber_Leave(object sender, System.EventArgs e)
		{
			// KeyPress admits only digits, so ten characters here normally means a bare ten-digit
			// number; formatting it gives 14 characters, the length Enter and the next branch
			// treat as already formatted.
			if (txtPhoneNumber.Text.Length == 10) //format to a US phone number
			{
				string phoneNumber = GetUSPhoneFormat(txtPhoneNumber.Text);
				txtPhoneNumber.Text = phoneNumber;
			}
			else if (txtPhoneNumber.Text.Length != 14) // check to see if it is formatted, if not, make it Phone Number
			{
				// Any other length, such as an 11-digit number, is reduced to its digits and left
				// unformatted; if no digits remain, the placeholder returns.
				string phoneNumber  = txtPhoneNumber.Text;
				phoneNumber = GetNumbersFromString(phoneNumber);
				if ( phoneNumber.Trim().Length == 0 )
				{
					phoneNumber ="Phone Number";
				}
				txtPhoneNumber.Text = phoneNumber;
			}



		}

		private void txtPhoneNumber_Enter(object sender, System.EventArgs e)
		{
			// Undoes the Leave formatting so the user edits plain digits; the placeholder has no
			// digits, so the box clears.
			if ( txtPhoneNumber.Text.Length == 14 || txtPhoneNumber.Text == "Phone Number")
			{
				string phoneNumber  = txtPhoneNumber.Text;
				phoneNumber = GetNumbersFromString(phoneNumber);
				txtPhoneNumber.Text = phoneNumber;
			}


		}

		private void txtPhoneNumber_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			//allow backspace
			if (e.KeyChar == (char)Keys.Back)  
			{
				return;
			}
			//allow numbers
			switch (e.KeyChar)
			{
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
				
				case '0':
					break;

				// Every key except the ten digits and Backspace is swallowed; Leave and
				// SaveUserSettings still strip non-digits from whatever text the box holds.
				default:
					e.Handled = true;
					break;

			}
		}


		private void cboProvider_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Swallowing every key keeps the combo text equal to a list item or its initial
			// prompt, the string ValidateUserSettings compares against.
			e.Handled = true;
		}

		private string GetUSPhoneFormat(string input)
		{

			// "5551234567" becomes "(555) 123-4567", 14 characters; input of any other length is
			// returned unchanged.
			if (input.Length == 10)
			{
				string[] output =
					{"(",
					input.Substring(0,3),
					") ",
					input.Substring(3,3),
					"-",
					input.Substring(6,4)};
				return string.Concat(output);
			}
			else
			{
				return input;
			}
		}

		private void InitializeDisplay()
		{

			// E-mail Address
			txtEmailAddress.Text = SettingsUtil.getUserPreference(m_Feature + "_" + "email_address");
			string useEmail = SettingsUtil.getUserPreference(m_Feature + "_" + "use_email_address");
			if (useEmail == "1")
			{
				cboUseEmailAddress.Checked = true;
			}
			else
			{
				cboUseEmailAddress.Checked = false;
			}
			//Mobile Phone or Device
			string useMobileDevice = SettingsUtil.getUserPreference(m_Feature + "_" + "use_mobile_device");
			if (useMobileDevice == "1")
			{
				cboUseMobilePhone.Checked = true;
			}
			else
			{
				cboUseMobilePhone.Checked = false;
			}

			//Provider
			string provider = "";
			// The raw suffix is kept in this variable for the 11-digit check below as well as
			// being mapped to a list item.
			provider = SettingsUtil.getUserPreference(m_Feature + "_" + "mobile_email_suffix");
			cboProvider.SelectedItem = Provider.GetProviderNameFromEmailSuffix(provider);
			
			//Number
			string number = "";
			number = SettingsUtil.getUserPreference(m_Feature + "_" + "phone_number"); 
			//strip the 1 from mmode.com numbers
			if (number.Length == 11 && provider == "@mmode.com") //11 means, has the 1 at the front
			{
				number = number.Substring(1,10);
			}
			if (number.Length < 1)
			{
				number = "Phone Number";
			}
			else
			{
				// Only ten digits are formatted; any other length, including an 11-digit number
				// stored with another suffix, is shown as stored.
				if (number.Length == 10) //format to a US phone number
				{
					number =  GetUSPhoneFormat(number);
				}
			}
			txtPhoneNumber.Text = number.Trim();
		}

		/// <summary>
		/// Closes without writing anything; this button is also the form's CancelButton, so Esc
		/// does the same.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void cmdSendTest_Click(object sender, System.EventArgs e)
		{
			string emailAddress = "";
			try
			{
				// Uses the box and combo as they stand, with no validation or saving; the address
				// is the box's digits followed by the value Provider.GetEmailSuffixFromProviderName
				// returns for the combo text, with no leading 1 added. A box with no digits, such as
				// the placeholder, gets the error message instead.
				if (GetNumbersFromString(txtPhoneNumber.Text.Trim()).Length > 0)
				{
					//first get the string in ########### format
					emailAddress = GetNumbersFromString(txtPhoneNumber.Text.Trim());
					//Get the email Suffix
					emailAddress = emailAddress + Provider.GetEmailSuffixFromProviderName(cboProvider.Text);
					//Send the mail
					EmailUtil emailutil = new EmailUtil(m_applicationObject.Application);
					emailutil.SendMail("Reminder Forwarding Test", "Your test was successful!", emailAddress);
					emailutil.Dispose();
					emailutil = null;
					MessageBox.Show("A test message has been sent to your address." 
						+ System.Environment.NewLine + "Please check your mobile device or email to ensure that you received it." , m_appName);
				}
				else
				{
					MessageBox.Show("An error has occurred.", m_appName);
				}

			}
			catch(Exception ex)
			{
				// An exception from building the address or from EmailUtil ends here, and the
				// message shows the full exception text.
				MessageBox.Show("An error has occurred: " + ex.ToString());
			}
		}
	}
}
