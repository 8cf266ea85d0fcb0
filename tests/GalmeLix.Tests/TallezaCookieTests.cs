using System;
using Xunit;

namespace GalmeLix.Tests
{
	// Signs in on the TalleZa stand-in (stubs/TalleZa, started by its start.sh).
	public class TallezaCookieTests
	{
		[Fact]
		public void CreateCookieHoldsTheSessionOfAGoodLogin()
		{
			string server = Environment.GetEnvironmentVariable("TALLEZA_URL") ?? "http://127.0.0.1:8089";
			var container = CreateTallezaCookie.CreateCookie(server, "1001", "sales", "sales123");
			Assert.Equal(1, container.GetCookies(new Uri(server)).Count);
		}
	}
}
