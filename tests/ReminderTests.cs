/*
 * Checks that the add-in resends unanswered reminders as mail, by driving it through
 * StandInOutlook. Each test stores settings and creates items with typed commands that return
 * their ids. It then fires reminders with "reminder <id>" and inspects the mails captured as they
 * are sent. Outlook(...) starts every test from the same base settings, appends the test's own
 * pairs after them and starts the add-in. Sent(n) waits for at least n mails. SentAfterATick
 * sleeps past the add-in's timer, so a test can also show that nothing more, or nothing at all,
 * was sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using Xunit;

namespace ReminderForwarding.Tests
{
    public class ReminderTests
    {
        /// <summary>
        /// Expected bodies join their lines with Environment.NewLine rather than a fixed line
        /// break.
        /// </summary>
        private static readonly string NL = Environment.NewLine;

        /// <summary>
        /// Reminders on, resent at the first tick after they fire, to me@example.com.
        /// </summary>
        private static StandInOutlook Outlook(params string[] settings)
        {
            // These are name and value pairs. StandInOutlook.Store writes pairs in order, so a
            // pair a test passes with a name already used here is stored after it;
            // ReminderIsNotResentBeforeTheTimeout raises the timeout this way.
            string[] reminders = { "UR", "9", "Reminders_enabled", "1", "Reminders_TimeoutPeriod", "0",
                "Reminders_use_email_address", "1", "Reminders_email_address", "me@example.com" };
            StandInOutlook outlook = new StandInOutlook(reminders.Concat(settings).ToArray());
            // Start also answers the licence dialog shown at load and waits up to ten seconds for
            // loading to end, so the object returned is ready for Run.
            outlook.Start();
            return outlook;
        }

        [Fact]
        public void UnansweredReminderIsResentOnceToEachAddressWithTheStoredParts()
        {
            // Both the mobile and the email address are turned on; the expected mobile address is
            // the phone number followed by the suffix.
            using (StandInOutlook outlook = Outlook("Reminders_use_mobile_device", "1", "Reminders_phone_number", "5551234567",
                "Reminders_mobile_email_suffix", "@vtext.com", "Reminders_SendLocation", "0"))
            {
                // Run returns what the command printed, which serves here as the item's id for the
                // later reminder command.
                string id = outlook.Run("appointment Team meeting|12/18/2026 10:00 AM|12/18/2026 11:00 AM|Room 4|Bring the plan|no");
                outlook.Run("reminder " + id);

                // Waiting for two mails first stops the later count from being taken before
                // anything was sent. If the list still holds exactly two after the tick, there was
                // no second resend.
                outlook.Sent(2);
                List<MailItem> sent = outlook.SentAfterATick();
                // The mobile address is expected first, then the email address.
                Assert.Equal(new[] { "5551234567@vtext.com", "me@example.com" }, sent.Select(mail => mail.To));
                foreach (MailItem mail in sent)
                {
                    Assert.Equal("Reminder:Team meeting", mail.Subject);
                    // The location stored with the appointment is absent from the body because
                    // Reminders_SendLocation was stored as 0.
                    Assert.Equal("Team meeting" + NL + "Starts:12/18/2026 10:00 AM" + NL + "Ends:12/18/2026 11:00 AM" + NL + "Bring the plan", mail.Body);
                }
            }
        }

        [Fact]
        public void TaskAndFlaggedMailRemindersAreResent()
        {
            using (StandInOutlook outlook = Outlook())
            {
                string task = outlook.Run("task Call Bob|12/19/2026 9:00 AM|about the plan");
                string flagged = outlook.Run("flagged Invoice|12/20/2026 5:00 PM|Pay it");
                // Both reminders fire in one UI step and are resent by the same tick, so the order
                // of the two mails is not fixed; hence the sort by subject below.
                outlook.Run("reminder " + task, "reminder " + flagged);

                List<MailItem> sent = outlook.Sent(2).OrderBy(mail => mail.Subject).ToList();
                Assert.Equal(new[] { "Reminder:Call Bob", "Reminder:Invoice" }, sent.Select(mail => mail.Subject));
                // The due time is expected with seconds, although the task was created without
                // them.
                Assert.Equal("Task: Call Bob" + NL + "Due: 12/19/2026 9:00:00 AM" + NL + "about the plan", sent[0].Body);
                Assert.Equal("Email flagged for follow up: " + NL + "Invoice" + NL + "Due by: 12/20/2026 5:00:00 PM" + NL + "Email Body: Pay it", sent[1].Body);
            }
        }

        [Fact]
        public void RemindersOfAKindTurnedOffAreNotResent()
        {
            // Task, follow-up flag and recurring appointment reminders are each switched off, so
            // of the four reminders fired only the single appointment qualifies.
            using (StandInOutlook outlook = Outlook("Reminders_SendTaskReminders", "0", "Reminders_SendEmailFollowUpReminders", "0",
                "Reminders_SendRecurringAppointments", "0"))
            {
                string task = outlook.Run("task Call Bob|12/19/2026 9:00 AM|");
                string flagged = outlook.Run("flagged Invoice|12/20/2026 5:00 PM|");
                string recurring = outlook.Run("appointment Standup|12/18/2026 9:00 AM|12/18/2026 9:15 AM||daily|yes");
                string single = outlook.Run("appointment Review|12/18/2026 2:00 PM|12/18/2026 3:00 PM|||no");
                outlook.Run("reminder " + task, "reminder " + flagged, "reminder " + recurring, "reminder " + single);

                // All four fired together, so one tick resends whichever of them are due.
                Assert.Equal("Reminder:Review", outlook.Sent(1).Single().Subject);
            }
        }

        [Fact]
        public void ReminderAnsweredOrItemOpenedOrChangedIsNotResent()
        {
            using (StandInOutlook outlook = Outlook())
            {
                // The control task is fired only after every answered case, to show that a
                // reminder left unanswered is still resent.
                string appointment = outlook.Run("appointment Team meeting|12/18/2026 10:00 AM|12/18/2026 11:00 AM|||no");
                string task = outlook.Run("task Call Bob|12/19/2026 9:00 AM|");
                string control = outlook.Run("task Control|12/19/2026 9:00 AM|");

                // Each answer comes in the same UI step as its reminder, before any tick, and
                // leaves nothing pending.
                string[][] answered =
                {
                    new[] { appointment, "snooze " + appointment },
                    new[] { appointment, "changereminder " + appointment },
                    new[] { appointment, "dismiss " + appointment },
                    new[] { appointment, "open " + appointment },
                    new[] { appointment, "change " + appointment + "|Team meeting moved" },
                    new[] { task, "open " + task },
                    new[] { task, "change " + task + "|Call Bob today" },
                };
                // Ui reads the add-in's static list on the thread that runs its commands, after
                // each reminder has been fired and answered within one Run.
                foreach (string[] step in answered)
                {
                    outlook.Run("reminder " + step[0], step[1]);
                    Assert.Equal(0, StandInOutlook.Ui(() => ThisApplication.m_alertedAppointmentList.Count));
                }
                outlook.Run("reminder " + control);

                // Sent(1) returns as soon as one mail exists, and Single fails if any answered
                // reminder had also been resent by then.
                Assert.Equal("Reminder:Control", outlook.Sent(1).Single().Subject);
            }
        }

        [Fact]
        public void ReminderIsNotResentBeforeTheTimeout()
        {
            // The pair stored after the base zero timeout raises it to 3600, so no mail is
            // expected within the roughly four seconds SentAfterATick waits.
            using (StandInOutlook outlook = Outlook("Reminders_TimeoutPeriod", "3600"))
            {
                string id = outlook.Run("appointment Team meeting|12/18/2026 10:00 AM|12/18/2026 11:00 AM|||no");
                outlook.Run("reminder " + id);

                Assert.Empty(outlook.SentAfterATick());
            }
        }
    }
}
