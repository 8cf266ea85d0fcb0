using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LicenseScanner.Controls;
using SCANWLib;
using Xunit;

namespace LicenseScanner.Tests
{
	// The scanner's jobs behind its licence check: the SDK stand-ins are put in by hand, as InitLibrary always refuses.
	public class ScannerFormTests : IDisposable
	{
		readonly string cards = Path.Combine(Path.GetTempPath(), "scanshell-cards-" + Guid.NewGuid().ToString("N"));
		readonly ScannerForm form = TalleZaRecord.SignedInForm();

		public ScannerFormTests()
		{
			Directory.CreateDirectory(cards);
			Environment.SetEnvironmentVariable("SCANSHELL_CARDS", cards);
			TalleZaRecord.SetField(form, "mSDK_SLib", new SLibExClass());
			TalleZaRecord.SetField(form, "mSDK_IDData", new IdDataClass());
			TalleZaRecord.SetField(form, "mSDK_Image", new CImageClass());
			TalleZaRecord.SetField(form, "imgPath", Path.Combine(cards, "Image-a.jpg"));
		}

		public void Dispose()
		{
			CustomerEntry entry = (CustomerEntry)TalleZaRecord.Field(form, "customerEntry1");
			if (entry != null)
				entry.Dispose();
			form.Dispose();
			Directory.Delete(cards, true);
		}

		void Card(string name, string fields)
		{
			File.WriteAllBytes(Path.Combine(cards, name + ".jpg"), CustomerEntryTests.Photo());
			File.WriteAllText(Path.Combine(cards, name + ".txt"), fields.Replace(";", "\n"));
		}

		[Fact]
		public void TestModeScanLicenseOpensTheCustomerEntryWithTheTestData()
		{
			((MenuItem)TalleZaRecord.Field(form, "menuTestScanLicense")).PerformClick();
			CustomerEntry entry = (CustomerEntry)TalleZaRecord.Field(form, "customerEntry1");
			Assert.Equal(new[] { "Test", "User", "VA", "123-45-6789" }, new[] { entry.BuyerFirstName, entry.BuyerLastName, entry.State, entry.BuyerLicense });
			Assert.Equal(4, ((ComboBox)TalleZaRecord.Field(entry, "comboState")).Items.Count);
		}

		[Fact]
		public void ScanningATurnedCardFillsTheCustomerEntry()
		{
			Card("card1", "NameFirst=Ann;NameLast=Lee;Address=1 Main St;City=Norfolk;State=VA;Zip=23510;license=A1234;DateOfBirth=2/3/1980;Rotation=90");
			int boxes = 0;
			Timer closer = new Timer { Interval = 300 };
			closer.Tick += (s, e) =>
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
				{
					boxes++;
					f.Close();
				}
			};
			closer.Start();
			typeof(ScannerForm).GetMethod("timer1_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
			closer.Stop();

			CustomerEntry entry = (CustomerEntry)TalleZaRecord.Field(form, "customerEntry1");
			Assert.Equal(1, boxes);
			Assert.Equal(new[] { "Ann", "Lee", "1 Main St", "Norfolk", "23510", "A1234", "2/3/1980" },
				new[] { entry.BuyerFirstName, entry.BuyerLastName, entry.MailingAddress, entry.City, entry.Zip, entry.BuyerLicense, entry.BuyerBirthDate });
			Assert.NotEmpty(entry.BuyerImage);
			Assert.Empty(Directory.GetFiles(cards));
		}

		[Fact]
		public void TrayCalibrateAndCleanTakeTheCardOut()
		{
			File.WriteAllText(Path.Combine(cards, "calibrate"), "");
			Card("calibration", "");
			((MenuItem)TalleZaRecord.Field(form, "menuContextCalibrate")).PerformClick();
			Assert.Empty(Directory.GetFiles(cards));
			Card("cleaning", "");
			((MenuItem)TalleZaRecord.Field(form, "menuContextClean")).PerformClick();
			Assert.Empty(Directory.GetFiles(cards));
		}
	}
}
