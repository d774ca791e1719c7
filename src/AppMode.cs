/*
 * Holds the licence state: licensed, expired, and remaining trial days.
 */
namespace ReminderForwarding
{
    public struct AppMode
    {
        public bool Licensed;
        public bool Expired;
        public int TrialDaysLeft;
    }
}
