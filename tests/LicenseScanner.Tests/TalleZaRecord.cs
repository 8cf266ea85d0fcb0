using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using LicenseScanner;
using LicenseScanner.Data;
using LicenseScanner.TalleZa;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LicenseScanner.Tests
{
	// What the TalleZa stand-in (stubs/TalleZa, started by its start.sh) was called with, private parts of the forms,
	// and the answers to the dialogs they open.
	internal static class TalleZaRecord
	{
		internal static readonly string Url = Environment.GetEnvironmentVariable("TALLEZA_URL") ?? "http://127.0.0.1:8089";
		static readonly string dir = Environment.GetEnvironmentVariable("TALLEZA_DIR");

		internal static List<Dictionary<string, object>> Read(string file, int skip = 0)
		{
			string path = Path.Combine(dir, file);
			if (!File.Exists(path))
				return new List<Dictionary<string, object>>();
			return File.ReadAllLines(path).Skip(skip).Select(l => new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Deserialize<Dictionary<string, object>>(l)).ToList();
		}

		internal static LicenseScannerService Service()
		{
			LicenseScannerService service = new LicenseScannerService();
			service.Url = new Uri(new Uri(Url), new Uri(service.Url).AbsolutePath).ToString();
			return service;
		}

		// ScannerForm signed in as dealer 1001 without a login.config (the static login and server set first).
		internal static ScannerForm SignedInForm()
		{
			typeof(ScannerForm).GetField("_server", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Url);
			LoginInfo li = new LoginInfo();
			li.DealerId = "1001";
			li.UserName = "sales";
			li.Password = "sales123";
			typeof(ScannerForm).GetField("_li", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, li);
			return new ScannerForm();
		}

		// Runs act while a timer answers each modal dialog it opens, once, with what answer gives for it;
		// returns the texts of the message boxes (Mono's MessageBoxForm) among them, in order.
		internal static List<string> Answering(Func<Form, DialogResult> answer, Action act)
		{
			HashSet<Form> seen = new HashSet<Form>();
			List<string> messages = new List<string>();
			Timer timer = new Timer { Interval = 300 };
			timer.Tick += (s, e) =>
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && seen.Add(f)).ToList())
				{
					if (f.GetType().Name == "MessageBoxForm")
						messages.Add((string)Field(f, "msgbox_text"));
					f.DialogResult = answer(f);
				}
			};
			timer.Start();
			try
			{
				act();
			}
			finally
			{
				timer.Dispose();
			}
			return messages;
		}

		internal static object Field(object o, string name)
		{
			return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		internal static void SetField(object o, string name, object value)
		{
			o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
		}
	}
}
