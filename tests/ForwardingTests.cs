using System;
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using Xunit;

namespace ReminderForwarding.Tests
{
    public class ForwardingTests
    {
        private static readonly string NL = Environment.NewLine;

        /// <summary>
        /// Forwarding on, to fwd@example.com.
        /// </summary>
        private static StandInOutlook Outlook(params string[] settings)
        {
            // Settings are name and value pairs, and a test's extra pairs follow these. The add-in
            // is started before it is returned, so every test begins with forwarding running.
            string[] forwarding = { "UR", "9", "EmailForwarding_enabled", "1",
                "EmailForwarding_use_email_address", "1", "EmailForwarding_email_address", "fwd@example.com" };
            StandInOutlook outlook = new StandInOutlook(forwarding.Concat(settings).ToArray());
            outlook.Start();
            return outlook;
        }

        [Fact]
        public void NewMailIsForwardedWithItsSenderAndSubjectOnTop()
        {
            using (StandInOutlook outlook = Outlook())
            {
                // A meeting request arrives in the inbox too; it is no mail and is passed over.
                outlook.Run("meeting Budget review|Please accept",
                    "mail Alice Smith|alice@example.com|Lunch plans|Shall we meet at noon?");

                // Single also proves that the meeting request, delivered first, produced no second
                // mail.
                MailItem forwarded = outlook.Sent(1).Single();
                Assert.Equal("fwd@example.com", forwarded.To);
                Assert.Equal("Forwarded email from: Alice Smith", forwarded.Subject);
                // The body holds a line with the sender's address, with no space after the colon,
                // then a line with the original subject, then the original body.
                Assert.Equal("Sender's Email Address:alice@example.com" + NL + "Subject: Lunch plans" + NL + "Shall we meet at noon?", forwarded.Body);
            }
        }

        [Fact]
        public void OnlyMailThatPassesEveryRuleIsForwardedAndItsBodyIsCut()
        {
            // The trailing comma leaves an empty item that must not match every subject.
            using (StandInOutlook outlook = Outlook("EmailForwarding_SubjectWordsFilterEnabled", "1", "EmailForwarding_SubjectWordsFilter", "report,minutes,",
                "EmailForwarding_SenderAddressNegativeFilterEnabled", "1", "EmailForwarding_EmailAddressFilter", "boss@",
                "EmailForwarding_BodyWordsNegativeFilteredEnabled", "1", "EmailForwarding_BodyWordsFilter", "unsubscribe",
                "EmailForwarding_ForwardPartOfBody", "1", "NumberOfBodyCharactersToSend", "10"))
            {
                outlook.Run("mail Ann|ann@example.com|Lunch|no subject word",
                    "mail Boss|boss@example.com|Weekly report|excluded sender",
                    "mail News|news@example.com|Monthly REPORT|click to unsubscribe",
                    "mail Me|fwd@example.com|Report from myself|own address",
                    "mail Ann|ann@example.com|Meeting minutes|The minutes of Monday's meeting");

                MailItem forwarded = outlook.Sent(1).Single();
                // Only the original body is cut to ten characters, so "The minutes of..." becomes
                // "The minute", while the two header lines stay whole.
                Assert.Equal("Sender's Email Address:ann@example.com" + NL + "Subject: Meeting minutes" + NL + "The minute", forwarded.Body);
            }
        }

        [Fact]
        public void MailIsForwardedOnlyInsideTheTimeWindow()
        {
            DateTime now = DateTime.Now;
            // Each window is two short clock times around now. Windows 0 and 3 contain the current
            // minute. Window 4 also wraps midnight, but it runs from a minute ahead round to a
            // minute ago, so it leaves out just the present.
            string[][] windows =
            {
                new[] { now.AddMinutes(-1).ToShortTimeString(), now.AddMinutes(1).ToShortTimeString() },
                new[] { now.AddMinutes(1).ToShortTimeString(), now.AddMinutes(2).ToShortTimeString() },
                new[] { now.AddMinutes(-2).ToShortTimeString(), now.AddMinutes(-1).ToShortTimeString() },
                // Start later than end: the window runs across midnight.
                new[] { now.AddMinutes(-1).ToShortTimeString(), now.AddMinutes(-2).ToShortTimeString() },
                new[] { now.AddMinutes(1).ToShortTimeString(), now.AddMinutes(-1).ToShortTimeString() },
            };
            foreach (string[] window in windows)
            {
                using (StandInOutlook outlook = Outlook("EmailForwarding_TimeSpanEnabled", "1",
                    "EmailForwarding_StartingTimeSpan", window[0], "EmailForwarding_EndingTimeSpan", window[1]))
                {
                    outlook.Run("mail Alice Smith|alice@example.com|Lunch plans|noon?");
                    // window == windows[0] compares array references, picking out the two windows
                    // that must forward one mail; the other three must forward none.
                    Assert.Equal(window == windows[0] || window == windows[3] ? 1 : 0, outlook.Sent(0).Count);
                }
            }
        }
    }
}
