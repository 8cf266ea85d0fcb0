using Xunit;

namespace GalmeLix.Tests
{
	public class ParseNameTests
	{
		[Fact]
		public void Placeholder()
		{
			Assert.NotNull(new GalmeLix.Email.EmailAttachment("a", new byte[0]));
		}
	}
}
