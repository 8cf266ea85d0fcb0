using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web.Script.Serialization;
using LicenseScanner;
using LicenseScanner.Data;
using LicenseScanner.TalleZa;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LicenseScanner.Tests
{
	// What the TalleZa stand-in (stubs/TalleZa, started by its start.sh) was called with, and private parts of the forms.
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
