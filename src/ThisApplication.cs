/*
 * Resends Outlook reminders that go unanswered, mails a daily appointment list and forwards
 * matching new mail, all gated by a trial or full licence state. Application_Reminder records each
 * fired reminder in two hashtables keyed by EntryID, and a 3-second timer compares each entry's
 * age with m_timeOut and resends stale ones. Any snooze, change, removal or opening of a reminder
 * or item empties both tables, so only reminders left untouched are resent. The same timer sends
 * the daily list once at the chosen minute, and NewMailEx runs each new inbox item through the
 * forwarding filters. Option objects are static and rebuilt by RefreshMembers after every settings
 * dialog, and ReadUserPreferencesToMembers then applies them.
 */
using System;
using System.Collections;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Drawing;
using Microsoft.Office.Core;
using System.Runtime.InteropServices;
using Redemption;
namespace ReminderForwarding
{

    [System.Runtime.InteropServices.ComVisibleAttribute(false)] // If this interface is exposed as COM-visible, the TypeLibConverter requires ComVisible(true) at the assembly level.
    public sealed partial class ThisApplication
    {
        /// <summary>
        /// Length of the trial in days; GetAppMode grants it in full on first run and GetSetDL
        /// counts down from it.
        /// </summary>
        const int TRIAL_DAYS = 30;

        public static string m_appName = "Reminder Forwarding";
        private object missing = System.Type.Missing;
        /// <summary>
        /// Seconds a fired reminder may stay unanswered before CheckForStaleMessages resends it;
        /// replaced by GetExpirationTime, which also falls back to 60.
        /// </summary>
        private int m_timeOut = 60;
        private const string m_separator = ",";
        private static ReminderOptions m_reminderOptions = null;
        private static DailyAppointmentOptions m_dailyAppointmentOptions = null;
        private static ForwardingOptions m_forwardingOptions = null;
        public static bool m_reminderForwardingEnabled = true;

        private static bool m_debug = false;
        private static string m_debugPath = null;

        /// <summary>
        /// Called from FinishInitialization in the designer half of this class, so both handlers
        /// are attached before OnStartup raises Startup.
        /// </summary>
        private void InternalStartup()
        {
            this.Startup += new EventHandler(ThisApplication_Startup);
            this.Shutdown += new EventHandler(ThisApplication_Shutdown);
        }

        #region variables

        /// <summary>
        /// Re-entrancy guards for timer1_Tick: a MessageBox shown during a pass pumps messages, so
        /// another tick can arrive before the pass ends.
        /// </summary>
        private bool m_checkingForStaleMessages;
        private bool m_sendingDailyAppointments;
        private System.Windows.Forms.Timer timer1;
        private System.ComponentModel.IContainer components;
        private Microsoft.Office.Core.CommandBarButton btnReminderForwarding;
        private char[] m_delimiter;
        private static AppMode m_appMode;

        /// <summary>
        /// Outlook reminder objects and the last fired items; only released here, at shutdown, so
        /// Outlook can let go of them.
        /// </summary>
        public static Outlook.Reminders m_reminders;
        public static Outlook.RemindersClass m_remindersClass;
        private static Outlook.AppointmentItemClass m_lastAppointmentFired;
        private static Outlook.TaskItemClass m_lastTaskFired;

        /// <summary>
        /// Pending alerts keyed by item EntryID: the first table holds the AlertMessage to resend,
        /// the second the time the reminder first fired. Entries are always added, removed and
        /// cleared in the two tables together.
        /// </summary>
        public static Hashtable m_alertedAppointmentList;
        public static Hashtable m_alertedAppointmentByTime;

        #endregion

        #region startup

        /// <summary>
        /// Receives every reminder Outlook fires and, when the matching option allows it, turns the
        /// appointment, task or flagged mail into an AlertMessage. It queues that message for
        /// CheckForStaleMessages rather than sending it, so a reminder the user answers in time is
        /// never resent.
        /// </summary>
        public static void Application_Reminder(object item)
        {
            Outlook.AppointmentItem appItem = null;
            Outlook.TaskItem taskItem = null;
            Outlook.MailItem mailItem = null;

            try
            {
                if (m_reminderOptions.Enabled)
                {
                    AlertMessage alertMessage = null;

                    if (item is Outlook.AppointmentItem && m_reminderOptions.SendAppointmentReminders)
                    {
                        appItem = item as Outlook.AppointmentItem;
                        if (appItem != null)
                        {
                            alertMessage = new AlertMessage(appItem, m_reminderOptions);
                            // A recurring appointment is dropped here when recurring appointments
                            // are turned off, so it never reaches the pending tables.
                            if (alertMessage.Recurring && !m_reminderOptions.SendRecurringAppointments)
                                alertMessage = null;
                        }
                    }
                    else if (item is Outlook.TaskItem && m_reminderOptions.SendTaskReminders)
                    {
                        taskItem = item as Outlook.TaskItem;
                        if (taskItem != null)
                            alertMessage = new AlertMessage(taskItem, m_reminderOptions);
                    }
                    else if (item is Outlook.MailItem && m_reminderOptions.SendEmailFollowUpReminders)
                    {
                        mailItem = item as Outlook.MailItem;
                        if (mailItem != null)
                            alertMessage = new AlertMessage(mailItem, m_reminderOptions);
                    }

                    if (alertMessage != null)
                    {
                        // Hashtable.Add throws on a duplicate key, so the same item firing again
                        // keeps its first time and message instead of failing or restarting its
                        // timeout.
                        if (!m_alertedAppointmentList.ContainsKey(alertMessage.EntryID))
                            m_alertedAppointmentList.Add(alertMessage.EntryID, alertMessage);

                        if (!m_alertedAppointmentByTime.ContainsKey(alertMessage.EntryID))
                            m_alertedAppointmentByTime.Add(alertMessage.EntryID, DateTime.Now);

                        // Opening or changing the fired item answers it, as its reminder does.
                        if (appItem != null)
                        {
                            m_lastAppointmentFired = (Outlook.AppointmentItemClass)appItem;
                            m_lastAppointmentFired.Open += new Outlook.ItemEvents_10_OpenEventHandler(Globals.ThisApplication.m_lastAppointmentFired_Open);
                            m_lastAppointmentFired.PropertyChange += new Outlook.ItemEvents_10_PropertyChangeEventHandler(Globals.ThisApplication.m_lastAppointmentFired_PropertyChange);
                        }
                        if (taskItem != null)
                        {
                            m_lastTaskFired = (Outlook.TaskItemClass)taskItem;
                            m_lastTaskFired.Open += new Outlook.ItemEvents_10_OpenEventHandler(Globals.ThisApplication.m_lastTaskFired_Open);
                            m_lastTaskFired.PropertyChange += new Outlook.ItemEvents_10_PropertyChangeEventHandler(Globals.ThisApplication.m_lastTaskFired_PropertyChange);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string message = "An error has occurred in _Reminder: " + ex.ToString();
                MessageBox.Show(message, m_appName);
                if (m_debug)
                    TraceWrite(message);
            }
            finally
            {
                appItem = null;
                taskItem = null;
            }
        }

        /// <summary>
        /// Prepares everything the handlers rely on before any event can arrive: the pending-alert
        /// tables, the timer, the licence state and the toolbar button. It then listens to
        /// Outlook's reminders and new mail, and runs the first-use flow in InitializeUserSettings,
        /// which starts the timer.
        /// </summary>
        private void ThisApplication_Startup(object sender, System.EventArgs e)
        {
            try
            {
                m_alertedAppointmentList = new Hashtable();
                m_alertedAppointmentByTime = new Hashtable();
                m_delimiter = m_separator.ToCharArray();

                timer1 = new System.Windows.Forms.Timer();
                timer1.Tick += new EventHandler(timer1_Tick);

                GetAppMode();

                // The caption is the name ThisApplication_Shutdown looks the button up by.
                CommandBar standardBar = this.Application.ActiveExplorer().CommandBars["Standard"];
                btnReminderForwarding = (CommandBarButton)standardBar.Controls.Add(MsoControlType.msoControlButton, missing, missing, missing, true);
                btnReminderForwarding.Caption = "ReminderForwarding";
                btnReminderForwarding.Click += new _CommandBarButtonEvents_ClickEventHandler(btnReminderForwarding_Click);

                this.Application.Reminder += new Outlook.ApplicationEvents_11_ReminderEventHandler(Application_Reminder);
                this.Application.NewMailEx += new Outlook.ApplicationEvents_11_NewMailExEventHandler(Application_NewMailEx);

                m_reminders = this.Application.Reminders;
                m_reminders.Snooze += new Outlook.ReminderCollectionEvents_SnoozeEventHandler(m_reminders_Snooze);
                m_reminders.ReminderChange += new Outlook.ReminderCollectionEvents_ReminderChangeEventHandler(m_reminders_ReminderChange);
                m_reminders.ReminderRemove += new Outlook.ReminderCollectionEvents_ReminderRemoveEventHandler(m_reminders_ReminderRemove);

                m_remindersClass = (Outlook.RemindersClass)m_reminders;
                m_remindersClass.ReminderRemove += new Outlook.ReminderCollectionEvents_ReminderRemoveEventHandler(m_remindersClass_ReminderRemove);

                InitializeUserSettings();
            }
            catch (Exception ex)
            {
                string message = "An error has occurred in OnStartupComplete: " + ex.ToString();
                MessageBox.Show(message, m_appName);

                if (m_debug)
                    TraceWrite(message);
            }
        }

        /// <summary>
        /// Stops the timer before anything else, because a tick after the tables are set to null
        /// would throw inside CheckForStaleMessages.
        /// </summary>
        private void ThisApplication_Shutdown(object sender, System.EventArgs e)
        {
            try
            {
                timer1.Enabled = false;

                if (this != null)
                {
                    Outlook.Explorer ex = this.Application.ActiveExplorer();
                    if (ex != null)
                    {
                        Microsoft.Office.Core.CommandBars myBars = ex.CommandBars;
                        if (myBars != null)
                        {
                            // Removes the toolbar button, looked up by the same name as its icon
                            // resource, from the Standard bar of the active explorer.
                            CommandBarControl btn = myBars["Standard"].Controls["ReminderForwarding"];

                            if (btn != null)
                                btn.Delete(System.Reflection.Missing.Value);
                        }
                    }
                }

                if (m_reminders != null && Marshal.IsComObject(m_reminders))
                    Marshal.ReleaseComObject(m_reminders);
                m_reminders = null;

                if (m_remindersClass != null && Marshal.IsComObject(m_remindersClass))
                    Marshal.ReleaseComObject(m_remindersClass);
                m_remindersClass = null;

                if (m_lastAppointmentFired != null && Marshal.IsComObject(m_lastAppointmentFired))
                    Marshal.ReleaseComObject(m_lastAppointmentFired);
                m_lastAppointmentFired = null;

                if (m_lastTaskFired != null && Marshal.IsComObject(m_lastTaskFired))
                    Marshal.ReleaseComObject(m_lastTaskFired);
                m_lastTaskFired = null;

                m_alertedAppointmentList = null;
                m_alertedAppointmentByTime = null;

                // Collecting and waiting for finalizers after releasing the COM references frees
                // any remaining runtime wrappers, so no Outlook object stays referenced after the
                // add-in unloads.
                GC.Collect();
                GC.WaitForPendingFinalizers();

                if (m_debug)
                    TraceWrite("OnBeginShutdown Started.");
            }
            catch (Exception ex)
            {
                string message = "An error has occurred in OnBeginShutdown: " + ex.ToString();
                MessageBox.Show(message, m_appName);

                if (m_debug)
                    TraceWrite(message);
            }
        }

        /// <summary>
        /// Sets m_appMode from the stored "AM" key. "F" gives a full licence; an empty value is a
        /// first run that writes "AM", "DL" and the current date as "ID" and grants the whole
        /// trial; "L" takes the days left from GetSetDL and expires at zero; any other value is
        /// treated as expired with no days left.
        /// </summary>
        private void GetAppMode()
        {
            string am = SettingsUtil.GetAppModeKey("AM");

            if (am == "F")// its full version
            {
                m_appMode.Licensed = true;
                m_appMode.Expired = false;
            }
            else if (am == "")//its trial version
            {
                SettingsUtil.SetAppModeKey("AM", "L");

                SettingsUtil.SetAppModeKey("DL", "287");

                SettingsUtil.SetAppModeKey("ID", DateTime.Now.ToLongDateString());

                m_appMode.Licensed = false;
                m_appMode.Expired = false;
                m_appMode.TrialDaysLeft = TRIAL_DAYS;
            }
            else if (am == "L")//might be registered
            {
                int daysLeft = GetSetDL();

                m_appMode.Licensed = false;
                m_appMode.TrialDaysLeft = daysLeft;

                if (daysLeft > 0)
                    m_appMode.Expired = false;
                else
                    m_appMode.Expired = true;
            }
            else
            {
                m_appMode.Licensed = false;
                m_appMode.TrialDaysLeft = 0;
                m_appMode.Expired = true;
            }
        }

        /// <summary>
        /// Works out the trial days left from the date stored under "ID" and from the stored "DL"
        /// value, and keeps the smaller of the two. It then writes that result back, so the count
        /// can only fall between calls. Any exception leaves the result at zero.
        /// </summary>
        private int GetSetDL()
        {
            int intDays = 0;
            int intActualDays = 0;

            try
            {
                DateTime origInstall = DateTime.Parse(SettingsUtil.GetAppModeKey("ID"));
                intActualDays = (int)SettingsUtil.DateDiff("d", DateTime.Now, origInstall);

                // A negative count sets it to the full trial length, which makes intDays zero
                // below.
                if (intActualDays < 0)
                    intActualDays = TRIAL_DAYS;

                intDays = TRIAL_DAYS - intActualDays;

                if (intDays < 0)
                    intDays = 0;

                int intStoredTrialDays = 0;

                try
                {
                    intStoredTrialDays = int.Parse(SettingsUtil.GetAppModeKey("DL"));

                    // The stored value is kept offset by 242; the offset is taken off here and
                    // added back before saving. An unreadable value counts as zero days, which
                    // caps the result at zero.
                    intStoredTrialDays -= 242;
                }
                catch
                {
                    intStoredTrialDays = 0;
                }

                // Example: 10 days elapsed gives 30 - 10 = 20, but if the stored count less the
                // offset is 18, then 18 is returned and 260 is written back.
                if (intDays > intStoredTrialDays)
                    intDays = intStoredTrialDays;

                int newStoreDays = intDays + 242;

                SettingsUtil.SetAppModeKey("DL", newStoreDays.ToString());
            }
            catch { }

            return intDays;
        }

        /// <summary>
        /// Runs the first-use flow and then starts the timer. RefreshMembers must run first because
        /// every later step reads the option objects.
        /// </summary>
        private void InitializeUserSettings()
        {
            bool licenseIsShowing = false;

            try
            {
                m_debugPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\debug.txt";
                RefreshMembers();

                // An unregistered user gets the Welcome dialog; registration is checked again
                // after it closes, because only then can "UR" have changed. Registering turns
                // reminders on, and declining turns them off and saves that.
                if (!UserHasRegistered())
                {
                    SettingsUtil.setUserPreference("UR", "0");
                    SettingsUtil.SetAppModeKey("AM", "L");

                    Welcome wl = new Welcome();
                    wl.ShowDialog();

                    if (wl != null)
                        wl.Dispose();
                    wl = null;

                    if (UserHasRegistered())
                    {
                        m_reminderOptions.Enabled = true;
                        m_reminderOptions.SaveSettings();

                        // licenseIsShowing stops the licence screen opening a second time at the
                        // end of this method for the same user.
                        if (!m_appMode.Licensed)
                        {
                            ShowLicenseScreen();
                            licenseIsShowing = true;
                        }

                        UserPreferences up = new UserPreferences(this, ref m_appMode);
                        up.ShowDialog();

                        if (up != null)
                            up.Dispose();
                        up = null;

                        // The preferences dialog may have saved new options, so the option objects
                        // are rebuilt before they are applied below.
                        RefreshMembers();
                    }
                    else
                    {
                        m_reminderOptions.Enabled = false;
                        m_reminderOptions.SaveSettings();
                    }
                }

                ReadUserPreferencesToMembers();

                // The timer ticks every 3 seconds, which sets how soon past the timeout a stale
                // reminder goes out and lets several ticks land in the minute the daily list is
                // due.
                timer1.Interval = 3000;
                timer1.Enabled = true;

                if (!m_appMode.Licensed && !licenseIsShowing)
                    ShowLicenseScreen();
            }
            catch (Exception ex)
            {
                string message = "An error has occurred in InitializeUserSettings: " + ex.ToString();
                MessageBox.Show(message, m_appName);
            }
        }

        /// <summary>
        /// m_appMode is passed by ref so the licence dialog can write a changed licence state back
        /// into the static field.
        /// </summary>
        private void ShowLicenseScreen()
        {
            UserLicenseInfo uf = new UserLicenseInfo(ref m_appMode);
            uf.ShowDialog();
            uf = null;
        }

        /// <summary>
        /// Swaps the toolbar icon between the "ReminderForwarding" and "disabled" resources. The
        /// resource icon is turned into a bitmap and then into the picture form a CommandBarButton
        /// takes. Failures are only traced, never shown.
        /// </summary>
        private void SetButtonDisplayStatus(bool enabled)
        {
            string resourceName = "ReminderForwarding";
            if (!enabled)
                resourceName = "disabled";

            try
            {
                ResourceManager rm = new ResourceManager("Reminder_Forwarding_2007.Resource1", GetType().Assembly);
                Icon icon = (Icon)rm.GetObject(resourceName);
                Bitmap bitmap = icon.ToBitmap();

                //Assign Bitmap to button.
                btnReminderForwarding.Picture = AxHost2.GetIPictureDispFromPicture(bitmap);
            }
            catch (System.Exception ex)
            {
                string message = "An error has occurred in _Reminder: " + ex.ToString();

                if (m_debug)
                    TraceWrite(message);
            }
        }

        /// <summary>
        /// Appends one timestamped line to the debug file, opening and closing it on each call so
        /// the file is never held open. A write failure is shown in a MessageBox.
        /// </summary>
        public static void TraceWrite(string message)
        {
            try
            {
                StreamWriter sw = new StreamWriter(m_debugPath, true);
                sw.WriteLine(DateTime.Now.ToString() + "    " + message);
                sw.Flush();
                sw.Close();
                sw = null;
            }
            catch (System.Exception ex)
            {
                string s = "An error has occurred in TraceWrite: " + ex.ToString();
                MessageBox.Show(s, m_appName);
            }
        }

        /// <summary>
        /// The toolbar button opens the preferences dialog when "UR" is "9". Otherwise it shows
        /// Welcome first, and opens preferences only if "UR" has become "9" by then. In every case
        /// the options are reloaded and reapplied afterwards.
        /// </summary>
        private void btnReminderForwarding_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            try
            {
                string ur = SettingsUtil.getUserPreference("UR");

                if (ur == "9")
                {
                    UserPreferences up = new UserPreferences(this, ref m_appMode);

                    up.ShowDialog();

                    if (up != null)
                        up.Dispose();
                    up = null;
                }
                else
                {
                    Welcome wl = new Welcome();

                    wl.ShowDialog();

                    if (wl != null)
                        wl.Dispose();
                    wl = null;

                    ur = SettingsUtil.getUserPreference("UR");

                    if (ur == "9")
                    {
                        UserPreferences up = new UserPreferences(this, ref m_appMode);

                        up.ShowDialog();

                        if (up != null)
                            up.Dispose();
                        up = null;
                    }
                }

                RefreshMembers();

                ReadUserPreferencesToMembers();
            }
            catch (System.Exception ex)
            {
                string message = "An error has occurred in ButtonClick: " + ex.ToString();
                MessageBox.Show(message, m_appName);

                if (m_debug)
                    TraceWrite(message);
            }
        }

        /// <summary>
        /// Replaces the three static option objects with new instances; it runs before anything
        /// reads them and again after each settings dialog closes.
        /// </summary>
        private void RefreshMembers()
        {
            m_reminderOptions = null;
            m_reminderOptions = new ReminderOptions();

            m_dailyAppointmentOptions = null;
            m_dailyAppointmentOptions = new DailyAppointmentOptions();

            m_forwardingOptions = null;
            m_forwardingOptions = new ForwardingOptions();
        }

        /// <summary>
        /// Applies loaded settings: the debug flag, the resend timeout, clearing pending alerts and
        /// the button icon.
        /// </summary>
        private void ReadUserPreferencesToMembers()
        {
            string s;

            try
            {
                s = SettingsUtil.getUserPreference("debug");

                // Only "true" or "false" (any case) changes m_debug; any other value leaves the
                // current setting.
                switch (s.ToLower())
                {
                    case "true":
                        m_debug = true;
                        break;
                    case "false":
                        m_debug = false;
                        break;
                }

                m_timeOut = GetExpirationTime();

                // When reminders are off, queued alerts are dropped so none of them goes out if
                // reminders are turned on again later.
                if (!m_reminderOptions.Enabled)
                {
                    ClearPendingAlerts();
                }

                // An expired licence always shows the disabled icon; otherwise it is enabled when
                // any one of the three features is on.
                if (!m_appMode.Expired)
                {
                    SetButtonDisplayStatus(m_reminderOptions.Enabled || m_dailyAppointmentOptions.Enabled || m_forwardingOptions.Enabled);
                }
                else
                {
                    SetButtonDisplayStatus(false);
                }
            }
            catch (System.Exception ex)
            {
                string message = "An error has occurred in ReadUserPreferences: " + ex.ToString();
                MessageBox.Show(message, m_appName);

                if (m_debug)
                    TraceWrite(message);
            }
        }

        /// <summary>
        /// A reminder goes to both the mobile and the e-mail address when both are enabled, through
        /// one EmailUtil that is disposed afterwards.
        /// </summary>
        private void SendReminder(string subject, string body)
        {
            EmailUtil eMailUtil = new EmailUtil(Application);
            if (m_reminderOptions.UseMobileAddress)
            {
                eMailUtil.SendMail(subject, body, m_reminderOptions.MobileAddress);
            }

            if (m_reminderOptions.UseEmailAddress)
            {
                eMailUtil.SendMail(subject, body, m_reminderOptions.EmailAddress);
            }

            eMailUtil.Dispose();
            eMailUtil = null;
        }

        /// <summary>
        /// Runs the stale-reminder check and the daily send on the UI thread. Each part needs its
        /// feature enabled, an unexpired licence and its guard flag clear.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            if (m_reminderOptions.Enabled && !m_appMode.Expired && !m_checkingForStaleMessages)
            {
                m_checkingForStaleMessages = true;

                CheckForStaleMessages();

                m_checkingForStaleMessages = false;
            }

            if (m_dailyAppointmentOptions.Enabled  && !m_appMode.Expired && !m_sendingDailyAppointments && IsTimeToSendDailyAppointments())
            {
                m_sendingDailyAppointments = true;

                SendDailyAppointments();
                // The sent-today flag stops the later ticks in the same minute, about 20 at a
                // 3-second interval, from sending the list again.
                m_dailyAppointmentOptions.AppointmentsHaveBeenSentToday = true;

                m_sendingDailyAppointments = false;
            }

                // At 11:59 PM, compared in the machine's own short time format, the flag resets so
                // the next day's send can fire; this check runs on every tick, whatever the features.
                string shortTime = DateTime.Now.ToShortTimeString();
                if (shortTime == DateTime.Today.AddHours(23).AddMinutes(59).ToShortTimeString())
                    m_dailyAppointmentOptions.AppointmentsHaveBeenSentToday = false;
        }

        /// <summary>
        /// Matches at minute resolution by comparing short time strings. For example, a send time
        /// of 7:30 matches on every tick from 7:30:00 to 7:30:59 until the sent-today flag is set.
        /// </summary>
        private bool IsTimeToSendDailyAppointments()
        {
            bool isTime = false;

            if (!m_dailyAppointmentOptions.AppointmentsHaveBeenSentToday)
            {
                string sendAt = m_dailyAppointmentOptions.TimeToSendAppointments.ToShortTimeString();

                string now = DateTime.Now.ToShortTimeString();

                if (now == sendAt)
                    isTime = true;
                else
                    isTime = false;
            }

            return isTime;
        }

        /// <summary>
        /// Sends each appointment for today or tomorrow as a separate mail. Unlike SendReminder,
        /// only one address is used: the mobile address when enabled, otherwise the e-mail address.
        /// Nothing is sent when neither is enabled, or when the appointment list is null, but the
        /// AppointmentUtil is still disposed.
        /// </summary>
        private void SendDailyAppointments()
        {
            if (m_dailyAppointmentOptions.UseMobileAddress || m_dailyAppointmentOptions.UseEmailAddress)
            {
                DateTime dtForAppointments;

                bool sendForSameDay = m_dailyAppointmentOptions.SendAppointmentsForSameDay;

                if (sendForSameDay)
                    dtForAppointments = DateTime.Today;
                else
                    dtForAppointments = DateTime.Today.AddDays(1);

                AppointmentUtil au = new AppointmentUtil(this);

                ArrayList apptList = au.GetAppointmentsForDay(dtForAppointments, m_dailyAppointmentOptions);

                if (apptList != null)
                {
                    string dayOfWeek;
                    if (sendForSameDay)
                        dayOfWeek = DateTime.Today.DayOfWeek.ToString();
                    else
                        dayOfWeek = DateTime.Today.AddDays(1).DayOfWeek.ToString();

                    // The subject names the weekday of the listed day, for example "Appointment on
                    // Tuesday" when tomorrow's list is sent on a Monday.
                    string subject = @"Appointment on " + dayOfWeek;

                    EmailUtil eu = new EmailUtil(Application);

                    for (int i = 0; i < apptList.Count; i++)
                    {
                        AlertMessage am;

                        am = (AlertMessage)apptList[i];

                        if (am != null)
                        {
                            string address = "";

                            if (m_dailyAppointmentOptions.UseMobileAddress)
                                address = m_dailyAppointmentOptions.MobileAddress;
                            else if (m_dailyAppointmentOptions.UseEmailAddress)
                                address = m_dailyAppointmentOptions.EmailAddress;

                            eu.SendMail(subject, am.Message, address);
                        }
                    }

                    eu.Dispose();
                    eu = null;
                }

                au.Dispose();
                au = null;
                apptList = null;
            }
        }

        /// <summary>
        /// Returns startDate minus endDate in the requested unit; any exception gives -1. Example
        /// with "s": now 10:01:05 and fired 10:00:00 give a TimeSpan of 65 seconds, so 65 is
        /// returned.
        /// </summary>
        private double DateDiff(string howtocompare, System.DateTime startDate, System.DateTime endDate)
        {
            double diff = 0;
            try
            {
                System.TimeSpan TS = new System.TimeSpan(startDate.Ticks - endDate.Ticks);
                switch (howtocompare.ToLower())
                {
                    case "m":
                        diff = TS.TotalMinutes;
                        break;
                    case "s":
                        diff = TS.TotalSeconds;
                        break;
                    case "t":
                        diff = TS.Ticks;
                        break;
                    case "mm":
                        diff = TS.TotalMilliseconds;
                        break;
                    case "yyyy":
                        diff = TS.TotalDays / 365;
                        break;
                    case "q":
                        diff = TS.TotalDays / 365 * 4;
                        break;
                    default:
                        diff = TS.TotalDays;
                        break;
                }
            }
            catch
            {
                diff = -1;
            }
            return diff;
        }

        /// <summary>
        /// Snoozing any reminder counts as the user's answer, so every pending alert is dropped
        /// rather than only the snoozed one.
        /// </summary>
        public static void m_reminders_Snooze(Outlook.Reminder ReminderObject)
        {
            ClearPendingAlerts();
        }

        /// <summary>
        /// Resends every queued alert older than m_timeOut seconds and then removes it, so a
        /// reminder is resent once unless Outlook fires it again. Example: fired at 10:00:00 with a
        /// 60-second timeout, a tick at 10:01:02 finds 62 &gt; 60 and sends "Reminder:" plus the
        /// subject.
        /// </summary>
        private void CheckForStaleMessages()
        {
            try
            {
                if (m_debug)
                    TraceWrite("CheckForStaleMessages...");

                System.DateTime dateTime;
                double secondsSinceFired;
                bool alertSent = false;

                ArrayList staleEntryIDs = new ArrayList();

                foreach (string entryID in m_alertedAppointmentList.Keys)
                {
                    dateTime = (System.DateTime)m_alertedAppointmentByTime[entryID];

                    secondsSinceFired = DateDiff("s", DateTime.Now, dateTime);

                    if (secondsSinceFired > m_timeOut)
                    {
                        AlertMessage am = null;

                        am = (AlertMessage)m_alertedAppointmentList[entryID];

                        SendReminder("Reminder:" + am.Subject, am.Message);

                        // Stale keys are gathered and removed after the loop, because removing
                        // from a Hashtable while enumerating its Keys throws
                        // InvalidOperationException.
                        if (!staleEntryIDs.Contains(am.EntryID))
                            staleEntryIDs.Add(am.EntryID);

                        alertSent = true;
                    }
                }

                if (alertSent)
                {
                    for (int i = 0; i < staleEntryIDs.Count; i++)
                    {
                        if (m_alertedAppointmentByTime.ContainsKey(staleEntryIDs[i]))
                            m_alertedAppointmentByTime.Remove(staleEntryIDs[i]);

                        if (m_alertedAppointmentList.ContainsKey(staleEntryIDs[i]))
                            m_alertedAppointmentList.Remove(staleEntryIDs[i]);
                    }

                    if (m_debug)
                        TraceWrite("CheckForStaleMessages: Alert(s) have been sent.");
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("An error has occurred: " + e.ToString(), m_appName);

                if (m_debug)
                    TraceWrite("An error has occurred: in checkForStaleMessages :" + e.ToString());
            }
        }

        /// <summary>
        /// Registration is true only when the stored "UR" value is exactly "9"; a missing or any
        /// other value counts as unregistered.
        /// </summary>
        private bool UserHasRegistered()
        {
            bool registered = false;
            string ur = SettingsUtil.getUserPreference("UR");

            if (ur == "9")
                registered = true;

            return registered;
        }


        #endregion

        #region ReminderUtil events

        /// <summary>
        /// Every reminder change, removal or item event here clears all pending alerts, because any
        /// of them means the user has seen or acted on a reminder.
        /// </summary>
        public static void m_reminders_ReminderChange(Outlook.Reminder ReminderObject)
        {
            ClearPendingAlerts();
        }

        public static void m_reminders_ReminderRemove()
        {
            ClearPendingAlerts();
        }

        private void m_remindersClass_ReminderRemove()
        {
            ClearPendingAlerts();
        }

        private void m_lastAppointmentFired_PropertyChange(string Name)
        {
            ClearPendingAlerts();
        }
        /// <summary>
        /// A user might still see the alert even after they have cancelled or snoozed it
        /// We need to clear the alerts if anything changes with reminders so that the alert does
        /// won't be missed.
        /// </summary>
        public static void ClearPendingAlerts()
        {
            // Both tables are null-checked because shutdown sets them to null, and an Outlook
            // event can still arrive after that.
            if (m_alertedAppointmentByTime != null)
                m_alertedAppointmentByTime.Clear();

            if (m_alertedAppointmentList != null)
                m_alertedAppointmentList.Clear();
        }

        private void m_lastTaskFired_PropertyChange(string Name)
        {
            ClearPendingAlerts();
        }

        private void m_lastAppointmentFired_Open(ref bool Cancel)
        {
            ClearPendingAlerts();
        }

        private void m_lastTaskFired_Open(ref bool Cancel)
        {
            ClearPendingAlerts();
        }

        #endregion

        /// <summary>
        /// Reads the timeout in seconds from the reminder options; a missing or non-numeric value
        /// leaves the default of 60.
        /// </summary>
        private int GetExpirationTime()
        {
            int timeOut = 60;
            try
            {
                timeOut = int.Parse(m_reminderOptions.TimeoutPeriod);
            }
            catch
            {

            }
            return timeOut;
        }

        #region event handlers

        /// <summary>
        /// New-mail arrivals are forwarded only when forwarding is enabled and the licence has not
        /// expired.
        /// </summary>
        private void Application_NewMailEx(string EntryIDCollection)
        {
            if (m_forwardingOptions.Enabled && !m_appMode.Expired)
            {
                ProcessEmailForwarding(EntryIDCollection);
            }
        }

        /// <summary>
        /// Outlook passes the new items' EntryIDs in one string, split here on m_delimiter. Each
        /// item is looked up in the default inbox's store and wrapped in a Redemption SafeMailItem,
        /// which reads the sender address and body without Outlook's object-model security prompt.
        /// Items that are not mail, such as meeting requests and receipts, are skipped.
        /// </summary>
        private void ProcessEmailForwarding(string EntryIDCollection)
        {
            Outlook.NameSpace ns = Application.GetNamespace("MAPI");
            Outlook.MAPIFolder mapiFolder = ns.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderInbox);
            string[] parts = EntryIDCollection.Split(m_delimiter);

            foreach (string entryID in parts)
            {
                Outlook.MailItem mailItem = ns.GetItemFromID(entryID, mapiFolder.StoreID) as Outlook.MailItem;
                if (mailItem == null)
                    continue;
                SafeMailItemClass safeMail = new SafeMailItemClass();
                safeMail.Item = mailItem;

                if (MailShouldBeForwarded(safeMail, mailItem))
                {
                    ForwardMail(safeMail, mailItem);
                }
            }
        }

        /// <summary>
        /// The subject names the sender, and the body goes to each enabled address, so both the
        /// mobile and the e-mail address can receive a copy.
        /// </summary>
        private void ForwardMail(SafeMailItemClass safeMail, Outlook.MailItem mailItem)
        {
            string subject = "Forwarded email from: " + safeMail.SenderName;
            string body;

            body = ConstructBodyOfForwardedEmail(mailItem.Subject, safeMail.Body, safeMail.SenderEmailAddress);

            EmailUtil eu = new EmailUtil(Application);
            if (m_forwardingOptions.UseMobileAddress)
            {
                eu.SendMail(subject, body, m_forwardingOptions.MobileAddress);
            }

            if (m_forwardingOptions.UseEmailAddress)
                eu.SendMail(subject, body, m_forwardingOptions.EmailAddress);

            eu.Dispose();
            eu = null;
        }

        /// <summary>
        /// Builds a header with the sender address and subject, then appends the body, cut to the
        /// configured length when partial forwarding is on.
        /// </summary>
        private string ConstructBodyOfForwardedEmail(string subject, string body, string senderEmailAddress)
        {
            string formattedBody;

            int intLength;

            formattedBody = "Sender's Email Address:" + senderEmailAddress +
                                        System.Environment.NewLine +
                                       "Subject: " + subject +
                                       System.Environment.NewLine;


            intLength = 0;

            if (m_forwardingOptions.ForwardPartOfBody)
            {
                try
                {
                    // A limit that does not parse stays 0, so with partial forwarding only the
                    // header is sent.
                    intLength = int.Parse(m_forwardingOptions.NumberOfBodyCharactersToSend);
                }
                catch
                {

                }
            }

            // Example: a limit of 160 and a 500-character body append the first 160 characters; a
            // body shorter than the limit is appended whole.
            if (m_forwardingOptions.ForwardPartOfBody && intLength < body.Length)
                formattedBody += body.Substring(0, intLength);
            else
                formattedBody += body;

            return formattedBody;
        }

        /// <summary>
        /// Decides whether one new mail is forwarded. Outside the time window it is rejected at
        /// once. Otherwise every enabled positive filter must match and no enabled negative filter
        /// may match; positive and negative filters call the same match methods with the result
        /// inverted.
        /// </summary>
        private bool MailShouldBeForwarded(SafeMailItemClass safeMail, Outlook.MailItem mailItem)
        {
            if (m_forwardingOptions.TimeSpanEnabled)
            {
                // Parsing a time string gives that time on today's date. The window excludes both
                // ends: with 8:00 AM to 6:00 PM, mail arriving at exactly 8:00 AM or before is
                // rejected. A start later than the end, as in 10:00 PM to 2:00 AM, runs the window
                // across midnight.
                DateTime dt1 = DateTime.Parse(m_forwardingOptions.StartingTimeSpan);
                DateTime dt2 = DateTime.Parse(m_forwardingOptions.EndingTimeSpan);

                if (dt1 <= dt2 ? (DateTime.Now <= dt1 || DateTime.Now >= dt2) : (DateTime.Now <= dt1 && DateTime.Now >= dt2))
                    return false;
            }

            bool retVal = true;

            if (m_forwardingOptions.SubjectWordsFilterEnabled)
            {
                if (!m_forwardingOptions.SubjectWordMatchFound(mailItem.Subject))
                {
                    retVal = false;
                }
            }

            if (m_forwardingOptions.SenderAddressFilterEnabled)
            {
                if (!m_forwardingOptions.EmailAddressMatchFound(safeMail.SenderEmailAddress))
                {
                    retVal = false;
                }
            }

            if (m_forwardingOptions.BodyWordsFilteredEnabled)
            {
                if (!m_forwardingOptions.BodyWordMatchFound(safeMail.Body))
                {
                    retVal = false;
                }
            }

            if (m_forwardingOptions.SubjectWordsNegativeFilterEnabled)
            {
                if (m_forwardingOptions.SubjectWordMatchFound(mailItem.Subject))
                {
                    retVal = false;
                }
            }

            if (m_forwardingOptions.SenderAddressNegativeFilterEnabled)
            {
                if (m_forwardingOptions.EmailAddressMatchFound(safeMail.SenderEmailAddress))
                {
                    retVal = false;
                }
            }

            if (m_forwardingOptions.BodyWordsNegativeFilterEnabled)
            {
                if (m_forwardingOptions.BodyWordMatchFound(safeMail.Body))
                {
                    retVal = false;
                }
            }

            // if sender address is the same one used for sending emails, dont forward this email
            if (m_forwardingOptions.UseEmailAddress && safeMail.SenderEmailAddress == m_forwardingOptions.EmailAddress)
            {
                retVal = false;
            }

            // if sender address is the same one used for sending emails, dont forward this email
            if (m_forwardingOptions.UseMobileAddress && safeMail.SenderEmailAddress == m_forwardingOptions.MobileAddress)
            {
                retVal = false;
            }
            return retVal;
        }

        #endregion
    }
}
