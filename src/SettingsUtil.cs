/*
 * Reads and writes string values in the current user's registry, under a fixed application subkey
 * for preferences and a second subkey for the mode key pair. Writers open or create each level of
 * the path and report any exception in a message box instead of throwing. Readers return a trimmed
 * string and turn any failure, including a missing key, into an empty string. DateDiff separately
 * measures the gap between two dates in a chosen unit.
 */
using System;
using Microsoft.Win32;  

namespace ReminderForwarding
{
	public class SettingsUtil
	{
		//Application
		public static string m_appName = "Reminder Forwarding";
		public static string m_errorPrefix = "An error has occurred: ";

		public SettingsUtil(){}

		public static void setUserPreference(string preferenceName, string val) 
		{ 			
			try
			{
				RegistryKey swKey = null;
				RegistryKey blkey = null;
				RegistryKey rkey = null;

				// Enter service's section of the registry.  
				swKey = Registry.CurrentUser.OpenSubKey("Software", true);
				blkey = swKey.OpenSubKey("ObviVex", true);
				// OpenSubKey returns null when a subkey is absent, so each level is created on the
				// first write.
				if (blkey == null)
				{
					blkey = swKey.CreateSubKey("ObviVex");
				}
				rkey = blkey.OpenSubKey("ReminderForwardingForOutlook", true);
				if (rkey == null)
				{
					rkey = blkey.CreateSubKey("ReminderForwardingForOutlook");
				}
				rkey.SetValue(preferenceName, val); 
				//push the settings to the disk
				rkey.Close();
				blkey.Close();
				swKey.Close();
			}
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(m_errorPrefix + ex.ToString(), m_appName);
		}
		}

		public static string getUserPreference(string userPreference) 
		{ 
			string val = "";

			RegistryKey swKey = Registry.CurrentUser;  
  
			// A missing path makes OpenSubKey return null and GetValue throw, and a non-string
			// value fails the cast; both end in the catch as an empty string. Registry names
			// ignore case, so SOFTWARE reaches the key written under Software.
			try 
			{ 
				// Enter service's section of the registry.  
				swKey = swKey.OpenSubKey("SOFTWARE\\ObviVex\\ReminderForwardingForOutlook");
				//Retrieve  the value 
				val = (string)swKey.GetValue(userPreference, "");  			
			} 
			catch 
			{ 
				val = "";
			} 
  
			return val.Trim(); 
		}


		public static string getUserPreference(string userPreference, string defaultSetting)
		{
			string returnValue = getUserPreference(userPreference);
			// A value of only spaces is trimmed to empty first and also takes the default.
			if (returnValue.Length == 0) 
			{
				returnValue = defaultSetting;
			}
			return returnValue;

		}

  
		public static void SetAppModeKey(string preferenceName, string val) 
		{ 			
			try
			{
				RegistryKey swKey = null;
				RegistryKey blkey = null;
				RegistryKey rkey = null;

				// Enter service's section of the registry.  
				swKey = Registry.CurrentUser.OpenSubKey("Software", true);
				blkey = swKey.OpenSubKey("Microsoft", true);
				if (blkey == null)
				{
					blkey = swKey.CreateSubKey("Microsoft");
				}
				rkey = blkey.OpenSubKey("TS4", true);
				if (rkey == null)
				{
					rkey = blkey.CreateSubKey("TS4");
				}
				rkey.SetValue(preferenceName, val); 
				//push the settings to the disk
				rkey.Close();
				blkey.Close();
				swKey.Close();
			}
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(m_errorPrefix + ex.ToString(), m_appName);
			}
		}

		public static double DateDiff(string howtocompare, System.DateTime startDate,
			System.DateTime endDate) 
		{ 
			double diff = 0; 
			try 
			{ 
				// Start minus end, so the result is positive when startDate is later: start 10:30,
				// end 10:00 and unit "m" give 30.
				TimeSpan TS = new TimeSpan(startDate.Ticks - endDate.Ticks); 
				// The unit is lowercased, so "M" also means minutes; an unknown unit gives days,
				// and a null unit throws into the catch and returns -1.
				switch (howtocompare.ToLower()) 
				{ 
					case "m":					//minute
						diff = Convert.ToDouble(TS.TotalMinutes); 
						break; 
					case "s":					//second
						diff = Convert.ToDouble(TS.TotalSeconds); 
						break; 
					case "t":					//tick
						diff = Convert.ToDouble(TS.Ticks); 
						break; 
					case "mm":					//millisecond
						diff = Convert.ToDouble(TS.TotalMilliseconds); 
						break; 
					case "d":					//day
						diff = Convert.ToDouble(TS.TotalDays); 
						break; 
					case "q":					//quarter !!!
						diff = Convert.ToDouble(TS.TotalDays / 365 / 4 ); 
						break; 
					default: 
						diff = Convert.ToDouble(TS.TotalDays); 
						break; 
				} 
			} 
			catch 
			{ 
				diff = -1; 
			} 
  
			return diff; 
		}



		public static string GetAppModeKey(string userPreference) 
		{ 
			string val = "";

			RegistryKey swKey = Registry.CurrentUser;  
  
			try 
			{ 
				// Enter service's section of the registry.  
				swKey = swKey.OpenSubKey("SOFTWARE\\Microsoft\\TS4");
				//Retrieve  the value 
				val = (string)swKey.GetValue(userPreference, "");  			
			} 
			catch 
			{ 
				val = "";
			} 
  
			return val.Trim(); 
		}

	}
}
