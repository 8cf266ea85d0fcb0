/*
 * Checks ParseName on comma, semicolon and first-name-first forms, and checks
 * WrapTextEmails.Wrap's line breaking.
 */
using Xunit;

namespace GalmeLix.Tests
{
	public class TextJobTests
	{
		/// <summary>
		/// A middle name is cut to its initial and the suffix loses its period. A business name
		/// gives empty parts rather than null.
		/// </summary>
		[Theory]
		[InlineData("Smith, John Quincy", "John", "Q", "Smith", "")]
		[InlineData("Smith; John Q", "John", "Q", "Smith", "")]
		[InlineData("John Quincy Smith", "John", "Q", "Smith", "")]
		[InlineData("John Smith Jr.", "John", "", "Smith", "Jr")]
		[InlineData("Acme Motors Inc.", "", "", "", "")]
		public void ParseNameSplitsEachForm(string name, string first, string middle, string last, string suffix)
		{
			ParsedOutName parsed = ParseName.Parse(name);
			Assert.Equal(new[] { first, middle, last, suffix }, new[] { parsed.FirstName, parsed.MiddleInitial, parsed.LastName, parsed.Suffix });
		}

		[Theory]
		[InlineData("Smith")]
		[InlineData("John Quincy Adams Smith")]
		public void ParseNameGivesNullForOneWordOrTooMany(string name)
		{
			// A single word, or four words, gives null instead of a parsed name.
			Assert.Null(ParseName.Parse(name));
		}

		[Fact]
		public void WrapBreaksLongLinesAndKeepsQuotesAndLongWords()
		{
			// Forty copies of "word" joined by spaces make 199 characters, so the line must be
			// split over several lines of at most 75.
			string words = string.Join(" ", System.Linq.Enumerable.Repeat("word", 40));
			string quoted = "> " + words;
			string longWord = new string('x', 80);
			string[] lines = WrapTextEmails.Wrap(words + "\n" + quoted + "\nshort " + longWord + " end").Split('\n');

			Assert.True(lines.Length > 4);
			// Lines starting with ">" are kept whole, and the 80-character word is allowed on a
			// line of its own.
			Assert.All(System.Array.FindAll(lines, l => !l.StartsWith(">") && l != longWord), l => Assert.True(l.TrimEnd().Length <= 75, l));
			Assert.Contains(quoted, lines);
			Assert.Equal(new[] { "short", longWord, "end" }, new[] { lines[lines.Length - 3].TrimEnd(), lines[lines.Length - 2], lines[lines.Length - 1] });
		}
	}
}
