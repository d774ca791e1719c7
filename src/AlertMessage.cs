/*
 * Turns an Outlook appointment, flagged mail or task into a short reminder text, with one
 * constructor for each item type and options set. Each constructor copies the subject, the EntryID
 * and, for appointments, the recurrence flag into public fields. It reads the body through a
 * Redemption wrapper around the same item. It then appends the parts the options allow to Message
 * in a fixed order. Any exception inside the try is shown in a message box and swallowed, so
 * callers still get an object, possibly with only some fields filled.
 */
using System;
using Microsoft.Office.Interop.Outlook;

namespace ReminderForwarding
{
    public class AlertMessage
    {
        /// <summary>
        /// Caption of every error message box shown by the constructors.
        /// </summary>
        private static string m_appName = "Reminder Forwarding";

        private const string REMINDER_FEATURE = "Reminders";
        private const string APPOINTMENTS_FEATURE = "DailyAppointments";

        /// <summary>
        /// Set only by the two appointment constructors, so it stays false for mail and task items.
        /// </summary>
        public bool Recurring = false;
        public string Subject = "";
        /// <summary>
        /// Stays empty if no option adds text, or if an exception is thrown before any part is
        /// appended.
        /// </summary>
        public string Message = "";
        /// <summary>
        /// Kept as is when the item's EntryID is null or an exception is thrown before it is read.
        /// </summary>
        public string EntryID = "777";

        //Outlook Appointment Item
        public AlertMessage(AppointmentItem appointmentItem, ReminderOptions reminderOptions)
        {
            // The body is read through this Redemption wrapper, while every other field comes from
            // the Outlook item itself. The wrapper is created outside the try, so a failure here
            // reaches the caller.
            Redemption.SafeAppointmentItemClass appointment = new Redemption.SafeAppointmentItemClass();
            appointment.Item = appointmentItem;

            try
            {
                Recurring = appointmentItem.IsRecurring;

                if (appointmentItem.Subject != null)
                {
                    Subject = appointmentItem.Subject;
                }

                string startTimeString = "";
                if (appointmentItem.Start.ToString() != null)
                {
                    startTimeString = appointmentItem.Start.ToShortDateString() + " " + appointmentItem.Start.ToShortTimeString();
                }

                string endTimeString = "";
                if (appointmentItem.End.ToString() != null)
                {
                    endTimeString = appointmentItem.End.ToShortDateString() + " " + appointmentItem.End.ToShortTimeString();
                }

                string bodyString = "";
                if (appointment.Body != null)
                {
                    bodyString = appointment.Body;
                }

                string location = "";
                if (appointmentItem.Location != null)
                {
                    location = appointmentItem.Location;
                }

                if (appointmentItem.EntryID != null)
                {
                    EntryID = appointmentItem.EntryID;
                }
                
                // This assigns rather than appends, so the subject always starts the message. With
                // only SendSubject and SendLocation set, Message becomes the subject, a newline,
                // "Location: " plus the location, and a newline.
                if(reminderOptions.SendSubject)
                {
                    Message = Subject + Environment.NewLine;
                }

                // The "Starts:" and "Ends:" labels have no space before the time, unlike
                // "Location: ".
                if (reminderOptions.SendStartTime)
                {
                    Message = Message + "Starts:" + startTimeString + Environment.NewLine;
                }

                if (reminderOptions.SendEndTime)
                {
                    Message = Message + "Ends:" + endTimeString + Environment.NewLine;
                }

                if(reminderOptions.SendLocation)
                {
                    Message = Message + "Location: " + location + Environment.NewLine;
                }

                // The body is appended last with no trailing newline, and an empty body adds
                // nothing.
                if(reminderOptions.SendBody)
                {
                    Message = Message + bodyString;
                }

            }
            catch (Exception ex)
            {
                // Fields assigned before the failure keep their values, so Message may hold only
                // its leading parts.
                string errMsg = "An error has occurred in AlertMessage_Appoint: " + ex.ToString();
                System.Windows.Forms.MessageBox.Show(errMsg, m_appName);
            }
        }

        /// <summary>
        /// Follows the same steps and message layout as the reminder constructor, but is driven by
        /// the five flags of the daily-appointment options. Its error text names the same source.
        /// </summary>
        public AlertMessage(AppointmentItem appointmentItem, DailyAppointmentOptions dailyAppointmentOptions)
        {
            Redemption.SafeAppointmentItemClass appointment = new Redemption.SafeAppointmentItemClass();
            appointment.Item = appointmentItem;

            try
            {
                Recurring = appointmentItem.IsRecurring;

                if (appointmentItem.Subject != null)
                {
                    Subject = appointmentItem.Subject;
                }

                string startTimeString = "";
                if (appointmentItem.Start.ToString() != null)
                {
                    startTimeString = appointmentItem.Start.ToShortDateString() + " " + appointmentItem.Start.ToShortTimeString();
                }

                string endTimeString = "";
                if (appointmentItem.End.ToString() != null)
                {
                    endTimeString = appointmentItem.End.ToShortDateString() + " " + appointmentItem.End.ToShortTimeString();
                }

                string bodyString = "";
                if (appointment.Body != null)
                {
                    bodyString = appointment.Body;
                }

                string location = "";
                if (appointmentItem.Location != null)
                {
                    location = appointmentItem.Location;
                }

                if (appointmentItem.EntryID != null)
                {
                    EntryID = appointmentItem.EntryID;
                }

                if (dailyAppointmentOptions.SendSubject)
                {
                    Message = Subject + Environment.NewLine;
                }

                if (dailyAppointmentOptions.SendStartTime)
                {
                    Message = Message + "Starts:" + startTimeString + Environment.NewLine;
                }

                if (dailyAppointmentOptions.SendEndTime)
                {
                    Message = Message + "Ends:" + endTimeString + Environment.NewLine;
                }

                if (dailyAppointmentOptions.SendLocation)
                {
                    Message = Message + "Location: " + location + Environment.NewLine;
                }

                if (dailyAppointmentOptions.SendBody)
                {
                    Message = Message + bodyString;
                }

            }
            catch (Exception ex)
            {
                string errMsg = "An error has occurred in AlertMessage_Appoint: " + ex.ToString();
                System.Windows.Forms.MessageBox.Show(errMsg, m_appName);
            }
        }
        //Outlook Mail Item
        public AlertMessage(MailItem mailItem, ReminderOptions reminderOptions)
        {
            // Created outside the try, so an error here is not caught by this constructor.
            Redemption.SafeMailItemClass mail = new Redemption.SafeMailItemClass();
            mail.Item = mailItem;

            try
            {
                if (mailItem.Subject != null)
                {
                    Subject = mailItem.Subject;
                }

                string bodyString = "";

                if (mail.Body != null)
                {
                    bodyString = mail.Body;
                }

                string taskDueDate = "";
                if (mailItem.FlagDueBy.ToString() != null)
                {
                    taskDueDate = mailItem.FlagDueBy.ToString();

                    //if due date is set to 1/1/4501 then set it to None.
                    if (mailItem.FlagDueBy == new DateTime(4501, 1, 1))
                    {
                        taskDueDate = "None";
                    }
                }

                if (mailItem.EntryID != null)
                {
                    EntryID = mailItem.EntryID;
                }
                
                // This header is always written, whatever the options say.
                Message = "Email flagged for follow up: " + Environment.NewLine;
                
                if(reminderOptions.SendSubject)
                {
                    Message = Message + Subject + Environment.NewLine;
                }

                // The due line is always written, even when the date was replaced by "None". The
                // start, end and location options are never consulted for mail.
                Message = Message + "Due by: " + taskDueDate + Environment.NewLine;
          
                if(reminderOptions.SendBody)
                {
                    Message = Message + "Email Body: " + bodyString;
                }
            }
            catch (Exception ex)
            {
                string errMsg = "An error has occurred in AlertMessage_mailItem: " + ex.ToString();
                System.Windows.Forms.MessageBox.Show(errMsg, m_appName);
            }
            finally
            {
                // This only drops the method's local reference to the wrapper and leaves the mail
                // item untouched.
                mail = null;
            }
        }
        //Outlook Task Item
        public AlertMessage(TaskItem taskItem, ReminderOptions reminderOptions)
        {
            try
            {
                // Unlike the other constructors, this one creates the wrapper inside the try, so a
                // failure here is shown in the message box rather than thrown to the caller.
                Redemption.SafeTaskItemClass task = new Redemption.SafeTaskItemClass();
                task.Item = taskItem;

                if (taskItem.Subject != null)
                {
                    Subject = taskItem.Subject;
                }
                
                string taskDueDate = "";
                
                if (taskItem.DueDate.ToString() != null)
                {
                    taskDueDate = taskItem.DueDate.ToString();
                    
                    //if due date is set to 1/1/4501 then set it to None.
                    if (taskItem.DueDate == new DateTime(4501, 1, 1))
                    {
                        taskDueDate = "None";
                    }
                }

                string taskBody = "";

                if (task.Body != null)
                {
                    taskBody = task.Body;
                }

                if (taskItem.EntryID != null)
                {
                    EntryID = taskItem.EntryID;
                }

                // No newline follows the label, so the subject sits on the same line. With
                // SendSubject off, the message starts "Task: Due: " followed by the date.
                Message = "Task: ";
                
                if(reminderOptions.SendSubject)
                {
                    Message = Message + Subject + Environment.NewLine;
                }

                Message = Message + "Due: " + taskDueDate + Environment.NewLine;

                if(reminderOptions.SendBody)
                {
                    Message = Message + taskBody;
                }

            }
            catch (Exception ex)
            {
                string errMsg = "An error has occurred in AlertMessage_task: " + ex.ToString();
                System.Windows.Forms.MessageBox.Show(errMsg, m_appName);
            }
        }
    }
}
