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
                CommandBarControls controls = outlook.Host.Outlook.ActiveExplorer().CommandBars["Standard"].Controls;
                Assert.NotNull(controls["ReminderForwarding"]);

                outlook.Run("quit");
                Assert.Null(controls["ReminderForwarding"]);
                Assert.False(StandInOutlook.IsOpen(""));
            }
        }
    }
}
