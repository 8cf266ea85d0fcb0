using System;
using System.IO;
using System.Linq;
using Xunit;

namespace GalmeLix.Tests
{
	// Signs in on the TalleZa stand-in (stubs/TalleZa, started by its start.sh), which records each call in TALLEZA_DIR/calls.jsonl.
	public class TallezaCookieTests
	{
		[Fact]
		public void CreateCookieHoldsTheSessionOfAGoodLogin()
		{
			string server = Environment.GetEnvironmentVariable("TALLEZA_URL") ?? "http://127.0.0.1:8089";
			var container = CreateTallezaCookie.CreateCookie(server, "1001", "sales", "sales123");
			Assert.Equal(1, container.GetCookies(new Uri(server)).Count);
			// the password travels in the request's body, not in its address
			string signin = File.ReadAllLines(Path.Combine(Environment.GetEnvironmentVariable("TALLEZA_DIR"), "calls.jsonl")).Last();
			Assert.Contains("\"url\": \"/signin/signin.aspx\"", signin);
		}
	}
}
