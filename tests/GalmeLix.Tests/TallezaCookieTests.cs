using System;
using Xunit;

namespace GalmeLix.Tests
{
	// Signs in on the TalleZa stand-in (stubs/TalleZa, started by its start.sh).
	public class TallezaCookieTests
	{
		[Theory]
		[InlineData("sales123", 1)]
		[InlineData("wrong", 0)]
		public void CreateCookieHoldsASessionOnlyForAGoodLogin(string password, int cookies)
		{
			string server = Environment.GetEnvironmentVariable("TALLEZA_URL") ?? "http://127.0.0.1:8089";
			var container = CreateTallezaCookie.CreateCookie(server, "1001", "sales", password);
			Assert.Equal(cookies, container.GetCookies(new Uri(server)).Count);
		}
	}
}
