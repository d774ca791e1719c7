/*
 * Stand-in for Redemption, which reads and sends Outlook items without Outlook's security prompt.
 * Each Safe*Item wraps the Outlook item set as its Item and reads from it; SafeMailItem's Send
 * sends the wrapped mail through Outlook. MAPIUtils has nothing to flush: the stand-in Outlook
 * hands a mail on as soon as it is sent.
 */
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Redemption
{
    public class SafeMailItemClass
    {
        public object Item;

        public string Body
        {
            get { return ((Outlook.MailItem)Item).Body; }
        }

        public string SenderName
        {
            get { return ((Outlook.MailItem)Item).SenderName; }
        }

        public string SenderEmailAddress
        {
            get { return ((Outlook.MailItem)Item).SenderEmailAddress; }
        }

        public void Send()
        {
            ((Outlook.MailItem)Item).Send();
        }
    }

    public class SafeAppointmentItemClass
    {
        public object Item;

        public string Body
        {
            get { return ((Outlook.AppointmentItem)Item).Body; }
        }
    }

    public class SafeTaskItemClass
    {
        public object Item;

        public string Body
        {
            get { return ((Outlook.TaskItem)Item).Body; }
        }
    }

    public class MAPIUtilsClass
    {
        public void DeliverNow(int flags, int parentWindow)
        {
        }

        public void Cleanup()
        {
        }
    }
}
