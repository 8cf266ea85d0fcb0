using System;
using System.Text;

/* Usage:  WrapTextEmails.Wrap(<email body>); 

This function will find any line that is longer than 75 characters
and break it up into multiple lines each less than 75 characters.  

75 was used because most text based email clients wrap incoming emails
at 80 characters.  This could cause weird break up of lines mid way
through due to the extra formatting chars send in the email such as
'<' and '>'.
 
 */
 
namespace GalmeLix {
	public sealed class WrapTextEmails {
		private WrapTextEmails() { }

		/// <summary>
		/// Splits on '\n' only, so a '\r' before it stays on the line and counts toward its length.
		/// </summary>
		public static string Wrap(string Email) {
			string[] lines = Email.Split('\n');

			StringBuilder result = new StringBuilder();

			// loop through each line of the email
			// and see if it needs wrapping...
			foreach(string s in lines) {
				// if the line is less than the max or starts with
				// the '>' char just add the line as is...
				if (s.Length < maxLineLength || s.StartsWith(">"))
					result.Append(s + "\n");
				else
					result.Append(WrapLine(s));
			}

			// TrimEnd to get rid of and extra new lines
			return result.ToString().TrimEnd(); 
		}


		/// <summary>
		/// Packs words into lines of about 75 characters; a single word of 75 or more goes alone on
		/// its own line unbroken.
		/// </summary>
		private static string WrapLine(string line) {
			StringBuilder result = new StringBuilder();
			StringBuilder tempStr = new StringBuilder();

			// split the line of text up by first spaces
			string[] words = line.Split(' ');

			// loop through each word and check its length... 
			foreach (string s in words) {
				// if the word itself is longer than the max 
				// line length then we need to break it up...
				if (s.Length >= maxLineLength) {
					// first add any stored up words in tempStr...
					if (tempStr.Length > 0) {
						result.AppendFormat("{0}\n", tempStr);
						tempStr.Length = 0;
					}
					// now add the word and a new line...
					result.AppendFormat("{0}\n", s);
				}
				else { // just a normal word...
					// make sure we don't overrun the line length...
					if (tempStr.Length + s.Length > maxLineLength) {
						result.AppendFormat("{0}\n", tempStr);
						tempStr.Length = 0;
					}
					// store up the word...
					tempStr.Append(s + " ");
				}
			}

			// add any remaining words...
			result.Append(tempStr.ToString());
			// Drops the trailing space left by the last stored word.
			if (result[result.Length - 1] == ' ') result.Length--;

			// add a final newline in case the line we are processing
			// isn't the last one of the email...	
			return result.ToString().TrimEnd() + "\n";
		}

		private static int maxLineLength = 75;
	}
}
