/*
 * Reads the current user's default Outlook calendar for one day and turns each appointment found
 * into an AlertMessage. It also converts between mobile carrier names and the email suffixes used
 * to reach their phones. AppointmentUtil keeps the Outlook application object given to its
 * constructor. It opens a MAPI session, filters calendar items to the requested day, walks them in
 * start order and logs off before returning the list. Provider is a pair of static lookup tables,
 * one from carrier name to suffix and one back, with a placeholder string for anything not listed.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Office = Microsoft.Office.Core;

namespace ReminderForwarding
{
    /// <summary>
    /// Holds one Outlook application reference; Dispose and the finalizer only drop that reference
    /// and release no Outlook objects themselves.
    /// </summary>
    public class AppointmentUtil : System.IDisposable
    {
        private ThisApplication m_applicationObject;

		public AppointmentUtil(ThisApplication applicationObject)
		{
            m_applicationObject = applicationObject;
        }

        /// <summary>
        /// Returns an ArrayList of AlertMessage objects in start-time order. It returns null both
        /// when the day has no appointments and when any Outlook call throws, so callers must check
        /// for null before using the list.
        /// </summary>
        public ArrayList GetAppointmentsForDay(DateTime dayRequested, 
            DailyAppointmentOptions dailyAppointmentOptions)
        {
            Microsoft.Office.Interop.Outlook.NameSpace oNS;
            MAPIFolder oCalendar;
            Items oItems;
            string filter;
            string minFilter;
            string maxFilter;
            Items myRestrictedItems;
            AppointmentItem myAppointment;
            ArrayList messageArray;
            AlertMessage alertMessage;

            try
            {
                oNS = m_applicationObject.Application.GetNamespace("mapi");
                // Logs on with no profile or password, allowing a logon dialog and asking for a
                // new session.
                oNS.Logon(Missing.Value, Missing.Value, true, true);
                oCalendar = oNS.GetDefaultFolder(
                    OlDefaultFolders.olFolderCalendar);
                oItems = oCalendar.Items;
                // Sorting on [Start] before setting IncludeRecurrences lets Outlook expand
                // recurring series into separate occurrences instead of returning one master item.
                oItems.Sort("[Start]", false);
                oItems.IncludeRecurrences = true;

                // Bounds are built as text in the current culture's short date format followed by
                // a clock time, so the filter reads [Start] >= '<date> 12:00 AM' and [End] <=
                // '<date> 11:59 PM'.
                minFilter = dayRequested.ToShortDateString() + " 12:00 AM";
                maxFilter = dayRequested.ToShortDateString() + " 11:59 PM";

                // Both conditions must hold, so an appointment counts for the day only if it
                // starts and finishes within it; one running past 11:59 PM or begun the previous
                // day is left out.
                filter = "[Start] >= '" + minFilter + "' and [End] <= '"
                    + maxFilter + "'";
                myRestrictedItems = oItems.Restrict(filter);               
                // Restrict returns a new collection, so the sort and recurrence expansion are set
                // again on it; GetFirst and GetNext then walk occurrences in start order.
                myRestrictedItems.Sort("[Start]", false);
                myRestrictedItems.IncludeRecurrences = true;

                myAppointment = 
                    (AppointmentItem)(myRestrictedItems.GetFirst());
                messageArray = null;
                
                // messageArray stays null only when there is no first item; when items exist but
                // all are skipped as recurring, an empty list is returned instead.
                if (myAppointment != null)
                {
                    messageArray = new ArrayList();
                    while (myAppointment != null)
                    {
                        // A recurring occurrence is kept only when the options ask for recurring
                        // appointments; non-recurring appointments are always kept.
                        if (!myAppointment.IsRecurring || 
                            dailyAppointmentOptions.SendRecurringAppointments)
                        {
                            alertMessage = new AlertMessage(myAppointment,
                                dailyAppointmentOptions);
                            messageArray.Add(alertMessage);
                        }                        
                        myAppointment = 
                            (AppointmentItem)(myRestrictedItems.GetNext());
                    }
                }

                oNS.Logoff();

                myRestrictedItems = null;
                oItems = null;
                oCalendar = null;
                oNS = null;

                return messageArray;
            }
            catch (System.Exception)
            {
                // Any failure, including the cast of an item that is not an AppointmentItem,
                // yields null, the same result as a day with nothing on it.
                return null;
            }
		}

        #region IDisposable Members
        ~AppointmentUtil()
        {
            Dispose(false); 
        }

        public void Dispose()
        {
            Dispose(true); 
            System.GC.SuppressFinalize(this); 
        }

        private bool disposed = false;
        /// <summary>
        /// The disposed flag makes repeat calls no-ops; the explicit and finalizer paths both only
        /// clear the application reference, since the class holds nothing else.
        /// </summary>
        protected virtual void Dispose(bool disposeManagedResources)
        {
            if(!this.disposed)
            { 
                this.m_applicationObject = null;
                disposed = true; 
            } 
        }
        #endregion
    }

    /// <summary>
    /// Static lookups between carrier names and the suffixes joined to a phone number to form its
    /// text-message email address; the constructor does nothing and there is no instance state.
    /// </summary>
    public class Provider
    {
        public Provider()
        {
        }

        public static string GetEmailSuffixFromProviderName(string providerName)
        {
            string reminderEmailSuffix;

            switch (providerName)
            {
                case "AT&T":
                    reminderEmailSuffix = "@mmode.com";
                    break;
                    
                case "AllTel":
                    reminderEmailSuffix = "@message.alltel.net";
                    break;
                    
                case "Arch":
                    reminderEmailSuffix = "@archwireless.com";
                    break;
                                        
                case "Cingular":
                    reminderEmailSuffix = "@mobile.mycingular.com";
                    break;
                    
                case "MetroCall":
			        reminderEmailSuffix = "@My2Way.com";
                    break;
                    
                case "NexTel":
                    reminderEmailSuffix = "@messaging.nextel.com";
                    break;

                case "Quest":
    		        reminderEmailSuffix = "@qwestmp.com";
                    break;

                case "SBC":
                    reminderEmailSuffix = "@paging.acswireless.com";
                    break;

                case "Sprint":
                    reminderEmailSuffix = "@messaging.sprintpcs.com";
                    break;

                case "SunCom":
                    reminderEmailSuffix = "sms@tritonpcs";
                    break;

                case "Telus Mobility":
                    reminderEmailSuffix = "@msg.telus.com";
                    break;

                case "TMobile":
                    reminderEmailSuffix = "@tmomail.net";
                    break;

                case "Verizon":
                    reminderEmailSuffix = "@vtext.com";
                    break;

                case "VoiceStream":
                    reminderEmailSuffix = "@voicestream.net";
                    break;

                case "WebLinK":
                    reminderEmailSuffix = "@airmessage.net";
                    break;

                default:
                    reminderEmailSuffix = "@Choose Mobile Provider";
                    break;
            }
            
            return reminderEmailSuffix;
        }

        public static string GetProviderNameFromEmailSuffix(string emailSuffix)
        {
            string providerName;

            switch (emailSuffix)
            {
                case "@mmode.com":
                    providerName = "AT&T";
                    break;
                    
                case "@message.alltel.net":
                    providerName = "AllTel";
                    break;
                    
                case "@archwireless.com":
                    providerName = "Arch";
                    break;
                                        
                case "@mobile.mycingular.com":
                    providerName = "Cingular";
                    break;
                    
                case "@My2Way.com":
			        providerName = "MetroCall";
                    break;
                    
                case "@messaging.nextel.com":
                    providerName = "NexTel";
                    break;

                case "@qwestmp.com":
    		        providerName = "Quest";
                    break;

                case "sms@tritonpcs":
                    providerName = "SunCom";
                    break;

                case "@msg.telus.com":
                    providerName = "Telus Mobility";
                    break;

                case "@paging.acswireless.com":
                    providerName = "SBC";
                    break;

                case "@messaging.sprintpcs.com":
                    providerName = "Sprint";
                    break;

                case "@tmomail.net":
                    providerName = "TMobile";
                    break;

                case "@vtext.com":
                    providerName = "Verizon";
                    break;

                case "@voicestream.net":
                    providerName = "VoiceStream";
                    break;

                case "@airmessage.net":
                    providerName = "WebLinK";
                    break;

                default:
                    providerName = "Choose Mobile Provider";
                    break;
            }
            
            return providerName;
        }
    }
}
