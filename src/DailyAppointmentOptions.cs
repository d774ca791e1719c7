/*
 * Holds the daily appointment summary settings: the destination addresses, whether the feature is
 * on, the send time and which appointment fields to include. The constructor loads every value
 * from SettingsUtil user preferences. Callers then change the public fields and call SaveSettings
 * to write them back. Flags are stored as "1" or "0" strings and the time as a short time string,
 * so each value comes back the same after a save and a reload.
 */
using System;
using System.Windows.Forms;
using Outlook = Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Core;

namespace ReminderForwarding
{
    public class DailyAppointmentOptions
    {
        public bool UseMobileAddress;
        public bool UseEmailAddress;
        public bool Enabled;
        public DateTime TimeToSendAppointments;
        /// <summary>
        /// Neither ReadSettings nor SaveSettings touches this flag, so every new instance starts
        /// with false.
        /// </summary>
        public bool AppointmentsHaveBeenSentToday;
        /// <summary>
        /// MobileAddress is never saved. ReadSettings rebuilds it from PhoneNumber and
        /// MobileEmailSuffix, so editing those two fields changes it only after settings are read
        /// again, for example in a new instance.
        /// </summary>
        public string MobileAddress = "";
        public string EmailAddress = "";
        public string MobileEmailSuffix = "";
        public string PhoneNumber = "";
        public bool SendSubject = true;
        public bool SendLocation = true;
        public bool SendBody = true;
        public bool SendStartTime = true;
        public bool SendEndTime = true;
        public bool SendRecurringAppointments = true;
        public bool SendAppointmentsForSameDay = true;
		
        public DailyAppointmentOptions()
        {
            ReadSettings();
        }
		
        private void ReadSettings()
        {
            MobileAddress = SettingsUtil.getUserPreference("DailyAppointments_phone_number") + SettingsUtil.getUserPreference("DailyAppointments_mobile_email_suffix");
            EmailAddress = SettingsUtil.getUserPreference("DailyAppointments_email_address");
            // Without the default argument, any value other than "1", including an empty one,
            // reads as false, so these features stay off until they are saved as enabled.
            UseEmailAddress = StringIntToBool(SettingsUtil.getUserPreference("DailyAppointments_use_email_address"));
            UseMobileAddress = StringIntToBool(SettingsUtil.getUserPreference("DailyAppointments_use_mobile_device"));
            MobileEmailSuffix = SettingsUtil.getUserPreference("DailyAppointments_mobile_email_suffix");
            PhoneNumber = SettingsUtil.getUserPreference("DailyAppointments_phone_number");
            Enabled = StringIntToBool(SettingsUtil.getUserPreference("DailyAppointments_enabled"));
            // defaultToTrue makes an empty stored value read as true, so a profile with nothing
            // saved sends same-day appointments.
            SendAppointmentsForSameDay = StringIntToBool(SettingsUtil.getUserPreference("DailyAppointments_send_same_days_appointments"), true);
            string sendTimeString = SettingsUtil.getUserPreference("DailyAppointments_send_time");
            DateTime sendTime;
            try
            {
                // A time-only string such as "6:30 PM" parses to today's date at that time. Only
                // the time of day matters, because SaveSettings keeps just ToShortTimeString.
                sendTime = DateTime.Parse(sendTimeString);
            }
            catch
            {
                // A null value (ArgumentNullException) or text that cannot be parsed
                // (FormatException) falls back to 7:00 AM today.
                sendTime = DateTime.Parse("7:00 AM");
            }
            TimeToSendAppointments = sendTime;

            SendSubject = StringIntToBool(SettingsUtil.getUserPreference("DailyAppointments_SendSubject"), true);
            SendLocation = StringIntToBool(SettingsUtil.getUserPreference("DailyAppointments_SendLocation"), true);
            SendBody = StringIntToBool(SettingsUtil.getUserPreference("DailyAppointments_SendBody"), true);
            SendStartTime = StringIntToBool(SettingsUtil.getUserPreference("DailyAppointments_SendStartTime"), true);
            SendEndTime = StringIntToBool(SettingsUtil.getUserPreference("DailyAppointments_SendEndTime"), true);
            SendRecurringAppointments = StringIntToBool(SettingsUtil.getUserPreference("DailyAppointments_SendRecurringAppointments"), true);
        }

        public void SaveSettings()
        {
            SettingsUtil.setUserPreference("DailyAppointments_send_same_days_appointments", BoolToStringInt(SendAppointmentsForSameDay));
            // Writes the time in the current culture's short time format, which DateTime.Parse in
            // ReadSettings reads back.
            SettingsUtil.setUserPreference("DailyAppointments_send_time", TimeToSendAppointments.ToShortTimeString());
            SettingsUtil.setUserPreference("DailyAppointments_phone_number", PhoneNumber);
            SettingsUtil.setUserPreference("DailyAppointments_mobile_email_suffix", MobileEmailSuffix);
            SettingsUtil.setUserPreference("DailyAppointments_email_address", EmailAddress);
            SettingsUtil.setUserPreference("DailyAppointments_enabled", BoolToStringInt(Enabled));
            SettingsUtil.setUserPreference("DailyAppointments_use_email_address", BoolToStringInt(UseEmailAddress));
            SettingsUtil.setUserPreference("DailyAppointments_use_mobile_device", BoolToStringInt(UseMobileAddress));
            SettingsUtil.setUserPreference("DailyAppointments_mobile_email_suffix", MobileEmailSuffix);
            SettingsUtil.setUserPreference("DailyAppointments_phone_number", PhoneNumber);

            SettingsUtil.setUserPreference("DailyAppointments_SendSubject", BoolToStringInt(SendSubject));
            SettingsUtil.setUserPreference("DailyAppointments_SendLocation", BoolToStringInt(SendLocation));
            SettingsUtil.setUserPreference("DailyAppointments_SendBody", BoolToStringInt(SendBody));
            SettingsUtil.setUserPreference("DailyAppointments_SendStartTime", BoolToStringInt(SendStartTime));
            SettingsUtil.setUserPreference("DailyAppointments_SendEndTime", BoolToStringInt(SendEndTime));
            SettingsUtil.setUserPreference("DailyAppointments_SendRecurringAppointments", BoolToStringInt(SendRecurringAppointments));
        }

        /// <summary>
        /// Returns true for "1", and for an empty string only when defaultToTrue is set. For
        /// example, ("", true) gives true, ("", false) gives false, and ("yes", true) or null gives
        /// false.
        /// </summary>
        private bool StringIntToBool(string input, bool defaultToTrue)
        {
            return ((input == "1") || (input == "" && defaultToTrue == true)) ? true : false;
        }

        private string BoolToStringInt(bool input)
        {
            string result = "0";
            if (input == true)
            {
                result = "1";
            }
            else
            {
                result = "0";
            }
            return result;
        }
        /// <summary>
        /// Strict form: only "1" is true, so empty or null values read as false.
        /// </summary>
        private bool StringIntToBool(string input)
        {
            return (input == "1") ? true : false;
        }
    }
}
