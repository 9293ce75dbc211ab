using System;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace TELRIVIA.TimeExpense.Mobile
{
	public static class StringManipulation
	{
		// strip all characters from a string
		// except for given characters of string...
		// good for stripping out (eg) non-numeric characters from a string
		public static string StripAllCharsBut(string sString, string sStringOfCharsToLeave)
		{
			string sTrimmed = sString.Trim();
			StringBuilder sb = new StringBuilder(sTrimmed.Length);
			for(int i = 0;i<sTrimmed.Length;i++)
			{
				char thisChar = sTrimmed[i];
				if (sStringOfCharsToLeave.IndexOf(thisChar)>-1)
				{
					sb.Append(thisChar);
				}
			}
			return sb.ToString();
		}
		public static int StringToInt(string sString)
		{
			// Blank or whitespace-only input gives 0. Anything else that is not an integer or
			// overflows Int32 makes Parse throw.
			if (sString.Trim().Length==0)
			{
				return 0;
			}
			return Int32.Parse(sString);
		}
        public static bool IsNumeric(string text)
        {
            // Empty text gives false, as do signs and decimal points. A true result does not mean
            // the value fits in an int.
            return Regex.IsMatch(text, @"^\d+$");
        }
	}
}
