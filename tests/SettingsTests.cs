/*
 * Drives the add-in's settings dialogs as a user would, on the shared UI thread, and then checks
 * what was stored. The checks go through SettingsUtil, or through ReminderOptions and
 * ForwardingOptions built after the dialogs close. Clicks are posted rather than run directly, so
 * a modal dialog they open does not block the test. The test then looks up the next dialog by
 * name, and WaitUntilClosed confirms that a closing click was accepted. A message box that appears
 * where a dialog was expected fails the test with its text.
 */
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static ReminderForwarding.Tests.StandInOutlook;

namespace ReminderForwarding.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void ToolbarButtonShowsWelcomeFirstThenTheSettingsTheAddInActsOn()
        {
            using (StandInOutlook outlook = new StandInOutlook())
            {
                // With an empty settings store, loading shows Welcome and then the licence dialog,
                // and Reminders_enabled reads "0" afterwards.
                outlook.Load();
                Click(Dialog("Welcome"), "button2");
                Click(Dialog("UserLicenseInfo"), "button1");
                outlook.WaitUntilLoaded();
                Assert.Equal("0", SettingsUtil.getUserPreference("Reminders_enabled"));

                // Post returns at once because the toolbar click stays inside modal dialogs until
                // they close; its handle is awaited only after UserPreferences is confirmed.
                WaitHandle clicked = outlook.Post("click ReminderForwarding");
                // Welcome comes up again on the toolbar click, and this time its button1 leads on
                // to UserPreferences.
                Click(Dialog("Welcome"), "button1");
                Form preferences = Dialog("UserPreferences");
                Check(preferences, "cbRemindersEnabled", true);
                // A timeout of 0 lets the reminder below be resent without waiting.
                Type(preferences, "txtTimeout", "0");
                Click(preferences, "cmdReminderAddress");
                Form address = Dialog("ChooseMobileAddress");
                Check(address, "cboUseEmailAddress", true);
                Type(address, "txtEmailAddress", "me@example.com");
                Click(address, "button1");
                WaitUntilClosed("ChooseMobileAddress");
                Click(preferences, "button1");
                Assert.True(clicked.WaitOne(10000));

                // The reminder reaching the address typed in the dialog shows that the settings
                // saved through the dialogs are the ones the add-in acts on.
                string id = outlook.Run("appointment Team meeting|12/18/2026 10:00 AM|12/18/2026 11:00 AM|||no");
                outlook.Run("reminder " + id);
                Assert.Equal("me@example.com", outlook.Sent(1).Single().To);
            }
        }

        [Fact]
        public void AddressDialogRefusesAMissingPhoneNumberOrProviderAndAnInvalidAddress()
        {
            using (StandInOutlook outlook = new StandInOutlook("UR", "9"))
            {
                Form preferences = outlook.OpenSettings();
                Click(preferences, "cmdReminderAddress");
                Form address = Dialog("ChooseMobileAddress");

                // Each refusal shows a message box and keeps the dialog open; CloseMessageBox
                // returns the box's text and closes it, so the next attempt can be made.
                Check(address, "cboUseMobilePhone", true);
                Click(address, "button1");
                Assert.StartsWith("You have not entered your mobile phone number.", CloseMessageBox());
                // The number is typed with punctuation, but the mobile address checked at the end
                // holds digits only.
                Type(address, "txtPhoneNumber", "(555) 123-4567");
                Click(address, "button1");
                Assert.StartsWith("You have not selected your mobile provider.", CloseMessageBox());
                // The provider is set through SelectedItem on the UI thread, because Check and
                // Type handle only check boxes, radio buttons and text.
                Ui(() => Find<ComboBox>(address, "cboProvider").SelectedItem = "Verizon");
                Check(address, "cboUseEmailAddress", true);
                // An address that starts with "@" is refused. The phone number preference is still
                // empty afterwards, so nothing from a refused attempt was saved.
                Type(address, "txtEmailAddress", "@example.com");
                Click(address, "button1");
                Assert.StartsWith("You have not entered a valid email address.", CloseMessageBox());
                Assert.Equal("", SettingsUtil.getUserPreference("Reminders_phone_number"));

                Type(address, "txtEmailAddress", "me@example.com");
                Click(address, "button1");
                WaitUntilClosed("ChooseMobileAddress");
                Click(preferences, "button1");
                WaitUntilClosed("UserPreferences");

                // The options are read after both dialogs have closed. The mobile address is built
                // from the cleaned number plus the chosen provider's suffix.
                ReminderOptions options = new ReminderOptions();
                Assert.Equal("5551234567@vtext.com", options.MobileAddress);
                Assert.Equal("me@example.com", options.EmailAddress);
                Assert.True(options.UseMobileAddress && options.UseEmailAddress);
            }
        }

        [Fact]
        public void RulesDialogKeepsOneOfEachIncludeAndExcludePairAndTheBodyChoice()
        {
            using (StandInOutlook outlook = new StandInOutlook("UR", "9"))
            {
                Form preferences = outlook.OpenSettings();
                Click(preferences, "cmdForwardingRules");
                Form rules = Dialog("CustomForwardingRules");

                // The include and exclude subject-word filters exclude each other: checking the
                // second unchecks the first.
                Check(rules, "cbSubjectWordsFilterEnabled", true);
                Check(rules, "cbSubjectWordsNegativeFilterEnabled", true);
                Assert.False(Ui(() => Find<CheckBox>(rules, "cbSubjectWordsFilterEnabled").Checked));
                Type(rules, "txtSubjectWord", "report");
                Click(rules, "cmdAddSubjectWord");
                // The character count box stays disabled until forwarding part of the body is
                // chosen.
                Assert.False(Ui(() => Find<TextBox>(rules, "txtNumberOfCharacters").Enabled));
                Check(rules, "rdoForwardPartOfBody", true);
                Assert.True(Ui(() => Find<TextBox>(rules, "txtNumberOfCharacters").Enabled));
                Type(rules, "txtNumberOfCharacters", "20");
                // button8 closes the rules dialog, and its choices are still stored after
                // UserPreferences is closed with button2.
                Click(rules, "button8");
                WaitUntilClosed("CustomForwardingRules");
                Click(preferences, "button2");
                WaitUntilClosed("UserPreferences");

                ForwardingOptions options = new ForwardingOptions();
                Assert.False(options.SubjectWordsFilterEnabled);
                Assert.True(options.SubjectWordsNegativeFilterEnabled);
                Assert.Equal(new[] { "report" }, options.SubjectFilterWords);
                Assert.True(options.ForwardPartOfBody);
                Assert.False(options.ForwardFullBody);
                // The character count is kept as the text that was typed.
                Assert.Equal("20", options.NumberOfBodyCharactersToSend);
            }
        }
    }
}
