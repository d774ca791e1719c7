/*
 * Sends a plain-text mail through the running Outlook instance. SendMail builds and saves an
 * Outlook mail item, hands it to a Redemption SafeMailItem to send, asks MAPI to deliver at once,
 * then runs a command bar control if one is found. The COM helpers created on each call are
 * released in the finally block.
 */
using System;

using System.Windows.Forms;

using Outlook = Microsoft.Office.Interop.Outlook;

namespace ReminderForwarding
{
    public class EmailUtil: IDisposable
    {
        private bool disposed = false;

        private Outlook.Application m_applicationObject;
        private string m_appName = "Reminder Forwarding";

        public EmailUtil(Outlook.Application applicationObject)
        {
            m_applicationObject = applicationObject;
        }

        public void SendMail(string subject, string body, string address)
        {
            Redemption.SafeMailItemClass safeItem = new Redemption.SafeMailItemClass();

            Redemption.MAPIUtilsClass MAPIUtils = new Redemption.MAPIUtilsClass();
            Microsoft.Office.Core.CommandBarButton button = null;
            try
            {
                // An address of two characters or fewer, including an empty one, returns without
                // sending and without any message. A null address throws into the catch.
                if (address.Length > 2)
                {
                    Outlook.MailItem item = m_applicationObject.CreateItem(Outlook.OlItemType.olMailItem) as Outlook.MailItem;
                    item.Subject = subject;
                    item.To = address;
                    item.Body = body;
                    item.Save();

                    safeItem.Item = item;
                    safeItem.Send();

                    MAPIUtils.DeliverNow(0, 0);
                    MAPIUtils.Cleanup();

                    // Runs after the mail has already gone out, so an exception from here still
                    // reports an error even though the send succeeded. Outlook running with no
                    // window open has no explorer, and then this step is skipped.
                    Outlook.Explorer explorer = m_applicationObject.ActiveExplorer();
                    if (explorer != null)
                        button = (Microsoft.Office.Core.CommandBarButton)explorer.CommandBars.FindControl(Microsoft.Office.Core.MsoControlType.msoControlButton, 7095, Type.Missing, Type.Missing);
                    if (button != null)
                    {
                        button.Execute();
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are shown in a modal MessageBox instead of being rethrown, so callers
                // cannot tell that a send failed.
                string logMessage = "An error has occurred in SendMail: " + e.ToString();
                MessageBox.Show(logMessage, m_appName);
            }
            finally
            {
                if (MAPIUtils != null && System.Runtime.InteropServices.Marshal.IsComObject(MAPIUtils))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(MAPIUtils);
                }
                if (safeItem != null && System.Runtime.InteropServices.Marshal.IsComObject(safeItem))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(safeItem);
                }
                if (button != null && System.Runtime.InteropServices.Marshal.IsComObject(button))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(button);
                }
            }
        }

        #region IDisposable Members

        ~EmailUtil()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposeManagedResources)
        {
            if (!this.disposed)
            {
                // This only drops the reference; the Outlook application object is not released
                // here.
                m_applicationObject = null;

                this.disposed = true;
            }
        }

        #endregion
    }
}
