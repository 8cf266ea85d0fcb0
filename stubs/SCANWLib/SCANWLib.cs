// Stand-in for the ScanShell card-scanner SDK (the COM interop assembly SCANWLib): only the members ScannerForm calls.
// InitLibrary is the SDK's licence check. No key ships and none is made: every InitLibrary always refuses (-21, invalid licence).
// Behind that check the device works from the folder named by the environment variable SCANSHELL_CARDS.
// A card there is an image file and a text file with the same base name (card1.jpg + card1.txt); the text holds
// Field=value lines for NameFirst, NameMiddle, NameLast, Address, City, State, Zip, license, DateOfBirth, and optionally
// Rotation=90|180|270 (the card was fed turned: its image wants that many degrees clockwise to stand upright).
// Cards are taken in name order. A file named "calibrate" in the folder means the scanner wants calibrating.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace SCANWLib
{
	// The one device: the card last scanned, shared by IdDataClass and CImageClass.
	internal static class Device
	{
		internal static byte[] Image = new byte[0];
		internal static int Rotation;
		internal static Dictionary<string, string> Fields = new Dictionary<string, string>();

		internal static string Folder
		{
			get { return Environment.GetEnvironmentVariable("SCANSHELL_CARDS") ?? ""; }
		}

		internal static string WaitingCard()
		{
			if (!Directory.Exists(Folder))
				return null;
			return Directory.GetFiles(Folder, "*.txt").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
		}

		// Takes the first waiting card out of the tray; keeps its image and fields when it is scanned.
		internal static bool TakeOut(bool scan)
		{
			string text = WaitingCard();
			if (text == null)
				return false;
			string image = Directory.GetFiles(Folder, Path.GetFileNameWithoutExtension(text) + ".*").FirstOrDefault(f => f != text);
			if (scan)
			{
				Image = image == null ? new byte[0] : File.ReadAllBytes(image);
				Fields = new Dictionary<string, string>();
				foreach (string line in File.ReadAllLines(text).Where(l => l.Contains("=")))
					Fields[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
				string rotation;
				Rotation = Fields.TryGetValue("Rotation", out rotation) ? int.Parse(rotation) % 360 : 0;
			}
			File.Delete(text);
			if (image != null)
				File.Delete(image);
			return true;
		}
	}

	public class SLibExClass
	{
		public int ScanHeight { get; set; }
		public int ScanWidth { get; set; }
		public int Resolution { get; set; }
		public short ScannerColorScheme { get; set; }
		public string Version { get { return "Stand-in 1.0"; } }
		public int PaperInTray { get { return Device.WaitingCard() == null ? 0 : 1; } }
		public int IsNeedCalibration { get { return File.Exists(Path.Combine(Device.Folder, "calibrate")) ? 1 : 0; } }

		public int InitLibrary(string license) { return -21; }

		public int ScanToFileEx(string path)
		{
			if (!Device.TakeOut(true))
				return -1;
			File.WriteAllBytes(path, Device.Image);
			return 1;
		}

		public int CalibrateScanner()
		{
			Device.TakeOut(false);
			File.Delete(Path.Combine(Device.Folder, "calibrate"));
			return 1;
		}

		public int Clean()
		{
			Device.TakeOut(false);
			return 1;
		}
	}

	public class IdDataClass
	{
		private Dictionary<string, string> data = new Dictionary<string, string>();

		public string NameFirst { get { return Field("NameFirst"); } }
		public string NameMiddle { get { return Field("NameMiddle"); } }
		public string NameLast { get { return Field("NameLast"); } }
		public string Address { get { return Field("Address"); } }
		public string City { get { return Field("City"); } }
		public string State { get { return Field("State"); } }
		public string Zip { get { return Field("Zip"); } }
		public string license { get { return Field("license"); } }
		public string DateOfBirth { get { return Field("DateOfBirth"); } }

		public int InitLibrary(string license) { return -21; }

		// The state code: 1 plus the sum of the characters of the card's State.
		public int AutoDetectState(string imagePath)
		{
			string state;
			Device.Fields.TryGetValue("State", out state);
			return 1 + (state ?? "").ToUpperInvariant().Sum(c => (int)c);
		}

		// Processes the scanned image at imagePath: -1 when no file is there, -2 while the card stands turned.
		public int ProcState(string imagePath, int stateCode)
		{
			if (!File.Exists(imagePath))
				return -1;
			return Device.Rotation == 0 ? 1 : -2;
		}

		public int RefreshData()
		{
			data = new Dictionary<string, string>(Device.Fields);
			return 1;
		}

		private string Field(string name)
		{
			string value;
			return data.TryGetValue(name, out value) ? value : "";
		}
	}

	public class CImageClass
	{
		public int InitLibrary(string license) { return -21; }

		// Turns the current image angle * 90 degrees clockwise, then writes it to destination when one is given.
		public int RotateImage(string source, int angle, int flag, string destination)
		{
			for (int i = 0; i < angle; i++)
			{
				Device.Rotation = (Device.Rotation + 270) % 360;
				using (Image image = System.Drawing.Image.FromStream(new MemoryStream(Device.Image)))
				using (MemoryStream turned = new MemoryStream())
				{
					ImageFormat format = image.RawFormat;
					image.RotateFlip(RotateFlipType.Rotate90FlipNone);
					image.Save(turned, format);
					Device.Image = turned.ToArray();
				}
			}
			if (!string.IsNullOrEmpty(destination))
				File.WriteAllBytes(destination, Device.Image);
			return 1;
		}
	}

	public class COcrClass
	{
		public int InitLibrary(string license) { return -21; }
	}

	public class CBarCodeClass
	{
		public int InitLibrary(string license) { return -21; }
	}
}
