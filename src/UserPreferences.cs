/*
 * The settings dialog, opened from the toolbar button and after a user registers. It shows and
 * edits the three features: resending unanswered reminders, the daily appointment list and e-mail
 * forwarding, and opens ChooseMobileAddress for each feature's addresses and CustomForwardingRules
 * for the forwarding filters. The Load handler fills the controls from new option objects. Save
 * builds new option objects at that moment, so the addresses and rules the other two dialogs have
 * just stored are kept, sets this dialog's values on them and saves them; Cancel stores nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ReminderForwarding
{
    /// <summary>
    /// InitializeDisplay runs once, at Load, and reads the ReminderOptions, DailyAppointmentOptions
    /// and ForwardingOptions values into the controls. Save runs SaveUserSettings and then closes.
    /// Cancel only closes. The three address buttons share ShowAddressDialog and differ only in the
    /// feature name they pass. The rules button passes this form's AppMode field to
    /// CustomForwardingRules. Both child dialogs are shown modally over this form and disposed as
    /// soon as they close, so whatever they store is in place before Save reads it.
    /// </summary>
    public class UserPreferences : System.Windows.Forms.Form
    {
        private const string EMAIL_FORWARDING_FEATURE = "EmailForwarding";
        private const string APPOINTMENTS_FEATURE = "DailyAppointments";
        /// <summary>
        /// The same string ReminderOptions uses for its "Reminders_" keys. ChooseMobileAddress
        /// receives it as the feature name, so the two must stay equal for the reminder address to
        /// be found.
        /// </summary>
        private const string REMINDER_FEATURE = "Reminders";

        private System.Windows.Forms.LabelWithDivider labelWithDivider1;
        private System.Windows.Forms.CheckBox cbRemindersEnabled;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox cbSendAppointmentReminders;
        private System.Windows.Forms.CheckBox cbSendRecurringAppointments;
        private System.Windows.Forms.CheckBox cbSendTaskReminders;
        private System.Windows.Forms.CheckBox cbSendEmailFollowUpReminders;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtTimeout;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox cbReminderSendSubject;
        private System.Windows.Forms.CheckBox cbReminderSendStartTime;
        private System.Windows.Forms.CheckBox cbReminderSendEndTime;
        private System.Windows.Forms.CheckBox cbReminderSendLocation;
        private System.Windows.Forms.CheckBox cbReminderSendBody;
        private System.Windows.Forms.Button cmdReminderAddress;
        private System.Windows.Forms.LabelWithDivider labelWithDivider2;
        private System.Windows.Forms.CheckBox cbDailyAppointmentsEnabled;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.DateTimePicker dtpSendTime;
        private System.Windows.Forms.RadioButton rdoSameDay;
        private System.Windows.Forms.RadioButton rdoNextDay;
        private System.Windows.Forms.CheckBox cbDailyRecurringAppointments;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox cbDailySendSubject;
        private System.Windows.Forms.CheckBox cbDailySendStartTime;
        private System.Windows.Forms.CheckBox cbDailySendEndTime;
        private System.Windows.Forms.CheckBox cbDailySendLocation;
        private System.Windows.Forms.CheckBox cbDailySendBody;
        private System.Windows.Forms.Button cmdDailyAppointmentsAddress;
        private System.Windows.Forms.LabelWithDivider labelWithDivider3;
        private System.Windows.Forms.CheckBox cbForwardingEnabled;
        private System.Windows.Forms.CheckBox cbTimeSpanEnabled;
        private System.Windows.Forms.DateTimePicker dtpStartingTimeSpan;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.DateTimePicker dtpEndingTimeSpan;
        private System.Windows.Forms.Button cmdForwardingAddress;
        private System.Windows.Forms.Button cmdForwardingRules;
        private System.Windows.Forms.LabelWithDivider labelWithDivider4;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Used only to pass to ChooseMobileAddress.
        /// </summary>
        private ThisApplication m_applicationObject;
        /// <summary>
        /// A copy of the add-in's licence state, handed on to CustomForwardingRules.
        /// </summary>
        private AppMode m_appMode;

        public UserPreferences(ThisApplication applicationObject, ref AppMode appMode)
        {
            InitializeComponent();
            m_applicationObject = applicationObject;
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
            this.labelWithDivider1 = new System.Windows.Forms.LabelWithDivider();
            this.cbRemindersEnabled = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbSendAppointmentReminders = new System.Windows.Forms.CheckBox();
            this.cbSendRecurringAppointments = new System.Windows.Forms.CheckBox();
            this.cbSendTaskReminders = new System.Windows.Forms.CheckBox();
            this.cbSendEmailFollowUpReminders = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtTimeout = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbReminderSendSubject = new System.Windows.Forms.CheckBox();
            this.cbReminderSendStartTime = new System.Windows.Forms.CheckBox();
            this.cbReminderSendEndTime = new System.Windows.Forms.CheckBox();
            this.cbReminderSendLocation = new System.Windows.Forms.CheckBox();
            this.cbReminderSendBody = new System.Windows.Forms.CheckBox();
            this.cmdReminderAddress = new System.Windows.Forms.Button();
            this.labelWithDivider2 = new System.Windows.Forms.LabelWithDivider();
            this.cbDailyAppointmentsEnabled = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.dtpSendTime = new System.Windows.Forms.DateTimePicker();
            this.rdoSameDay = new System.Windows.Forms.RadioButton();
            this.rdoNextDay = new System.Windows.Forms.RadioButton();
            this.cbDailyRecurringAppointments = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cbDailySendSubject = new System.Windows.Forms.CheckBox();
            this.cbDailySendStartTime = new System.Windows.Forms.CheckBox();
            this.cbDailySendEndTime = new System.Windows.Forms.CheckBox();
            this.cbDailySendLocation = new System.Windows.Forms.CheckBox();
            this.cbDailySendBody = new System.Windows.Forms.CheckBox();
            this.cmdDailyAppointmentsAddress = new System.Windows.Forms.Button();
            this.labelWithDivider3 = new System.Windows.Forms.LabelWithDivider();
            this.cbForwardingEnabled = new System.Windows.Forms.CheckBox();
            this.cbTimeSpanEnabled = new System.Windows.Forms.CheckBox();
            this.dtpStartingTimeSpan = new System.Windows.Forms.DateTimePicker();
            this.label6 = new System.Windows.Forms.Label();
            this.dtpEndingTimeSpan = new System.Windows.Forms.DateTimePicker();
            this.cmdForwardingAddress = new System.Windows.Forms.Button();
            this.cmdForwardingRules = new System.Windows.Forms.Button();
            this.labelWithDivider4 = new System.Windows.Forms.LabelWithDivider();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelWithDivider1
            // 
            this.labelWithDivider1.Location = new System.Drawing.Point(8, 8);
            this.labelWithDivider1.Name = "labelWithDivider1";
            this.labelWithDivider1.Size = new System.Drawing.Size(432, 16);
            this.labelWithDivider1.TabIndex = 0;
            this.labelWithDivider1.Text = "Reminders";
            // 
            // cbRemindersEnabled
            // 
            this.cbRemindersEnabled.Location = new System.Drawing.Point(16, 32);
            this.cbRemindersEnabled.Name = "cbRemindersEnabled";
            this.cbRemindersEnabled.Size = new System.Drawing.Size(416, 16);
            this.cbRemindersEnabled.TabIndex = 1;
            this.cbRemindersEnabled.Text = "Resend reminders that I leave unanswered";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(32, 56);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(96, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "Resend reminders of:";
            // 
            // cbSendAppointmentReminders
            // 
            this.cbSendAppointmentReminders.Location = new System.Drawing.Point(136, 56);
            this.cbSendAppointmentReminders.Name = "cbSendAppointmentReminders";
            this.cbSendAppointmentReminders.Size = new System.Drawing.Size(112, 16);
            this.cbSendAppointmentReminders.TabIndex = 3;
            this.cbSendAppointmentReminders.Text = "Appointments";
            // 
            // cbSendRecurringAppointments
            // 
            this.cbSendRecurringAppointments.Location = new System.Drawing.Point(256, 56);
            this.cbSendRecurringAppointments.Name = "cbSendRecurringAppointments";
            this.cbSendRecurringAppointments.Size = new System.Drawing.Size(176, 16);
            this.cbSendRecurringAppointments.TabIndex = 4;
            this.cbSendRecurringAppointments.Text = "Recurring appointments";
            // 
            // cbSendTaskReminders
            // 
            this.cbSendTaskReminders.Location = new System.Drawing.Point(136, 76);
            this.cbSendTaskReminders.Name = "cbSendTaskReminders";
            this.cbSendTaskReminders.Size = new System.Drawing.Size(112, 16);
            this.cbSendTaskReminders.TabIndex = 5;
            this.cbSendTaskReminders.Text = "Tasks";
            // 
            // cbSendEmailFollowUpReminders
            // 
            this.cbSendEmailFollowUpReminders.Location = new System.Drawing.Point(256, 76);
            this.cbSendEmailFollowUpReminders.Name = "cbSendEmailFollowUpReminders";
            this.cbSendEmailFollowUpReminders.Size = new System.Drawing.Size(176, 16);
            this.cbSendEmailFollowUpReminders.TabIndex = 6;
            this.cbSendEmailFollowUpReminders.Text = "E-mail flagged for follow up";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(32, 102);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(96, 16);
            this.label2.TabIndex = 7;
            this.label2.Text = "After (seconds):";
            // 
            // txtTimeout
            // 
            this.txtTimeout.Location = new System.Drawing.Point(136, 100);
            this.txtTimeout.Name = "txtTimeout";
            this.txtTimeout.Size = new System.Drawing.Size(64, 20);
            this.txtTimeout.TabIndex = 8;
            this.txtTimeout.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtTimeout_KeyPress);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(32, 128);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(96, 16);
            this.label3.TabIndex = 9;
            this.label3.Text = "Send:";
            // 
            // cbReminderSendSubject
            // 
            this.cbReminderSendSubject.Location = new System.Drawing.Point(136, 128);
            this.cbReminderSendSubject.Name = "cbReminderSendSubject";
            this.cbReminderSendSubject.Size = new System.Drawing.Size(96, 16);
            this.cbReminderSendSubject.TabIndex = 10;
            this.cbReminderSendSubject.Text = "Subject";
            // 
            // cbReminderSendStartTime
            // 
            this.cbReminderSendStartTime.Location = new System.Drawing.Point(236, 128);
            this.cbReminderSendStartTime.Name = "cbReminderSendStartTime";
            this.cbReminderSendStartTime.Size = new System.Drawing.Size(96, 16);
            this.cbReminderSendStartTime.TabIndex = 11;
            this.cbReminderSendStartTime.Text = "Start time";
            // 
            // cbReminderSendEndTime
            // 
            this.cbReminderSendEndTime.Location = new System.Drawing.Point(336, 128);
            this.cbReminderSendEndTime.Name = "cbReminderSendEndTime";
            this.cbReminderSendEndTime.Size = new System.Drawing.Size(96, 16);
            this.cbReminderSendEndTime.TabIndex = 12;
            this.cbReminderSendEndTime.Text = "End time";
            // 
            // cbReminderSendLocation
            // 
            this.cbReminderSendLocation.Location = new System.Drawing.Point(136, 148);
            this.cbReminderSendLocation.Name = "cbReminderSendLocation";
            this.cbReminderSendLocation.Size = new System.Drawing.Size(96, 16);
            this.cbReminderSendLocation.TabIndex = 13;
            this.cbReminderSendLocation.Text = "Location";
            // 
            // cbReminderSendBody
            // 
            this.cbReminderSendBody.Location = new System.Drawing.Point(236, 148);
            this.cbReminderSendBody.Name = "cbReminderSendBody";
            this.cbReminderSendBody.Size = new System.Drawing.Size(96, 16);
            this.cbReminderSendBody.TabIndex = 14;
            this.cbReminderSendBody.Text = "Body";
            // 
            // cmdReminderAddress
            // 
            this.cmdReminderAddress.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(244)), ((System.Byte)(245)), ((System.Byte)(253)));
            this.cmdReminderAddress.Location = new System.Drawing.Point(136, 172);
            this.cmdReminderAddress.Name = "cmdReminderAddress";
            this.cmdReminderAddress.Size = new System.Drawing.Size(176, 23);
            this.cmdReminderAddress.TabIndex = 15;
            this.cmdReminderAddress.Text = "Choose a phone or e-mail &address";
            this.cmdReminderAddress.Click += new System.EventHandler(this.cmdReminderAddress_Click);
            // 
            // labelWithDivider2
            // 
            this.labelWithDivider2.Location = new System.Drawing.Point(8, 208);
            this.labelWithDivider2.Name = "labelWithDivider2";
            this.labelWithDivider2.Size = new System.Drawing.Size(432, 16);
            this.labelWithDivider2.TabIndex = 16;
            this.labelWithDivider2.Text = "Daily Appointments";
            // 
            // cbDailyAppointmentsEnabled
            // 
            this.cbDailyAppointmentsEnabled.Location = new System.Drawing.Point(16, 232);
            this.cbDailyAppointmentsEnabled.Name = "cbDailyAppointmentsEnabled";
            this.cbDailyAppointmentsEnabled.Size = new System.Drawing.Size(416, 16);
            this.cbDailyAppointmentsEnabled.TabIndex = 17;
            this.cbDailyAppointmentsEnabled.Text = "Mail me a list of my appointments every day";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(32, 258);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(96, 16);
            this.label4.TabIndex = 18;
            this.label4.Text = "Send at:";
            // 
            // dtpSendTime
            // 
            this.dtpSendTime.Location = new System.Drawing.Point(136, 256);
            this.dtpSendTime.Name = "dtpSendTime";
            this.dtpSendTime.Size = new System.Drawing.Size(96, 20);
            this.dtpSendTime.TabIndex = 19;
            this.dtpSendTime.CustomFormat = "h:mm tt";
            this.dtpSendTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpSendTime.ShowUpDown = true;
            // 
            // rdoSameDay
            // 
            this.rdoSameDay.Location = new System.Drawing.Point(136, 282);
            this.rdoSameDay.Name = "rdoSameDay";
            this.rdoSameDay.Size = new System.Drawing.Size(136, 16);
            this.rdoSameDay.TabIndex = 20;
            this.rdoSameDay.Text = "Today's appointments";
            this.rdoSameDay.Checked = true;
            // 
            // rdoNextDay
            // 
            this.rdoNextDay.Location = new System.Drawing.Point(280, 282);
            this.rdoNextDay.Name = "rdoNextDay";
            this.rdoNextDay.Size = new System.Drawing.Size(152, 16);
            this.rdoNextDay.TabIndex = 21;
            this.rdoNextDay.Text = "Tomorrow's appointments";
            // 
            // cbDailyRecurringAppointments
            // 
            this.cbDailyRecurringAppointments.Location = new System.Drawing.Point(136, 302);
            this.cbDailyRecurringAppointments.Name = "cbDailyRecurringAppointments";
            this.cbDailyRecurringAppointments.Size = new System.Drawing.Size(176, 16);
            this.cbDailyRecurringAppointments.TabIndex = 22;
            this.cbDailyRecurringAppointments.Text = "Recurring appointments";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(32, 328);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(96, 16);
            this.label5.TabIndex = 23;
            this.label5.Text = "Send:";
            // 
            // cbDailySendSubject
            // 
            this.cbDailySendSubject.Location = new System.Drawing.Point(136, 328);
            this.cbDailySendSubject.Name = "cbDailySendSubject";
            this.cbDailySendSubject.Size = new System.Drawing.Size(96, 16);
            this.cbDailySendSubject.TabIndex = 24;
            this.cbDailySendSubject.Text = "Subject";
            // 
            // cbDailySendStartTime
            // 
            this.cbDailySendStartTime.Location = new System.Drawing.Point(236, 328);
            this.cbDailySendStartTime.Name = "cbDailySendStartTime";
            this.cbDailySendStartTime.Size = new System.Drawing.Size(96, 16);
            this.cbDailySendStartTime.TabIndex = 25;
            this.cbDailySendStartTime.Text = "Start time";
            // 
            // cbDailySendEndTime
            // 
            this.cbDailySendEndTime.Location = new System.Drawing.Point(336, 328);
            this.cbDailySendEndTime.Name = "cbDailySendEndTime";
            this.cbDailySendEndTime.Size = new System.Drawing.Size(96, 16);
            this.cbDailySendEndTime.TabIndex = 26;
            this.cbDailySendEndTime.Text = "End time";
            // 
            // cbDailySendLocation
            // 
            this.cbDailySendLocation.Location = new System.Drawing.Point(136, 348);
            this.cbDailySendLocation.Name = "cbDailySendLocation";
            this.cbDailySendLocation.Size = new System.Drawing.Size(96, 16);
            this.cbDailySendLocation.TabIndex = 27;
            this.cbDailySendLocation.Text = "Location";
            // 
            // cbDailySendBody
            // 
            this.cbDailySendBody.Location = new System.Drawing.Point(236, 348);
            this.cbDailySendBody.Name = "cbDailySendBody";
            this.cbDailySendBody.Size = new System.Drawing.Size(96, 16);
            this.cbDailySendBody.TabIndex = 28;
            this.cbDailySendBody.Text = "Body";
            // 
            // cmdDailyAppointmentsAddress
            // 
            this.cmdDailyAppointmentsAddress.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(244)), ((System.Byte)(245)), ((System.Byte)(253)));
            this.cmdDailyAppointmentsAddress.Location = new System.Drawing.Point(136, 372);
            this.cmdDailyAppointmentsAddress.Name = "cmdDailyAppointmentsAddress";
            this.cmdDailyAppointmentsAddress.Size = new System.Drawing.Size(176, 23);
            this.cmdDailyAppointmentsAddress.TabIndex = 29;
            this.cmdDailyAppointmentsAddress.Text = "Choose a phone or e-mail a&ddress";
            this.cmdDailyAppointmentsAddress.Click += new System.EventHandler(this.cmdDailyAppointmentsAddress_Click);
            // 
            // labelWithDivider3
            // 
            this.labelWithDivider3.Location = new System.Drawing.Point(8, 408);
            this.labelWithDivider3.Name = "labelWithDivider3";
            this.labelWithDivider3.Size = new System.Drawing.Size(432, 16);
            this.labelWithDivider3.TabIndex = 30;
            this.labelWithDivider3.Text = "E-mail Forwarding";
            // 
            // cbForwardingEnabled
            // 
            this.cbForwardingEnabled.Location = new System.Drawing.Point(16, 432);
            this.cbForwardingEnabled.Name = "cbForwardingEnabled";
            this.cbForwardingEnabled.Size = new System.Drawing.Size(416, 16);
            this.cbForwardingEnabled.TabIndex = 31;
            this.cbForwardingEnabled.Text = "Forward new e-mail";
            // 
            // cbTimeSpanEnabled
            // 
            this.cbTimeSpanEnabled.Location = new System.Drawing.Point(32, 458);
            this.cbTimeSpanEnabled.Name = "cbTimeSpanEnabled";
            this.cbTimeSpanEnabled.Size = new System.Drawing.Size(96, 16);
            this.cbTimeSpanEnabled.TabIndex = 32;
            this.cbTimeSpanEnabled.Text = "Only between";
            // 
            // dtpStartingTimeSpan
            // 
            this.dtpStartingTimeSpan.Location = new System.Drawing.Point(136, 456);
            this.dtpStartingTimeSpan.Name = "dtpStartingTimeSpan";
            this.dtpStartingTimeSpan.Size = new System.Drawing.Size(96, 20);
            this.dtpStartingTimeSpan.TabIndex = 33;
            this.dtpStartingTimeSpan.CustomFormat = "h:mm tt";
            this.dtpStartingTimeSpan.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpStartingTimeSpan.ShowUpDown = true;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(240, 458);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(32, 16);
            this.label6.TabIndex = 34;
            this.label6.Text = "and";
            // 
            // dtpEndingTimeSpan
            // 
            this.dtpEndingTimeSpan.Location = new System.Drawing.Point(280, 456);
            this.dtpEndingTimeSpan.Name = "dtpEndingTimeSpan";
            this.dtpEndingTimeSpan.Size = new System.Drawing.Size(96, 20);
            this.dtpEndingTimeSpan.TabIndex = 35;
            this.dtpEndingTimeSpan.CustomFormat = "h:mm tt";
            this.dtpEndingTimeSpan.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpEndingTimeSpan.ShowUpDown = true;
            // 
            // cmdForwardingAddress
            // 
            this.cmdForwardingAddress.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(244)), ((System.Byte)(245)), ((System.Byte)(253)));
            this.cmdForwardingAddress.Location = new System.Drawing.Point(136, 484);
            this.cmdForwardingAddress.Name = "cmdForwardingAddress";
            this.cmdForwardingAddress.Size = new System.Drawing.Size(176, 23);
            this.cmdForwardingAddress.TabIndex = 36;
            this.cmdForwardingAddress.Text = "Choose a phone or e-mail add&ress";
            this.cmdForwardingAddress.Click += new System.EventHandler(this.cmdForwardingAddress_Click);
            // 
            // cmdForwardingRules
            // 
            this.cmdForwardingRules.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(244)), ((System.Byte)(245)), ((System.Byte)(253)));
            this.cmdForwardingRules.Location = new System.Drawing.Point(320, 484);
            this.cmdForwardingRules.Name = "cmdForwardingRules";
            this.cmdForwardingRules.Size = new System.Drawing.Size(112, 23);
            this.cmdForwardingRules.TabIndex = 37;
            this.cmdForwardingRules.Text = "Forwarding r&ules";
            this.cmdForwardingRules.Click += new System.EventHandler(this.cmdForwardingRules_Click);
            // 
            // labelWithDivider4
            // 
            this.labelWithDivider4.Location = new System.Drawing.Point(0, 520);
            this.labelWithDivider4.Name = "labelWithDivider4";
            this.labelWithDivider4.Size = new System.Drawing.Size(448, 16);
            this.labelWithDivider4.TabIndex = 38;
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(244)), ((System.Byte)(245)), ((System.Byte)(253)));
            this.button1.Location = new System.Drawing.Point(280, 540);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 39;
            this.button1.Text = "&Save";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(244)), ((System.Byte)(245)), ((System.Byte)(253)));
            this.button2.Location = new System.Drawing.Point(360, 540);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 40;
            this.button2.Text = "&Cancel";
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // UserPreferences
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.button2;
            this.ClientSize = new System.Drawing.Size(448, 576);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.labelWithDivider4);
            this.Controls.Add(this.cmdForwardingRules);
            this.Controls.Add(this.cmdForwardingAddress);
            this.Controls.Add(this.dtpEndingTimeSpan);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.dtpStartingTimeSpan);
            this.Controls.Add(this.cbTimeSpanEnabled);
            this.Controls.Add(this.cbForwardingEnabled);
            this.Controls.Add(this.labelWithDivider3);
            this.Controls.Add(this.cmdDailyAppointmentsAddress);
            this.Controls.Add(this.cbDailySendBody);
            this.Controls.Add(this.cbDailySendLocation);
            this.Controls.Add(this.cbDailySendEndTime);
            this.Controls.Add(this.cbDailySendStartTime);
            this.Controls.Add(this.cbDailySendSubject);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.cbDailyRecurringAppointments);
            this.Controls.Add(this.rdoNextDay);
            this.Controls.Add(this.rdoSameDay);
            this.Controls.Add(this.dtpSendTime);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cbDailyAppointmentsEnabled);
            this.Controls.Add(this.labelWithDivider2);
            this.Controls.Add(this.cmdReminderAddress);
            this.Controls.Add(this.cbReminderSendBody);
            this.Controls.Add(this.cbReminderSendLocation);
            this.Controls.Add(this.cbReminderSendEndTime);
            this.Controls.Add(this.cbReminderSendStartTime);
            this.Controls.Add(this.cbReminderSendSubject);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtTimeout);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbSendEmailFollowUpReminders);
            this.Controls.Add(this.cbSendTaskReminders);
            this.Controls.Add(this.cbSendRecurringAppointments);
            this.Controls.Add(this.cbSendAppointmentReminders);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbRemindersEnabled);
            this.Controls.Add(this.labelWithDivider1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MinimizeBox = false;
            this.Name = "UserPreferences";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Reminder Forwarding Options";
            this.Load += new System.EventHandler(this.UserPreferences_Load);
            this.ResumeLayout(false);
        }
        #endregion

        private void UserPreferences_Load(object sender, System.EventArgs e)
        {
            // Runs after InitializeComponent has built every control the display code sets.
            InitializeDisplay();
        }

        private void InitializeDisplay()
        {
            // The ReminderOptions constructor reads every stored value, with unset kind and part
            // flags coming back true. The timeout text is shown exactly as stored and is empty if
            // none was saved.
            ReminderOptions reminderOptions = new ReminderOptions();
            cbRemindersEnabled.Checked = reminderOptions.Enabled;
            cbSendAppointmentReminders.Checked = reminderOptions.SendAppointmentReminders;
            cbSendRecurringAppointments.Checked = reminderOptions.SendRecurringAppointments;
            cbSendTaskReminders.Checked = reminderOptions.SendTaskReminders;
            cbSendEmailFollowUpReminders.Checked = reminderOptions.SendEmailFollowUpReminders;
            txtTimeout.Text = reminderOptions.TimeoutPeriod;
            cbReminderSendSubject.Checked = reminderOptions.SendSubject;
            cbReminderSendStartTime.Checked = reminderOptions.SendStartTime;
            cbReminderSendEndTime.Checked = reminderOptions.SendEndTime;
            cbReminderSendLocation.Checked = reminderOptions.SendLocation;
            cbReminderSendBody.Checked = reminderOptions.SendBody;

            DailyAppointmentOptions dailyAppointmentOptions = new DailyAppointmentOptions();
            cbDailyAppointmentsEnabled.Checked = dailyAppointmentOptions.Enabled;
            // The picker shows only hours, minutes and AM/PM, but its Value keeps the whole
            // DateTime it is given.
            dtpSendTime.Value = dailyAppointmentOptions.TimeToSendAppointments;
            // Both radio buttons are set explicitly, so exactly one is checked whatever state the
            // designer left.
            rdoSameDay.Checked = dailyAppointmentOptions.SendAppointmentsForSameDay;
            rdoNextDay.Checked = !dailyAppointmentOptions.SendAppointmentsForSameDay;
            cbDailyRecurringAppointments.Checked = dailyAppointmentOptions.SendRecurringAppointments;
            cbDailySendSubject.Checked = dailyAppointmentOptions.SendSubject;
            cbDailySendStartTime.Checked = dailyAppointmentOptions.SendStartTime;
            cbDailySendEndTime.Checked = dailyAppointmentOptions.SendEndTime;
            cbDailySendLocation.Checked = dailyAppointmentOptions.SendLocation;
            cbDailySendBody.Checked = dailyAppointmentOptions.SendBody;

            ForwardingOptions forwardingOptions = new ForwardingOptions();
            cbForwardingEnabled.Checked = forwardingOptions.Enabled;
            cbTimeSpanEnabled.Checked = forwardingOptions.TimeSpanEnabled;
            // The times were stored with ToShortTimeString by SaveUserSettings. Parse reads them
            // back as today's date at that time, so "9:30 PM" becomes 21:30. A string Parse cannot
            // read throws FormatException, and the remaining lines do not run.
            dtpStartingTimeSpan.Value = DateTime.Parse(forwardingOptions.StartingTimeSpan);
            dtpEndingTimeSpan.Value = DateTime.Parse(forwardingOptions.EndingTimeSpan);
        }

        /// <summary>
        /// The option objects are created here, not at load, so that each one reads the addresses
        /// and rules stored since then and SaveSettings writes them back unchanged.
        /// </summary>
        private void SaveUserSettings()
        {
            ReminderOptions reminderOptions = new ReminderOptions();
            reminderOptions.Enabled = cbRemindersEnabled.Checked;
            reminderOptions.SendAppointmentReminders = cbSendAppointmentReminders.Checked;
            reminderOptions.SendRecurringAppointments = cbSendRecurringAppointments.Checked;
            reminderOptions.SendTaskReminders = cbSendTaskReminders.Checked;
            reminderOptions.SendEmailFollowUpReminders = cbSendEmailFollowUpReminders.Checked;
            // The KeyPress filter lets only digits and backspace be typed, so after Trim this is
            // normally digits or empty. An empty box stores an empty string.
            reminderOptions.TimeoutPeriod = txtTimeout.Text.Trim();
            reminderOptions.SendSubject = cbReminderSendSubject.Checked;
            reminderOptions.SendStartTime = cbReminderSendStartTime.Checked;
            reminderOptions.SendEndTime = cbReminderSendEndTime.Checked;
            reminderOptions.SendLocation = cbReminderSendLocation.Checked;
            reminderOptions.SendBody = cbReminderSendBody.Checked;
            reminderOptions.SaveSettings();

            DailyAppointmentOptions dailyAppointmentOptions = new DailyAppointmentOptions();
            dailyAppointmentOptions.Enabled = cbDailyAppointmentsEnabled.Checked;
            // The full DateTime from the picker is stored, including its date part.
            dailyAppointmentOptions.TimeToSendAppointments = dtpSendTime.Value;
            // Only the same-day button is read; next day is stored as false here.
            dailyAppointmentOptions.SendAppointmentsForSameDay = rdoSameDay.Checked;
            dailyAppointmentOptions.SendRecurringAppointments = cbDailyRecurringAppointments.Checked;
            dailyAppointmentOptions.SendSubject = cbDailySendSubject.Checked;
            dailyAppointmentOptions.SendStartTime = cbDailySendStartTime.Checked;
            dailyAppointmentOptions.SendEndTime = cbDailySendEndTime.Checked;
            dailyAppointmentOptions.SendLocation = cbDailySendLocation.Checked;
            dailyAppointmentOptions.SendBody = cbDailySendBody.Checked;
            dailyAppointmentOptions.SaveSettings();

            ForwardingOptions forwardingOptions = new ForwardingOptions();
            forwardingOptions.Enabled = cbForwardingEnabled.Checked;
            forwardingOptions.TimeSpanEnabled = cbTimeSpanEnabled.Checked;
            // ToShortTimeString uses the current culture's short time pattern and drops the date
            // and seconds. InitializeDisplay parses that same form back.
            forwardingOptions.StartingTimeSpan = dtpStartingTimeSpan.Value.ToShortTimeString();
            forwardingOptions.EndingTimeSpan = dtpEndingTimeSpan.Value.ToShortTimeString();
            // The three saves run one after another. If a later one throws, the earlier features
            // are already stored and the form stays open.
            forwardingOptions.SaveSettings();
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
            // Settings are written before Close. Save is also the AcceptButton, so Enter does the
            // same.
            SaveUserSettings();
            this.Close();
        }

        /// <summary>
        /// Closes without writing anything; also the form's CancelButton.
        /// </summary>
        private void button2_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void cmdReminderAddress_Click(object sender, System.EventArgs e)
        {
            ShowAddressDialog(REMINDER_FEATURE);
        }

        private void cmdDailyAppointmentsAddress_Click(object sender, System.EventArgs e)
        {
            ShowAddressDialog(APPOINTMENTS_FEATURE);
        }

        private void cmdForwardingAddress_Click(object sender, System.EventArgs e)
        {
            ShowAddressDialog(EMAIL_FORWARDING_FEATURE);
        }

        /// <summary>
        /// The feature name selects which feature's address ChooseMobileAddress edits. The option
        /// objects built in SaveUserSettings read what it stores.
        /// </summary>
        private void ShowAddressDialog(string feature)
        {
            ChooseMobileAddress cma = new ChooseMobileAddress(m_applicationObject, feature);
            // Modal and owned by this form, so the preferences dialog is blocked until the address
            // dialog closes.
            cma.ShowDialog(this);
            // A form shown with ShowDialog is only hidden when closed, so it is disposed here
            // explicitly.
            cma.Dispose();
        }

        private void cmdForwardingRules_Click(object sender, System.EventArgs e)
        {
            // The field itself is passed by ref, the way this form's own constructor received it.
            CustomForwardingRules cfr = new CustomForwardingRules(ref m_appMode);
            cfr.ShowDialog(this);
            cfr.Dispose();
        }

        /// <summary>
        /// Lets only digits and backspace into the timeout box.
        /// </summary>
        private void txtTimeout_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Backspace and '0' to '9' pass through. Every other character, including control
            // characters other than backspace, is marked handled. For example, typing "1", "2",
            // "a" leaves "12" in the box.
            if (e.KeyChar != (char)Keys.Back && (e.KeyChar < '0' || e.KeyChar > '9'))
                e.Handled = true;
        }
    }
}
