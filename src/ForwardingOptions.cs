/*
 * Loads the e-mail forwarding settings from the per-user registry store into public fields when
 * constructed, and writes them back when SaveSettings is called. Every value passes through
 * SettingsUtil as a string: flags as "1" or "0", word lists as comma-joined text, and most key
 * names are the feature name, an underscore and a setting name. The three match methods test a
 * sender, subject or body against the loaded word lists. They read only the arrays and ignore the
 * enabled and negative flags, which callers must check themselves. Fields changed after
 * construction reach the registry only through SaveSettings.
 */
using System;
using System.Text;

namespace ReminderForwarding
{
	/// <summary>
	/// Summary description for ForwardingOptions.
	/// </summary>
	public class ForwardingOptions
	{
		/// <summary>
		/// Used both to split stored word lists and to join them when saving, so a filter word that
		/// itself contains a comma comes back as two words on the next load.
		/// </summary>
		const string m_separator = ",";
		/// <summary>
		/// ReadSettings replaces this with the stored text and falls back to 150 when that text is
		/// empty; unlike the other settings, its key has no feature prefix.
		/// </summary>
		public string NumberOfBodyCharactersToSend = "150";
		private char[] m_delimiter;

		public ForwardingOptions()
		{
			// Must run before ReadSettings, because DelimitedStringToArray splits with this array
			// while the word lists load.
			m_delimiter = m_separator.ToCharArray();
			ReadSettings();
		}

		private const string EMAIL_FORWARDING_FEATURE = "EmailForwarding";
		public bool Enabled = false;

		public bool	SenderAddressFilterEnabled = false;
		public bool SubjectWordsFilterEnabled = false;
		public bool BodyWordsFilteredEnabled = false;

		public bool SenderAddressNegativeFilterEnabled = false;
		public bool SubjectWordsNegativeFilterEnabled = false;
		public bool BodyWordsNegativeFilterEnabled = false;

		/// <summary>
		/// Never null after construction: an empty stored value becomes an empty array, for which
		/// the match methods return false.
		/// </summary>
		public string[] EmailAddressFilterWords;
		public string[] SubjectFilterWords;
		public string[] BodyFilterWords;

		public bool ForwardFullBody = true;
		public bool ForwardPartOfBody = false;
		
		public bool TimeSpanEnabled = false;
		public string StartingTimeSpan = "";
		public string EndingTimeSpan = "";

		//Email stuff
		public bool UseMobileAddress;
		public bool UseEmailAddress;
		public string MobileAddress = "";
		public string EmailAddress = "";
		//This is the email suffix that relates to the mobile provider (@blah.com)
		public string MobileEmailSuffix = "";
		public string PhoneNumber = "";

		public bool EmailAddressMatchFound(string emailAddressIn)
		{
			return ItemInArrayIsFoundInString(EmailAddressFilterWords, emailAddressIn);
		}

		public bool SubjectWordMatchFound(string subjectIn)
		{
			return ItemInArrayIsFoundInString(SubjectFilterWords, subjectIn);
		}

		public bool BodyWordMatchFound(string bodyIn)
		{
			return ItemInArrayIsFoundInString(BodyFilterWords, bodyIn);
		}



		//Functions
		private bool ItemInArrayIsFoundInString(string[] arrayOfItemsToSearchFor, string stringToSearch)
		{
			int pos = 0;
			bool matchFound = false;

			// Case-insensitive substring test that stops at the first hit: with words "boss" and
			// "lunch", the subject "Re: BOSSES" lowercases to "re: bosses", IndexOf("boss")
			// returns 4 and the result is true without trying "lunch". A word also matches inside
			// a longer word.
			for (int x = 0; x < arrayOfItemsToSearchFor.Length; x++)
			{
				//locate the position of the item in the large string
				pos = stringToSearch.ToLower().IndexOf(arrayOfItemsToSearchFor[x].ToLower());
				//if the string was found
				if (pos > -1)
				{
					matchFound = true;
					break;
				}
			}

			return matchFound;
		}

		private void ReadSettings()
		{
			// Only the exact text "1" turns a flag on; a missing key reads back as an empty
			// string, so any flag with no stored value becomes false.
			Enabled = StringIntToBool(SettingsUtil.getUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "enabled")); 
			TimeSpanEnabled = StringIntToBool(SettingsUtil.getUserPreference(EMAIL_FORWARDING_FEATURE + "_TimeSpanEnabled")); 
			// The two-argument overload substitutes the default when the stored value is empty or
			// missing, so a new user gets a window from 8:00 AM to 9:00 AM.
			StartingTimeSpan = SettingsUtil.getUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "StartingTimeSpan", "8:00 AM");
			EndingTimeSpan = SettingsUtil.getUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "EndingTimeSpan", "9:00 AM");
			SenderAddressFilterEnabled = StringIntToBool(SettingsUtil.getUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "SenderAddressFilterEnabled"));
			SubjectWordsFilterEnabled = StringIntToBool(SettingsUtil.getUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "SubjectWordsFilterEnabled")); 
			BodyWordsFilteredEnabled = StringIntToBool(SettingsUtil.getUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "BodyWordsFilteredEnabled")); 
			
			SenderAddressNegativeFilterEnabled = StringIntToBool(SettingsUtil.getUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "SenderAddressNegativeFilterEnabled")); 
			SubjectWordsNegativeFilterEnabled = StringIntToBool(SettingsUtil.getUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "SubjectWordsNegativeFilterEnabled")); 
			BodyWordsNegativeFilterEnabled = StringIntToBool(SettingsUtil.getUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "BodyWordsNegativeFilteredEnabled")); 

			// These assignments replace the field initializers, so with nothing stored both body
			// flags are false after construction.
			ForwardFullBody = StringIntToBool(SettingsUtil.getUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "ForwardFullBody"));
			ForwardPartOfBody = StringIntToBool(SettingsUtil.getUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "ForwardPartOfBody"));
			NumberOfBodyCharactersToSend = SettingsUtil.getUserPreference("NumberOfBodyCharactersToSend");
			// getUserPreference returns a trimmed, non-null string, so a missing key arrives here
			// with length 0.
			if ( NumberOfBodyCharactersToSend.Length < 1 ) {
				NumberOfBodyCharactersToSend = "150";
			}

			EmailAddressFilterWords = DelimitedStringToArray(SettingsUtil.getUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "EmailAddressFilter"));
			SubjectFilterWords = DelimitedStringToArray(SettingsUtil.getUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "SubjectWordsFilter"));
			BodyFilterWords = DelimitedStringToArray(SettingsUtil.getUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "BodyWordsFilter"));

			UseEmailAddress = StringIntToBool(SettingsUtil.getUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "use_email_address"));
			UseMobileAddress = StringIntToBool(SettingsUtil.getUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "use_mobile_device"));

			MobileEmailSuffix = SettingsUtil.getUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "mobile_email_suffix");
			PhoneNumber = SettingsUtil.getUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "phone_number");

			// Derived only here and never saved, so later changes to PhoneNumber or
			// MobileEmailSuffix do not update it until a new instance is constructed.
			MobileAddress = PhoneNumber + MobileEmailSuffix;
			EmailAddress = SettingsUtil.getUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "email_address");
		}

		/// <summary>
		/// Each setUserPreference call opens, writes and closes the key on its own; a failing write
		/// shows a message box and the remaining writes still run.
		/// </summary>
		public void SaveSettings()
		{
			SettingsUtil.setUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "phone_number", PhoneNumber); 
			SettingsUtil.setUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "mobile_email_suffix", MobileEmailSuffix);
			SettingsUtil.setUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "email_address", EmailAddress);



			SettingsUtil.setUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "enabled", BoolToStringInt(Enabled)); 
			SettingsUtil.setUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "TimeSpanEnabled", BoolToStringInt(TimeSpanEnabled)); 
			SettingsUtil.setUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "StartingTimeSpan", StartingTimeSpan);
			SettingsUtil.setUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "EndingTimeSpan", EndingTimeSpan);
			SettingsUtil.setUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "SenderAddressFilterEnabled", BoolToStringInt(SenderAddressFilterEnabled));
			SettingsUtil.setUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "SubjectWordsFilterEnabled", BoolToStringInt(SubjectWordsFilterEnabled)); 
			SettingsUtil.setUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "BodyWordsFilteredEnabled", BoolToStringInt(BodyWordsFilteredEnabled)); 
			

			SettingsUtil.setUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "SenderAddressNegativeFilterEnabled", BoolToStringInt(SenderAddressNegativeFilterEnabled)); 
			SettingsUtil.setUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "SubjectWordsNegativeFilterEnabled", BoolToStringInt(SubjectWordsNegativeFilterEnabled)); 
			SettingsUtil.setUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "BodyWordsNegativeFilteredEnabled", BoolToStringInt(BodyWordsNegativeFilterEnabled)); 


			SettingsUtil.setUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "ForwardFullBody", BoolToStringInt(ForwardFullBody));
			SettingsUtil.setUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "ForwardPartOfBody", BoolToStringInt(ForwardPartOfBody));
			SettingsUtil.setUserPreference("NumberOfBodyCharactersToSend", NumberOfBodyCharactersToSend.ToString());

			SettingsUtil.setUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "use_email_address", BoolToStringInt(UseEmailAddress)); 
			SettingsUtil.setUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "use_mobile_device", BoolToStringInt(UseMobileAddress));
			SettingsUtil.setUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "mobile_email_suffix", MobileEmailSuffix);
			SettingsUtil.setUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "phone_number", PhoneNumber);

			// The word arrays must be non-null here because ArrayToDelimitedString reads Length;
			// an empty array is stored as an empty string, which reads back as an empty array.
			SettingsUtil.setUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "EmailAddressFilter", ArrayToDelimitedString(EmailAddressFilterWords));
			SettingsUtil.setUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "SubjectWordsFilter", ArrayToDelimitedString(SubjectFilterWords));
			SettingsUtil.setUserPreference(EMAIL_FORWARDING_FEATURE + "_" + "BodyWordsFilter", ArrayToDelimitedString(BodyFilterWords));
		}


		private string[] DelimitedStringToArray(string delimitedString)
		{
			// Empty items, such as one after a trailing comma, are dropped: IndexOf of an empty item
			// returns 0, which would match every string.
			if (delimitedString.Length > 0)
			{
				// Split does not trim, so "a, b" yields "a" and " b", and the space stays part of
				// the second word.
				return delimitedString.Split(m_delimiter, StringSplitOptions.RemoveEmptyEntries);
			}
			else
			{
				return new string[0];
			}

		}
		private string ArrayToDelimitedString(string[] arrayIn)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < arrayIn.Length; i++)
			{
				if (i > 0)
				{
					// Appending the array adds its one comma between items only, so {"x","y"}
					// becomes "x,y" with no trailing comma.
					sb.Append(m_delimiter);
				}
				sb.Append(arrayIn[i]);
			}
			return sb.ToString();
		}
		private string BoolToStringInt(bool input)
		{
			string bit = "0";

			if (input == true)
			{
				bit = "1";
			}
			else
			{
				bit = "0";
			}
			return bit;
		}
		private bool StringIntToBool(string input)
		{
			bool output;
			if (input == "1")
			{
				output = true;
			}
			else
			{
				output = false;
			}
			return output;
		}
	}
}
