using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace LicenseScanner.Tests
{
	public class StartTests
	{
		[Fact]
		public void StubInTestModeValidatesLoginAndLoadsTheLists()
		{
			string bin = Path.GetDirectoryName(typeof(ScannerForm).Assembly.Location);
			string login = Path.Combine(bin, "login.config");
			File.WriteAllLines(login, new[] { "1001", "sales", "sales123" });
			int seen = TalleZaRecord.Read("calls.jsonl").Count;
			ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(bin, "LicenseScannerStub.exe") + "\" -test -server=" + TalleZaRecord.Url);
			psi.WorkingDirectory = "/";
			psi.UseShellExecute = false;
			Process p = Process.Start(psi);
			try
			{
				for (int i = 0; i < 300 && !TalleZaRecord.Read("calls.jsonl", seen).Any(c => (string)c["method"] == "GetDealerOption"); i++)
					Thread.Sleep(200);
			}
			finally
			{
				p.Kill();
				File.Delete(login);
			}
			var calls = TalleZaRecord.Read("calls.jsonl", seen);
			Assert.Equal(new[] { "ValidateLogin", "GetStates", "GetTitles", "GetMakes", "GetModels", "GetSalespeople", "GetDeskManagers", "GetLocations", "GetDealerOption" },
				calls.Select(c => (string)c["method"]));
			var args = (System.Collections.Generic.Dictionary<string, object>)calls[0]["args"];
			Assert.Equal("sales", args["userName"]);
			Assert.Equal("sales123", args["password"]);
		}
	}
}
