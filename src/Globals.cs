/*
 * The running add-in: Initialize in the designer half of ThisApplication sets it, so static code
 * can reach the instance.
 */
namespace ReminderForwarding
{
    internal static class Globals
    {
        internal static ThisApplication ThisApplication;
    }
}
