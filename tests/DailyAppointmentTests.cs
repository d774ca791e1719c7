/*
 * Checks that the add-in mails each appointment of one chosen day to the configured address at the
 * configured send time, once for today's appointments and once for tomorrow's, as the same-day
 * setting picks. The calendar is filled through Run before Start loads the add-in, and the send
 * time is set to the current minute, so the first tick already falls due.
 */
using System;
using System.Linq;
using System.Threading;
using Microsoft.Office.Interop.Outlook;
using Xunit;

namespace ReminderForwarding.Tests
{
    public class DailyAppointmentTests
    {
        /// <summary>
        /// Joins a date and a clock time into the text form that the appointment commands take,
        /// such as the day's short date followed by 2:00 PM.
        /// </summary>
        private static string At(DateTime day, string time)
        {
            return day.ToShortDateString() + " " + time;
        }

        [Fact]
        public void EachAppointmentOfTheChosenDayIsMailedOnceAtTheSendTime()
        {
            // With sameDay true the chosen day is today and the same-day setting is 1; with false
            // it is tomorrow and the setting is 0.
            foreach (bool sameDay in new[] { true, false })
            {
                // The send time is a clock minute: leave room for a tick inside it.
                if (DateTime.Now.Second > 45)
                    Thread.Sleep((61 - DateTime.Now.Second) * 1000);

                DateTime day = sameDay ? DateTime.Today : DateTime.Today.AddDays(1);
                using (StandInOutlook outlook = new StandInOutlook("UR", "9", "DailyAppointments_enabled", "1",
                    "DailyAppointments_use_email_address", "1", "DailyAppointments_email_address", "me@example.com",
                    "DailyAppointments_send_time", DateTime.Now.ToShortTimeString(), "DailyAppointments_SendRecurringAppointments", "0",
                    "DailyAppointments_send_same_days_appointments", sameDay ? "1" : "0"))
                {
                    // The calendar is filled before the add-in loads, so its first tick finds it.
                    outlook.Run("appointment Review|" + At(day, "2:00 PM") + "|" + At(day, "3:00 PM") + "|||no",
                        "appointment Standup|" + At(day, "9:00 AM") + "|" + At(day, "9:15 AM") + "|||no",
                        "appointment Daily call|" + At(day, "8:00 AM") + "|" + At(day, "8:30 AM") + "|||yes",
                        "appointment Night shift|" + At(day.AddDays(-1), "11:00 PM") + "|" + At(day, "1:00 AM") + "|||no",
                        "appointment Late flight|" + At(day, "11:00 PM") + "|" + At(day.AddDays(1), "1:00 AM") + "|||no",
                        "appointment Other day|" + At(day.AddDays(sameDay ? 1 : -1), "10:00 AM") + "|" + At(day.AddDays(sameDay ? 1 : -1), "11:00 AM") + "|||no");
                    outlook.Start();

                    outlook.Sent(2);
                    // The mails are read again after a further tick, so the assertions fail if a
                    // tick in the same minute mails an appointment a second time.
                    MailItem[] sent = outlook.SentAfterATick().ToArray();
                    // Of the six appointments only Standup and Review start and end inside the
                    // chosen day and are not recurring. Night shift begins the day before, Late
                    // flight ends the day after, Other day is on another date, and Daily call has
                    // yes in its last field while SendRecurringAppointments is 0. They must arrive
                    // ordered by start, 9:00 AM before 2:00 PM.
                    Assert.Equal(new[] { "Standup", "Review" }, sent.Select(mail => mail.Body.Split('\n')[0].Trim()));
                    // The subject names the weekday of the chosen day, so it is tomorrow's weekday
                    // when sameDay is false.
                    Assert.All(sent, mail => Assert.Equal("Appointment on " + day.DayOfWeek, mail.Subject));
                    Assert.All(sent, mail => Assert.Equal("me@example.com", mail.To));
                }
            }
        }
    }
}
