/*
 * Runs the scanner programs under mono and checks what they do from start to end: the stub in test
 * mode, the launcher's Main showing its licence message, the launcher's FileHandler downloading a
 * chunked answer, and installutil installing the stub. Start writes the login file before each
 * run, and each test that uses it deletes it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using LicenseScannerStub;
using Xunit;

namespace LicenseScanner.Tests
{
	public class StartTests
	{
		/// <summary>
		/// The folder of the assembly that defines ScannerForm; Start runs programs from here and
		/// writes login.config into it.
		/// </summary>
		static readonly string bin = Path.GetDirectoryName(typeof(ScannerForm).Assembly.Location);
		static readonly string login = Path.Combine(bin, "login.config");

		// Starts a program of bin/ from "/", as the README does, signed in through bin/login.config.
		static Process Start(string program, string arguments)
		{
			// The stub test expects "sales" and "sales123" as the ValidateLogin arguments, so
			// changing these lines means changing those asserts.
			File.WriteAllLines(login, new[] { "1001", "sales", "sales123" });
			ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(bin, program) + "\" " + arguments + " -server=" + TalleZaRecord.Url);
			psi.WorkingDirectory = "/";
			psi.UseShellExecute = false;
			// Only NormalStartShowsTheInvalidLicenceMessageAndEnds reads this output, where the
			// child prints each message box's text.
			psi.RedirectStandardOutput = true;
			return Process.Start(psi);
		}

		// Started by NormalStartShowsTheInvalidLicenceMessageAndEnds in a process of its own: the launcher's Main,
		// as "mono LicenseScannerStub.exe" runs it, with each message box printed and answered OK.
		static void Main()
		{
			// Main is non-public and static, so it is found and called through reflection, and
			// Answering answers each box it shows with OK.
			TalleZaRecord.Answering(box =>
			{
				Console.WriteLine(TalleZaRecord.Field(box, "msgbox_text"));
				return DialogResult.OK;
			}, () => typeof(StubForm).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null));
		}

		[Fact]
		public void StubInTestModeValidatesLoginAndLoadsTheLists()
		{
			// Calls already recorded before this run are counted and skipped, so only this run's
			// calls are checked.
			int seen = TalleZaRecord.Read("calls.jsonl").Count;
			Process p = Start("LicenseScannerStub.exe", "-test");
			try
			{
				// Polls up to 300 times at 200 ms, about 60 seconds, until GetDealerOption
				// appears, the last call in the expected order.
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
			var args = (Dictionary<string, object>)calls[0]["args"];
			Assert.Equal("sales", args["userName"]);
			Assert.Equal("sales123", args["password"]);
		}

		[Fact]
		public void NormalStartShowsTheInvalidLicenceMessageAndEnds()
		{
			// The test assembly itself is started, so its own Main above runs the launcher.
			Process p = Start("LicenseScanner.Tests.exe", "");
			try
			{
				// Output is read to its end before waiting, so the child cannot stall on a full
				// output pipe.
				string shown = p.StandardOutput.ReadToEnd();
				Assert.True(p.WaitForExit(60000));
				Assert.Equal(0, p.ExitCode);
				Assert.Equal("This license for the Card Scanner is invalid. Please contact Zenvoria for an update program with a new Card Scanner License.", shown.Trim());
			}
			finally
			{
				if (!p.HasExited)
					p.Kill();
				File.Delete(login);
			}
		}

		// The launcher's FileHandler, against a server that sends its answer in chunks, with no length.
		[Fact]
		public void DownloadFileSavesAChunkedAnswer()
		{
			// Port 0 lets the system pick a free port, which is then freed for HttpListener to
			// bind.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
			free.Stop();
			HttpListener server = new HttpListener();
			server.Prefixes.Add(url);
			server.Start();
			string to = Path.GetTempFileName();
			try
			{
				// The download runs on another task because GetContext blocks until the request
				// arrives.
				var download = System.Threading.Tasks.Task.Run(() => new FileHandler().DownloadFile(url + "LicenseScannerUpdateNL.zip", to));
				HttpListenerResponse answer = server.GetContext().Response;
				// A chunked answer carries no Content-Length, which is the case this test covers.
				answer.SendChunked = true;
				byte[] body = Encoding.ASCII.GetBytes("new version");
				answer.OutputStream.Write(body, 0, body.Length);
				answer.Close();
				Assert.True(download.Result);
				Assert.Equal("new version", File.ReadAllText(to));
			}
			finally
			{
				server.Close();
				File.Delete(to);
			}
		}

		// Mono's installutil, run as the README does: from "/", the path without its leading "/".
		[Fact]
		public void InstallThenCommitTellWhatThisMachineLacks()
		{
			List<string> shown;
			string cwd = Environment.CurrentDirectory;
			// The current directory applies to the whole process, so it is restored in finally.
			Environment.CurrentDirectory = "/";
			try
			{
				// Substring(1) drops the leading "/" so the path resolves against "/", and
				// Answering returns the text of each box shown.
				shown = TalleZaRecord.Answering(box => DialogResult.OK, () => AppDomain.CurrentDomain.ExecuteAssembly("/usr/lib/mono/4.5/installutil.exe", new[] { Path.Combine(bin, "LicenseScannerStub.exe").Substring(1) }));
			}
			finally
			{
				Environment.CurrentDirectory = cwd;
			}
			Assert.Equal(2, shown.Count);
			Assert.Equal("Can't find regsvr32.exe. You must manually register. Please call Zenvoria Support.", shown[0]);
			Assert.StartsWith("Security not updated. The file permissions will need to be set manually.", shown[1]);
		}
	}
}
