/*
 * Checks the trial licence shown at load: the number of days left, expiry after 30 days, and that
 * a failed purchase or activation leaves the trial as it was. The trial's start is kept under the
 * setting ID as a long date string. A test moves it back with Store and restarts to see the count
 * change. Each start stops at the UserLicenseInfo dialog until its button1 is clicked.
 */
using System;
using System.Windows.Forms;
using Xunit;
using static ReminderForwarding.Tests.StandInOutlook;

namespace ReminderForwarding.Tests
{
    public class LicenceTests
    {
        /// <summary>
        /// Reads the days-left message from the lblTrialState label of the open licence dialog.
        /// </summary>
        private static string TrialState()
        {
            Form licence = Dialog("UserLicenseInfo");
            return Ui(() => Find<Label>(licence, "lblTrialState").Text);
        }

        [Fact]
        public void FirstRunGrantsTheWholeTrialAndLaterStartsCountTheDaysDown()
        {
            using (StandInOutlook outlook = new StandInOutlook())
            {
                // On the first load the Welcome dialog comes first, then the licence dialog, then
                // UserPreferences, which is closed with button2.
                outlook.Load();
                Click(Dialog("Welcome"), "button1");
                Assert.Equal("You have 30 days left in your free trial of Reminder Forwarding.", TrialState());
                Click(Dialog("UserLicenseInfo"), "button1");
                Click(Dialog("UserPreferences"), "button2");
                outlook.WaitUntilLoaded();

                // Five days back leaves 30 - 5 = 25 days. This later start shows only the licence
                // dialog.
                Store("ID", DateTime.Now.AddDays(-5).ToLongDateString());
                outlook.Restart();
                Assert.Equal("You have 25 days left in your free trial of Reminder Forwarding.", TrialState());
                Click(Dialog("UserLicenseInfo"), "button1");
                outlook.WaitUntilLoaded();
            }
        }

        [Fact]
        public void ExpiredTrialStopsResendingAndForwarding()
        {
            using (StandInOutlook outlook = new StandInOutlook("UR", "9", "Reminders_enabled", "1", "Reminders_TimeoutPeriod", "0",
                "Reminders_use_email_address", "1", "Reminders_email_address", "me@example.com", "EmailForwarding_enabled", "1",
                "EmailForwarding_use_email_address", "1", "EmailForwarding_email_address", "me@example.com"))
            {
                outlook.Start();
                // Thirty-one days back is past the 30-day trial.
                Store("ID", DateTime.Now.AddDays(-31).ToLongDateString());
                outlook.Restart();
                Assert.Equal("Your free trial of Reminder Forwarding has expired.", TrialState());
                Click(Dialog("UserLicenseInfo"), "button1");
                outlook.WaitUntilLoaded();

                // Run returns the id of the stored appointment, which the reminder command then
                // names.
                string id = outlook.Run("appointment Team meeting|12/18/2026 10:00 AM|12/18/2026 11:00 AM|||no");
                outlook.Run("reminder " + id, "mail Alice Smith|alice@example.com|Lunch plans|noon?");
                // Neither the reminder nor the new mail may produce a mail, even after a further
                // tick.
                Assert.Empty(outlook.SentAfterATick());
            }
        }

        [Fact]
        public void PurchaseAndActivationThatESellerateRefusesLeaveTheTrial()
        {
            using (StandInOutlook outlook = new StandInOutlook("UR", "9"))
            {
                outlook.Load();
                Form licence = Dialog("UserLicenseInfo");
                Click(licence, "cmdPurchase");
                Assert.Equal("Your purchase of Reminder Forwarding Professional did not complete successfully", CloseMessageBox());
                // The serial is typed for automatic activation and cleared before manual
                // activation. Both attempts must fail with a message box.
                Type(licence, "txtSerialNumber", "RF-1234-5678");
                Click(licence, "cmdActivate");
                Assert.StartsWith("Product activation for Reminder Forwarding failed.", CloseMessageBox());
                Type(licence, "txtSerialNumber", "");
                Click(licence, "cmdManuallyActivate");
                Assert.StartsWith("Product activation for Reminder Forwarding failed.", CloseMessageBox());
                Assert.Equal("You have 30 days left in your free trial of Reminder Forwarding.", TrialState());
                Click(licence, "button1");
                outlook.WaitUntilLoaded();

                // The AM mode key stays L, and a restart still shows the full 30 days, so the
                // failed attempts changed neither the mode nor the trial.
                Assert.Equal("L", SettingsUtil.GetAppModeKey("AM"));
                outlook.Restart();
                Assert.Equal("You have 30 days left in your free trial of Reminder Forwarding.", TrialState());
                Click(Dialog("UserLicenseInfo"), "button1");
                outlook.WaitUntilLoaded();
            }
        }
    }
}
