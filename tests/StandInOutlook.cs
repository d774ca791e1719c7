/*
 * Loads the add-in into the stand-in Outlook as its Main does, on one UI thread that all tests
 * share, after emptying the settings store and storing the settings a test gives. Typed commands
 * run on that thread; the add-in's dialogs are found by name, filled in and clicked there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;
using OutlookStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ReminderForwarding.Tests
{
    public sealed class StandInOutlook : IDisposable
    {
        private static Control s_ui;
        public Host Host { get; private set; }
        private readonly List<MailItem> m_sent = new List<MailItem>();
        private readonly ManualResetEvent m_loaded = new ManualResetEvent(false);

        static StandInOutlook()
        {
            ManualResetEvent ready = new ManualResetEvent(false);
            Control ui = null;
            Thread thread = new Thread(() =>
            {
                ui = new Control();
                ui.CreateControl();
                ready.Set();
                System.Windows.Forms.Application.Run();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            s_ui = ui;
        }

        /// <summary>
        /// Settings come in pairs, name then value; the install date "ID" goes to the licence
        /// store, the rest are user preferences.
        /// </summary>
        public StandInOutlook(params string[] settings)
        {
            Ui(() =>
            {
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\ObviVex", false);
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\TS4", false);
                Store(settings);
            });
            NewHost();
        }

        private void NewHost()
        {
            Host = new Host();
            Host.Outlook.ItemSend += (object item, ref bool cancel) => m_sent.Add((MailItem)item);
        }

        /// <summary>
        /// Quits the add-in and starts loading it again into a new Outlook, with the settings
        /// stored by then.
        /// </summary>
        public void Restart()
        {
            Run("quit");
            m_loaded.Reset();
            NewHost();
            Load();
        }

        public static void Store(params string[] settings)
        {
            for (int i = 0; i < settings.Length; i += 2)
            {
                if (settings[i] == "ID")
                    SettingsUtil.SetAppModeKey(settings[i], settings[i + 1]);
                else
                    SettingsUtil.setUserPreference(settings[i], settings[i + 1]);
            }
        }

        /// <summary>
        /// Starts loading the add-in; it may stop at a modal dialog until the test answers it.
        /// </summary>
        public void Load()
        {
            string path = typeof(ThisApplication).Assembly.Location;
            Post(() =>
            {
                Host.Load(path);
                m_loaded.Set();
            });
        }

        public void WaitUntilLoaded()
        {
            Assert.True(m_loaded.WaitOne(10000), "the add-in did not finish loading");
        }

        /// <summary>
        /// Loads the add-in and closes the licence dialog that every start of a trial shows.
        /// </summary>
        public void Start()
        {
            Load();
            Click(Dialog("UserLicenseInfo"), "button1");
            WaitUntilLoaded();
        }

        /// <summary>
        /// Starts a registered user's add-in and opens its settings from the toolbar button.
        /// </summary>
        public Form OpenSettings()
        {
            Start();
            Post("click ReminderForwarding");
            return Dialog("UserPreferences");
        }

        /// <summary>
        /// Runs typed commands together on the UI thread; a message box that stops them fails the
        /// test with its text.
        /// </summary>
        public string Run(params string[] commands)
        {
            Func<string> run = () => string.Join(Environment.NewLine, commands.Select(command => Host.Execute(command)));
            IAsyncResult result = s_ui.BeginInvoke(run);
            if (!result.AsyncWaitHandle.WaitOne(10000))
                throw new TimeoutException(string.Join(", ", commands) + " stopped at: " + CloseMessageBox());
            return (string)s_ui.EndInvoke(result);
        }

        /// <summary>
        /// Runs a command that may open a modal dialog, without waiting for it; the handle is set
        /// once the command has finished.
        /// </summary>
        public WaitHandle Post(string command)
        {
            ManualResetEvent done = new ManualResetEvent(false);
            Post(() =>
            {
                Host.Execute(command);
                done.Set();
            });
            return done;
        }

        public static void Ui(Action action)
        {
            s_ui.Invoke(action);
        }

        public static T Ui<T>(Func<T> function)
        {
            return (T)s_ui.Invoke(function);
        }

        public static void Post(Action action)
        {
            s_ui.BeginInvoke(action);
        }

        /// <summary>
        /// The visible form of that name, once it is shown; a message box that comes up instead
        /// fails the test with its text.
        /// </summary>
        public static Form Dialog(string name)
        {
            for (int i = 0; i < 100; i++)
            {
                if (name != "" && IsOpen(""))
                    throw new InvalidOperationException("instead of " + name + ": " + CloseMessageBox());
                Form form = Ui(() => System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Name == name && f.Visible));
                if (form != null)
                    return form;
                Thread.Sleep(100);
            }
            throw new TimeoutException("no dialog " + name);
        }

        public static bool IsOpen(string name)
        {
            return Ui(() => System.Windows.Forms.Application.OpenForms.Cast<Form>().Any(f => f.Name == name && f.Visible));
        }

        public static void WaitUntilClosed(string name)
        {
            for (int i = 0; i < 100 && IsOpen(name); i++)
                Thread.Sleep(100);
            Assert.False(IsOpen(name), name + " stayed open" + (IsOpen("") ? ": " + CloseMessageBox() : ""));
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return Ui(() => (T)form.Controls.Find(name, true)[0]);
        }

        public static void Click(Form form, string button)
        {
            Button control = Find<Button>(form, button);
            Post(() => control.PerformClick());
        }

        public static void Check(Form form, string name, bool check)
        {
            Ui(() =>
            {
                Control control = form.Controls.Find(name, true)[0];
                if (control is RadioButton)
                    ((RadioButton)control).Checked = check;
                else
                    ((CheckBox)control).Checked = check;
            });
        }

        public static void Type(Form form, string name, string text)
        {
            Ui(() => form.Controls.Find(name, true)[0].Text = text);
        }

        /// <summary>
        /// Closes the message box that is showing and returns its text.
        /// </summary>
        public static string CloseMessageBox()
        {
            Form box = Dialog("");
            return Ui(() =>
            {
                string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                box.Close();
                return text;
            });
        }

        /// <summary>
        /// The mails sent so far, once there are at least as many as asked for.
        /// </summary>
        public List<MailItem> Sent(int atLeast)
        {
            for (int i = 0; i < 100 && Ui(() => m_sent.Count) < atLeast; i++)
                Thread.Sleep(100);
            return Ui(() => new List<MailItem>(m_sent));
        }

        /// <summary>
        /// The mails sent after the add-in's 3-second timer has ticked at least once more.
        /// </summary>
        public List<MailItem> SentAfterATick()
        {
            Thread.Sleep(4000);
            return Sent(0);
        }

        public void Dispose()
        {
            if (m_loaded.WaitOne(0))
                Run("quit");
        }
    }
}
