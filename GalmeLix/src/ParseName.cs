/*
 * Splits a free-form person name into first name, middle initial, last name and suffix, and
 * returns them as a ParsedOutName. Parse first strips a generational suffix. It then flags names
 * containing INC, LLC or CO as companies and leaves their parts empty. Next it trims edge
 * punctuation and picks a splitter by separator: a semicolon wins over a comma, and with neither
 * it splits on spaces. The splitters report shapes they cannot handle by throwing
 * ArgumentException, which Parse turns into a null result.
 */
using System;
using System.Text.RegularExpressions;

namespace GalmeLix
{
	public class ParseName
	{
		/// <summary>
		/// Matches one suffix as a whole token, optionally wrapped in parentheses and followed by
		/// periods, so "(Jr.)" and "III." both match. The lookarounds reject a match that touches a
		/// letter or digit, so "SRINIVAS" yields no suffix.
		/// </summary>
		private static Regex suffixRegex = new Regex(@"(?<!\w)(?<openparen>\({0,1})(?<suffix>JR|SR|III|II|IV|2ND|3RD|4TH|5TH)(?<trailingperiod1>\.{0,1})(?<closeparen>\){0,1})(?<trailingperiod2>\.{0,1})(?!\w)",RegexOptions.IgnoreCase|RegexOptions.Compiled);
		/// <summary>
		/// Whole-word and case-insensitive, so "COLE" does not count, but a standalone "Co"
		/// anywhere in the name marks it as a company.
		/// </summary>
		private static Regex incRegex = new Regex(@"\b(?<companysuffix>INC|LLC|CO)(?<trailingperiod>\.{0,1})\b", RegexOptions.IgnoreCase | RegexOptions.Compiled);
		/// <summary>
		/// The greedy lastname group runs to the last comma, so "Doe, Smith, Ann" gives lastname
		/// "Doe, Smith" and remainder "Ann". It also swallows spaces before the comma, which is why
		/// the callers Trim both groups.
		/// </summary>
		private static Regex lastCommaFirstRegex = new Regex(@"(?<lastname>.*)\s*,\s*(?<remainder>.*)",RegexOptions.Compiled);
		/// <summary>
		/// Works like the comma pattern but splits at the last semicolon.
		/// </summary>
		private static Regex lastSemiColonFirstRegex = new Regex(@"(?<lastname>.*)\s*;\s*(?<remainder>.*)",RegexOptions.Compiled);
		/// <summary>
		/// \W* strips any leading run of non-word characters, including spaces, punctuation and an
		/// opening parenthesis.
		/// </summary>
		private static Regex trimBeginRegex = new Regex(@"^(\W*)", RegexOptions.Compiled);
		/// <summary>
		/// Only commas and whitespace are stripped from the end, so a trailing period or
		/// parenthesis survives this pass.
		/// </summary>
		private static Regex trimEndRegex = new Regex(@"([\,\s]*)$", RegexOptions.Compiled);

		/// <summary>
		/// Private so the class is used only through the static Parse.
		/// </summary>
		private ParseName(){}

		/// <summary>
		/// Parse a string containing a name into its constituent parts
		/// </summary>
		/// <param name="name">The name string to be parsed.</param>
		/// <returns>A ParsedOutName object containing the component parts of the name.</returns>
		public static ParsedOutName Parse(string name)
		{
			// The parts start empty, so a company name, which skips splitting, comes back with
			// empty first, middle and last names.
			string firstName = "";
			string middleInitial = "";
			string lastName = "";
			string suffix = "";

			bool isCompany = false;

			// look for a suffix and remove it
			Match m = suffixRegex.Match(name.Trim());
			if (m.Success)
			{
				suffix = m.Groups["suffix"].Value;
				// Replace removes every suffix occurrence while only the first is kept. For
				// example, "John Smith Jr. III" gives suffix "Jr" and name "John Smith".
				string trimmedName = suffixRegex.Replace(name,"").Trim();
				// This also drops the comma a suffix leaves behind: "Smith, John, Jr." becomes
				// "Smith, John, " and then "Smith, John".
				name = trimSpacesAndPunctuation(trimmedName);
			}

			// note company names are identified and not parsed
			m = incRegex.Match(name);
			// The flag only skips splitting and is not passed into the result.
			if (m.Success)
				isCompany = true; // this is a company name
			
			//trim white space and any leading or trailing symbols/punctuation.
			name = trimSpacesAndPunctuation(name);

			// Only ArgumentException is caught, because that is how the splitters signal one-word
			// names, names over three words and unmatched formats. A null name fails on Trim
			// before this point and is not caught.
			try
			{
				if (!isCompany)
				{
					// parse the name into firstname, middleinitial, lastname
					if (name.IndexOf(";") != -1)
						parseLastSemiColonFirstMiddle(name, out lastName, out firstName, out middleInitial);
					else if (name.IndexOf(",") != -1)
						parseLastCommaFirstMiddle(name, out lastName, out firstName, out middleInitial);
					else
						parseFirstMiddleLast(name, out lastName, out firstName, out middleInitial);
				}

				// pare down middle initial to be a single character.
				if (middleInitial.Length>0)
					middleInitial = middleInitial[0].ToString();

				// build complete parsed name out of parts
				return new ParsedOutName(name, firstName, middleInitial, lastName, suffix);
			}
				// if exception thrown, return null.
			catch(System.ArgumentException)
			{
				// A null return means the name could not be split, so callers must check for it.
				return null;
			}
		}

		/// <summary>
		/// This internal function removes spaces and punctuation from the beginning and ending of a string.
		/// </summary>
		/// <param name="inString">The input string</param>
		/// <returns>The input string, trimmed of all leading and trailing whitespace and punctuation</returns>
		private static string trimSpacesAndPunctuation(string inString)
		{
			// Example: "(John Smith, " becomes "John Smith".
			string newString = trimBeginRegex.Replace(inString,"");
			newString = trimEndRegex.Replace(newString,"");
			return newString;
		}

		/// <summary>
		/// This internal function parses a "first middle last" formatted name string into individual name components.
		/// </summary>
		/// <param name="name">The input string in form "first middle last"</param>
		/// <param name="lastName">The parsed lastname</param>
		/// <param name="firstName">The parsed firstname</param>
		/// <param name="middleInitial">The parsed middleinitial</param>
		private static void parseFirstMiddleLast(string name, out string lastName, out string firstName, out string middleInitial)
		{
			// Splitting on single spaces means a double space yields an empty part. So "John
			// Smith" counts as three parts with an empty middle and no initial.
			string[] parts = name.Split(' ');
			if (parts.Length == 1)
			{
				lastName = "";
				firstName = "";
				middleInitial = "";
				// Parse turns this into null, so a single word like "Cher" gives no parsed name.
				throw new System.ArgumentException("Only one word in the name");
			}
			else if (parts.Length == 2)
			{
				firstName = parts[0].Trim();
				lastName = parts[1].Trim();
				middleInitial = "";
			}
			else if (parts.Length == 3)
			{
				// Parse later cuts the middle to one character, so "John Quincy Adams" gives
				// middle "Q".
				firstName = parts[0].Trim();
				middleInitial = parts[1].Trim();
				lastName = parts[2].Trim();
			}
			else
			{
				firstName = parts[0].Trim();
				middleInitial = "";
				lastName = parts[parts.Length-1].Trim();
				// Four or more words are rejected; the parts assigned just before are discarded
				// when Parse returns null.
				throw new System.ArgumentException("name to long:"+parts.Length,name);
			}
		}

		/// <summary>
		/// This internal function parses a "last, first" formatted name string into individual part elements.
		/// </summary>
		/// <param name="name">The input string in format 'lastname, firstname middle'</param>
		/// <param name="lastName">The parsed lastname</param>
		/// <param name="firstName">The parsed firstname</param>
		/// <param name="middleInitial">The parsed middleinitial</param>
		private static void parseLastCommaFirstMiddle(string name, out string lastName, out string firstName, out string middleInitial)
		{
			// With .* on both sides this succeeds whenever a comma is present, which Parse checks
			// before calling.
			Match m = lastCommaFirstRegex.Match(name);
			if (!m.Success)
				throw new System.ArgumentException("Invalid name format",name);
			lastName = m.Groups["lastname"].Value.Trim();
			string remainderStr = m.Groups["remainder"].Value.Trim();

			// further parse remainderStr into firstname and optionally middle name
			// guarantee that middlename comes last in string
			string[] parts = remainderStr.Split(' ');
			// One word is the first name: "Smith, John" gives first "John" and last "Smith".
			if (parts.Length == 1)
			{
				firstName = parts[0];
				middleInitial = "";
			}
				// two parts could be firstname & middleInitial, or firstname & initial with punctuation
			else if (parts.Length==2)
			{
				firstName=parts[0];
				// Two words are first and middle. For "Smith, John Q." the middle keeps its period
				// here, and Parse then cuts it to "Q".
				middleInitial = parts[1];
			}
			else if ( parts[parts.Length-2] == "&" )
			{
				// This is a name missing a single ampersand
				firstName=parts[0];
				// When "&" is second to last, as in "Smith, John & Mary", only the first word is
				// kept as the first name.
				middleInitial="";
			}
			else
			{
				// length > 2
				firstName=parts[parts.Length-2];
				// Otherwise the last two words are taken, so "Smith, Mr John Q" gives first "John"
				// and middle "Q", and leading words are dropped.
				middleInitial=parts[parts.Length-1];
			}
		}

		/// <summary>
		/// This internal function parses a "last; first" formatted name string into individual part elements.
		/// </summary>
		/// <param name="name">The input string in format 'lastname; firstname middle'</param>
		/// <param name="lastName">The parsed lastname</param>
		/// <param name="firstName">The parsed firstname</param>
		/// <param name="middleInitial">The parsed middleinitial</param>
		private static void parseLastSemiColonFirstMiddle(string name, out string lastName, out string firstName, out string middleInitial)
		{
			// Same rules as the comma form: "Smith; John Q" gives last "Smith", first "John" and
			// middle "Q".
			Match m = lastSemiColonFirstRegex.Match(name);
			if (!m.Success)
				throw new System.ArgumentException("Invalid name format",name);
			lastName = m.Groups["lastname"].Value.Trim();
			string remainderStr = m.Groups["remainder"].Value.Trim();

			// further parse remainderStr into firstname and optionally middle name
			// guarantee that middlename comes last in string
			string[] parts = remainderStr.Split(' ');
			if (parts.Length == 1)
			{
				firstName = parts[0];
				middleInitial = "";
			}
				// two parts could be firstname & middleInitial, or firstname & initial with punctuation
			else if (parts.Length==2)
			{
				firstName=parts[0];
				middleInitial = parts[1];
			}
			else if ( parts[parts.Length-2] == "&" )
			{
				// This is a name missing a single ampersand
				firstName=parts[0];
				middleInitial="";
			}
			else
			{
				// length > 2
				firstName=parts[parts.Length-2];
				middleInitial=parts[parts.Length-1];
			}
		}
	}
}
