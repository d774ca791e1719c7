/*
 * The stand-in Outlook: it does Outlook's part in loading the add-in and no more. It loads the
 * add-in as the Office runtime would, hands it the Outlook Application through
 * IRuntimeServiceProvider and IHostItemProvider, and runs the Windows Forms message loop. What a
 * user would do in Outlook arrives as typed commands on standard input, one a line, each run on
 * the UI thread; every mail that is sent is printed on standard output.
 *
 *   appointment <subject>|<start>|<end>|<location>|<body>|<recurring: yes or no>   prints its EntryID
 *   task <subject>|<due date>|<body>                                              prints its EntryID
 *   flagged <subject>|<due by>|<body>                                             prints its EntryID
 *   reminder <EntryID>            the item's reminder comes due (Application.Reminder)
 *   snooze <EntryID>, changereminder <EntryID>, dismiss <EntryID>   answer its reminder
 *   open <EntryID>, change <EntryID>|<new subject>                  open or change the item
 *   mail <sender name>|<sender address>|<subject>|<body>            new mail in the inbox (NewMailEx)
 *   meeting <subject>|<body>      a meeting request in the inbox (NewMailEx)
 *   click <caption>               clicks a button of the Standard toolbar
 *   quit                          unloads the add-in and exits; so does the end of the input
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Microsoft.VisualStudio.Tools.Applications.Runtime;

namespace OutlookStandIn
{
    public class Host : IRuntimeServiceProvider, IHostItemProvider
    {
        public readonly Microsoft.Office.Interop.Outlook.Application Outlook = new Microsoft.Office.Interop.Outlook.Application();
        private IStartup m_addIn;

        [STAThread]
        public static void Main(string[] args)
        {
            Host host = new Host();
            host.Outlook.ItemSend += (object item, ref bool cancel) =>
            {
                MailItem mail = (MailItem)item;
                Console.WriteLine("Sent mail" + Environment.NewLine + "  To: " + mail.To + Environment.NewLine + "  Subject: " + mail.Subject
                    + Environment.NewLine + "  Body: " + (mail.Body ?? "").Replace(Environment.NewLine, Environment.NewLine + "        "));
            };

            // Commands are read on their own thread and run on the UI thread, also while the
            // add-in shows a modal dialog.
            Control ui = new Control();
            ui.CreateControl();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    string command = line;
                    ui.BeginInvoke(new MethodInvoker(() => host.Run(command)));
                }
                ui.BeginInvoke(new MethodInvoker(() => host.Run("quit")));
            });
            reader.IsBackground = true;
            reader.Start();

            host.Load(args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ReminderForwarding.dll"));
            System.Windows.Forms.Application.Run();
        }

        /// <summary>
        /// Creates the add-in's startup class and takes it through the runtime's three steps.
        /// </summary>
        public void Load(string path)
        {
            Type type = Assembly.LoadFrom(path).GetTypes().First(t => t.IsDefined(typeof(StartupObjectAttribute), false));
            m_addIn = (IStartup)Activator.CreateInstance(type, new object[] { this });
            m_addIn.Initialize();
            m_addIn.FinishInitialization();
            m_addIn.InitializeDataBindings();
        }

        public object GetService(Type serviceType)
        {
            return serviceType == typeof(IHostItemProvider) ? this : null;
        }

        public void GetHostObject(string primaryType, string primaryCookie, out object hostObject)
        {
            hostObject = Outlook;
        }

        private void Run(string line)
        {
            try
            {
                string output = Execute(line);
                if (output.Length > 0)
                    Console.WriteLine(output);
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("error: " + ex.Message);
            }
            if (line.Trim() == "quit")
                Environment.Exit(0);
        }

        /// <summary>
        /// Runs one typed command and returns what it prints.
        /// </summary>
        public string Execute(string line)
        {
            line = line.Trim();
            int space = line.IndexOf(' ');
            string verb = space < 0 ? line : line.Substring(0, space);
            string[] args = space < 0 ? new string[0] : line.Substring(space + 1).Split('|');
            NameSpace session = Outlook.GetNamespace("MAPI");
            RemindersClass reminders = (RemindersClass)Outlook.Reminders;

            switch (verb)
            {
                case "appointment":
                    AppointmentItemClass appointment = new AppointmentItemClass();
                    appointment.Subject = args[0];
                    appointment.Start = DateTime.Parse(args[1]);
                    appointment.End = DateTime.Parse(args[2]);
                    appointment.Location = args[3];
                    appointment.Body = args[4];
                    appointment.IsRecurring = args[5] == "yes";
                    session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar).Add(appointment);
                    return appointment.EntryID;
                case "task":
                    TaskItemClass task = new TaskItemClass();
                    task.Subject = args[0];
                    task.DueDate = DateTime.Parse(args[1]);
                    task.Body = args[2];
                    session.GetDefaultFolder(OlDefaultFolders.olFolderTasks).Add(task);
                    return task.EntryID;
                case "flagged":
                    MailItem flagged = (MailItem)Outlook.CreateItem(OlItemType.olMailItem);
                    flagged.Subject = args[0];
                    flagged.FlagDueBy = DateTime.Parse(args[1]);
                    flagged.Body = args[2];
                    session.GetDefaultFolder(OlDefaultFolders.olFolderInbox).Add(flagged);
                    return flagged.EntryID;
                case "reminder":
                    Outlook.FireReminder(session.GetItemFromID(args[0], null));
                    return "";
                case "snooze":
                    reminders.SnoozeReminder(new Reminder(session.GetItemFromID(args[0], null)));
                    return "";
                case "changereminder":
                    reminders.ChangeReminder(new Reminder(session.GetItemFromID(args[0], null)));
                    return "";
                case "dismiss":
                    reminders.Dismiss(new Reminder(session.GetItemFromID(args[0], null)));
                    return "";
                case "open":
                    ((Item)session.GetItemFromID(args[0], null)).Display();
                    return "";
                case "change":
                    ((Item)session.GetItemFromID(args[0], null)).Subject = args[1];
                    return "";
                case "mail":
                    return Outlook.Deliver(args[0], args[1], args[2], args[3]).EntryID;
                case "meeting":
                    MeetingItem request = new MeetingItem();
                    request.Subject = args[0];
                    request.Body = args[1];
                    Outlook.Deliver(request);
                    return request.EntryID;
                case "click":
                    Outlook.ActiveExplorer().CommandBars["Standard"].Controls[args[0]].Execute();
                    return "";
                case "quit":
                    m_addIn.OnShutdown();
                    return "";
                default:
                    return "unknown command: " + verb;
            }
        }
    }
}
