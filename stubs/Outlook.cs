/*
 * Stand-in for Outlook's object model (Microsoft.Office.Interop.Outlook): one store with an inbox,
 * a calendar and a task list, the items in them, the reminders collection, and the events that
 * Outlook raises. Every item gets an EntryID when it is stored. A mail that is sent is handed to
 * the ItemSend event instead of a mail server.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlDefaultFolders
    {
        olFolderInbox = 6,
        olFolderCalendar = 9,
        olFolderTasks = 13,
        olFolderDrafts = 16
    }

    public enum OlItemType
    {
        olMailItem = 0
    }

    public delegate void ApplicationEvents_11_ReminderEventHandler(object Item);
    public delegate void ApplicationEvents_11_NewMailExEventHandler(string EntryIDCollection);
    public delegate void ApplicationEvents_11_ItemSendEventHandler(object Item, ref bool Cancel);
    public delegate void ReminderCollectionEvents_SnoozeEventHandler(Reminder ReminderObject);
    public delegate void ReminderCollectionEvents_ReminderChangeEventHandler(Reminder ReminderObject);
    public delegate void ReminderCollectionEvents_ReminderRemoveEventHandler();
    public delegate void ItemEvents_10_OpenEventHandler(ref bool Cancel);
    public delegate void ItemEvents_10_PropertyChangeEventHandler(string Name);

    public class Application
    {
        public event ApplicationEvents_11_ReminderEventHandler Reminder;
        public event ApplicationEvents_11_NewMailExEventHandler NewMailEx;
        public event ApplicationEvents_11_ItemSendEventHandler ItemSend;

        private readonly NameSpace m_session = new NameSpace();
        private readonly Explorer m_explorer = new Explorer();
        private readonly RemindersClass m_reminders = new RemindersClass();

        public Reminders Reminders
        {
            get { return m_reminders; }
        }

        public NameSpace GetNamespace(string Type)
        {
            return m_session;
        }

        public Explorer ActiveExplorer()
        {
            return m_explorer;
        }

        public object CreateItem(OlItemType ItemType)
        {
            return new MailItem(this);
        }

        /// <summary>
        /// Outlook's reminder window: the item's reminder comes due.
        /// </summary>
        public void FireReminder(object item)
        {
            if (Reminder != null)
                Reminder(item);
        }

        /// <summary>
        /// A mail arrives: it is stored in the inbox and NewMailEx names it.
        /// </summary>
        public MailItem Deliver(string senderName, string senderEmailAddress, string subject, string body)
        {
            MailItem mail = new MailItem(this);
            mail.SenderName = senderName;
            mail.SenderEmailAddress = senderEmailAddress;
            mail.Subject = subject;
            mail.Body = body;
            Deliver(mail);
            return mail;
        }

        /// <summary>
        /// Any item that arrives, such as a meeting request: it is stored in the inbox and
        /// NewMailEx names it.
        /// </summary>
        public void Deliver(Item item)
        {
            m_session.GetDefaultFolder(OlDefaultFolders.olFolderInbox).Add(item);
            if (NewMailEx != null)
                NewMailEx(item.EntryID);
        }

        internal void Send(MailItem mail)
        {
            bool cancel = false;
            if (ItemSend != null)
                ItemSend(mail, ref cancel);
        }
    }

    public class Explorer
    {
        public readonly CommandBars CommandBars = new CommandBars("Standard");
    }

    public class NameSpace
    {
        private readonly Dictionary<OlDefaultFolders, MAPIFolder> m_folders = new Dictionary<OlDefaultFolders, MAPIFolder>();
        private readonly Dictionary<string, object> m_items = new Dictionary<string, object>();
        private int m_lastEntryID;

        internal NameSpace()
        {
            foreach (OlDefaultFolders folder in Enum.GetValues(typeof(OlDefaultFolders)))
                m_folders[folder] = new MAPIFolder(this);
        }

        public NameSpace Session
        {
            get { return this; }
        }

        public void Logon(object Profile, object Password, object ShowDialog, object NewSession)
        {
        }

        public void Logoff()
        {
        }

        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            return m_folders[FolderType];
        }

        public object GetItemFromID(string EntryIDItem, object EntryIDStore)
        {
            object item;
            if (!m_items.TryGetValue(EntryIDItem, out item))
                throw new COMException("The item with EntryID " + EntryIDItem + " could not be found.");
            return item;
        }

        internal string Store(object item)
        {
            string entryID = (++m_lastEntryID).ToString("X8");
            m_items[entryID] = item;
            return entryID;
        }
    }

    public class MAPIFolder
    {
        private readonly NameSpace m_store;
        private readonly List<object> m_items = new List<object>();
        public readonly string StoreID = "00000001";

        internal MAPIFolder(NameSpace store)
        {
            m_store = store;
        }

        public Items Items
        {
            get { return new Items(m_items); }
        }

        /// <summary>
        /// Stores the item in this folder and gives it its EntryID.
        /// </summary>
        public void Add(Item item)
        {
            item.EntryID = m_store.Store(item);
            m_items.Add(item);
        }
    }

    /// <summary>
    /// A view of a folder's items, filtered by Restrict and ordered by Sort, walked with GetFirst
    /// and GetNext.
    /// </summary>
    public class Items
    {
        private static readonly Regex Condition = new Regex(@"^\s*\[(\w+)\]\s*(>=|<=|<>|=|>|<)\s*'([^']*)'\s*$");
        private readonly List<object> m_items;
        private int m_position;
        public bool IncludeRecurrences;

        internal Items(IEnumerable<object> items)
        {
            m_items = new List<object>(items);
        }

        public void Sort(string Property, object Descending)
        {
            string name = Property.Trim('[', ']');
            m_items.Sort((a, b) => ((IComparable)Value(a, name)).CompareTo(Value(b, name)));
            if (Descending is bool && (bool)Descending)
                m_items.Reverse();
        }

        /// <summary>
        /// Keeps the items that meet every condition of a filter such as
        /// "[Start] &gt;= '12/18/2026 12:00 AM' and [End] &lt;= '12/18/2026 11:59 PM'".
        /// </summary>
        public Items Restrict(string Filter)
        {
            List<object> kept = new List<object>(m_items);
            foreach (string part in Regex.Split(Filter, @"\s+and\s+", RegexOptions.IgnoreCase))
            {
                Match match = Condition.Match(part);
                if (!match.Success)
                    throw new COMException("Cannot parse condition. Error at \"" + part + "\".");
                string name = match.Groups[1].Value;
                string op = match.Groups[2].Value;
                object value = match.Groups[3].Value;
                kept = kept.FindAll(item =>
                {
                    object actual = Value(item, name);
                    int order = ((IComparable)actual).CompareTo(Convert.ChangeType(value, actual.GetType(), CultureInfo.CurrentCulture));
                    switch (op)
                    {
                        case ">=": return order >= 0;
                        case "<=": return order <= 0;
                        case ">": return order > 0;
                        case "<": return order < 0;
                        case "<>": return order != 0;
                        default: return order == 0;
                    }
                });
            }
            return new Items(kept);
        }

        public object GetFirst()
        {
            m_position = 0;
            return GetNext();
        }

        public object GetNext()
        {
            return m_position < m_items.Count ? m_items[m_position++] : null;
        }

        private static object Value(object item, string property)
        {
            return item.GetType().GetProperty(property).GetValue(item, null);
        }
    }

    /// <summary>
    /// What every stored item has: its EntryID, subject and body, and the Open and PropertyChange
    /// events that Outlook raises when the user opens or changes it.
    /// </summary>
    public abstract class Item
    {
        public event ItemEvents_10_OpenEventHandler Open;
        public event ItemEvents_10_PropertyChangeEventHandler PropertyChange;
        private string m_subject = "";

        public string EntryID { get; internal set; }
        public string Body { get; set; }

        public string Subject
        {
            get { return m_subject; }
            set
            {
                m_subject = value;
                if (PropertyChange != null)
                    PropertyChange("Subject");
            }
        }

        /// <summary>
        /// Opens the item in its own window, as a double click in Outlook does.
        /// </summary>
        public void Display()
        {
            bool cancel = false;
            if (Open != null)
                Open(ref cancel);
        }
    }

    public interface AppointmentItem
    {
        string EntryID { get; }
        string Subject { get; }
        string Body { get; }
        string Location { get; }
        DateTime Start { get; }
        DateTime End { get; }
        bool IsRecurring { get; }
    }

    public class AppointmentItemClass : Item, AppointmentItem
    {
        public string Location { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public bool IsRecurring { get; set; }
    }

    public interface TaskItem
    {
        string EntryID { get; }
        string Subject { get; }
        string Body { get; }
        DateTime DueDate { get; }
    }

    public class TaskItemClass : Item, TaskItem
    {
        public DateTime DueDate { get; set; }
    }

    /// <summary>
    /// A meeting request; it arrives in the inbox like mail but is no MailItem.
    /// </summary>
    public class MeetingItem : Item
    {
    }

    public class MailItem : Item
    {
        private readonly Application m_application;
        public string To = "";
        public string SenderName = "";
        public string SenderEmailAddress = "";
        /// <summary>
        /// Outlook's "no date" value, 1/1/4501, unless the mail is flagged with a due date.
        /// </summary>
        public DateTime FlagDueBy = new DateTime(4501, 1, 1);

        internal MailItem(Application application)
        {
            m_application = application;
        }

        public void Save()
        {
            if (EntryID == null)
                m_application.GetNamespace("MAPI").GetDefaultFolder(OlDefaultFolders.olFolderDrafts).Add(this);
        }

        public void Send()
        {
            m_application.Send(this);
        }
    }

    public class Reminder
    {
        public readonly object Item;

        public Reminder(object item)
        {
            Item = item;
        }
    }

    public interface Reminders
    {
        event ReminderCollectionEvents_SnoozeEventHandler Snooze;
        event ReminderCollectionEvents_ReminderChangeEventHandler ReminderChange;
        event ReminderCollectionEvents_ReminderRemoveEventHandler ReminderRemove;
    }

    /// <summary>
    /// The reminders collection; the user's answers to a reminder window arrive as its events.
    /// </summary>
    public class RemindersClass : Reminders
    {
        public event ReminderCollectionEvents_SnoozeEventHandler Snooze;
        public event ReminderCollectionEvents_ReminderChangeEventHandler ReminderChange;
        public event ReminderCollectionEvents_ReminderRemoveEventHandler ReminderRemove;

        public void SnoozeReminder(Reminder reminder)
        {
            if (Snooze != null)
                Snooze(reminder);
        }

        public void ChangeReminder(Reminder reminder)
        {
            if (ReminderChange != null)
                ReminderChange(reminder);
        }

        public void Dismiss(Reminder reminder)
        {
            if (ReminderRemove != null)
                ReminderRemove();
        }
    }
}
