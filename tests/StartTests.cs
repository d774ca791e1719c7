/*
 * Checks what starting and quitting the add-in leave behind: the toolbar button on the Standard
 * command bar, and a trace file beside the add-in's assembly when the "debug" preference is on.
 * Each test also checks that no message box was left showing.
 */
using System.IO;
using System.Reflection;
using Microsoft.Office.Core;
using Xunit;

namespace ReminderForwarding.Tests
{
    public class StartTests
    {
        [Fact]
        public void LoadingAddsTheToolbarButtonAndQuitRemovesIt()
        {
            using (StandInOutlook outlook = new StandInOutlook("UR", "9"))
            {
                outlook.Start();
                // The collection is captured before quitting so the same object shows the button
                // gone afterwards.
                CommandBarControls controls = outlook.Host.Outlook.ActiveExplorer().CommandBars["Standard"].Controls;
                Assert.NotNull(controls["ReminderForwarding"]);

                outlook.Run("quit");
                Assert.Null(controls["ReminderForwarding"]);
                Assert.False(StandInOutlook.IsOpen(""));
            }
        }

        [Fact]
        public void DebugPreferenceTracesFromTheStartToDebugTxtBesideTheAddIn()
        {
            string trace = Path.Combine(Path.GetDirectoryName(typeof(ThisApplication).Assembly.Location), "debug.txt");
            // Deleting the file first means every line read later was written during this test.
            File.Delete(trace);
            // Outlook loads the add-in in a new process, where no trace path has been set yet.
            typeof(ThisApplication).GetField("m_debugPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

            using (StandInOutlook outlook = new StandInOutlook("UR", "9", "debug", "true", "Reminders_enabled", "1"))
            {
                outlook.Start();
                // Waiting past a tick lets the timer's check run at least once, so its trace line
                // is in the file.
                outlook.SentAfterATick();
                Assert.False(StandInOutlook.IsOpen(""));
            }

            string[] lines = File.ReadAllLines(trace);
            Assert.Contains(lines, line => line.EndsWith("    CheckForStaleMessages..."));
        }
    }
}
