/*
 * Holds the reminder settings: whether reminders are resent, which kinds, after how many seconds,
 * to which addresses, and which parts of an item a message holds. The constructor loads every
 * value from SettingsUtil user preferences under the "Reminders_" names that ChooseMobileAddress
 * also writes; callers change the public fields and call SaveSettings to write them back. Flags
 * are stored as "1" or "0" strings.
 */
using System;

namespace ReminderForwarding
{
    public class ReminderOptions
    {
        private const string REMINDER_FEATURE = "Reminders";

        public bool Enabled;
        public bool UseMobileAddress;
        public bool UseEmailAddress;
        /// <summary>
        /// Built from the stored phone number and provider suffix, and never saved.
        /// </summary>
        public string MobileAddress = "";
        public string EmailAddress = "";
        /// <summary>
        /// Seconds as stored; GetExpirationTime parses it.
        /// </summary>
        public string TimeoutPeriod = "";
        public bool SendAppointmentReminders = true;
        public bool SendRecurringAppointments = true;
        public bool SendTaskReminders = true;
        public bool SendEmailFollowUpReminders = true;
        public bool SendSubject = true;
        public bool SendStartTime = true;
        public bool SendEndTime = true;
        public bool SendLocation = true;
        public bool SendBody = true;

        public ReminderOptions()
        {
            ReadSettings();
        }

        private void ReadSettings()
        {
            Enabled = StringIntToBool(SettingsUtil.getUserPreference(REMINDER_FEATURE + "_enabled"), false);
            MobileAddress = SettingsUtil.getUserPreference(REMINDER_FEATURE + "_phone_number") + SettingsUtil.getUserPreference(REMINDER_FEATURE + "_mobile_email_suffix");
            EmailAddress = SettingsUtil.getUserPreference(REMINDER_FEATURE + "_email_address");
            UseEmailAddress = StringIntToBool(SettingsUtil.getUserPreference(REMINDER_FEATURE + "_use_email_address"), false);
            UseMobileAddress = StringIntToBool(SettingsUtil.getUserPreference(REMINDER_FEATURE + "_use_mobile_device"), false);
            TimeoutPeriod = SettingsUtil.getUserPreference(REMINDER_FEATURE + "_TimeoutPeriod");

            // With nothing stored, every kind of reminder is resent and every part is sent.
            SendAppointmentReminders = StringIntToBool(SettingsUtil.getUserPreference(REMINDER_FEATURE + "_SendAppointmentReminders"), true);
            SendRecurringAppointments = StringIntToBool(SettingsUtil.getUserPreference(REMINDER_FEATURE + "_SendRecurringAppointments"), true);
            SendTaskReminders = StringIntToBool(SettingsUtil.getUserPreference(REMINDER_FEATURE + "_SendTaskReminders"), true);
            SendEmailFollowUpReminders = StringIntToBool(SettingsUtil.getUserPreference(REMINDER_FEATURE + "_SendEmailFollowUpReminders"), true);
            SendSubject = StringIntToBool(SettingsUtil.getUserPreference(REMINDER_FEATURE + "_SendSubject"), true);
            SendStartTime = StringIntToBool(SettingsUtil.getUserPreference(REMINDER_FEATURE + "_SendStartTime"), true);
            SendEndTime = StringIntToBool(SettingsUtil.getUserPreference(REMINDER_FEATURE + "_SendEndTime"), true);
            SendLocation = StringIntToBool(SettingsUtil.getUserPreference(REMINDER_FEATURE + "_SendLocation"), true);
            SendBody = StringIntToBool(SettingsUtil.getUserPreference(REMINDER_FEATURE + "_SendBody"), true);
        }

        public void SaveSettings()
        {
            SettingsUtil.setUserPreference(REMINDER_FEATURE + "_enabled", BoolToStringInt(Enabled));
            SettingsUtil.setUserPreference(REMINDER_FEATURE + "_email_address", EmailAddress);
            SettingsUtil.setUserPreference(REMINDER_FEATURE + "_use_email_address", BoolToStringInt(UseEmailAddress));
            SettingsUtil.setUserPreference(REMINDER_FEATURE + "_use_mobile_device", BoolToStringInt(UseMobileAddress));
            SettingsUtil.setUserPreference(REMINDER_FEATURE + "_TimeoutPeriod", TimeoutPeriod);

            SettingsUtil.setUserPreference(REMINDER_FEATURE + "_SendAppointmentReminders", BoolToStringInt(SendAppointmentReminders));
            SettingsUtil.setUserPreference(REMINDER_FEATURE + "_SendRecurringAppointments", BoolToStringInt(SendRecurringAppointments));
            SettingsUtil.setUserPreference(REMINDER_FEATURE + "_SendTaskReminders", BoolToStringInt(SendTaskReminders));
            SettingsUtil.setUserPreference(REMINDER_FEATURE + "_SendEmailFollowUpReminders", BoolToStringInt(SendEmailFollowUpReminders));
            SettingsUtil.setUserPreference(REMINDER_FEATURE + "_SendSubject", BoolToStringInt(SendSubject));
            SettingsUtil.setUserPreference(REMINDER_FEATURE + "_SendStartTime", BoolToStringInt(SendStartTime));
            SettingsUtil.setUserPreference(REMINDER_FEATURE + "_SendEndTime", BoolToStringInt(SendEndTime));
            SettingsUtil.setUserPreference(REMINDER_FEATURE + "_SendLocation", BoolToStringInt(SendLocation));
            SettingsUtil.setUserPreference(REMINDER_FEATURE + "_SendBody", BoolToStringInt(SendBody));
        }

        /// <summary>
        /// True for "1", and for an empty string when defaultToTrue is set.
        /// </summary>
        private bool StringIntToBool(string input, bool defaultToTrue)
        {
            return (input == "1") || (input == "" && defaultToTrue);
        }

        private string BoolToStringInt(bool input)
        {
            return input ? "1" : "0";
        }
    }
}
