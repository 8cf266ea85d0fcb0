/*
 * Drives ScannerForm by setting its private SDK fields to SCANWLib objects and its image path to a
 * per-test card folder named in SCANSHELL_CARDS. Cards are written as a photo and a text file of
 * fields, and the tray timer's handler is called directly to process them. xUnit creates a new
 * instance for every test, so the constructor and Dispose run around each one.
 */
using System;
using System.Collections.Generic;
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
		/// <summary>
		/// The GUID gives each test instance its own card folder.
		/// </summary>
		readonly string cards = Path.Combine(Path.GetTempPath(), "scanshell-cards-" + Guid.NewGuid().ToString("N"));
		readonly ScannerForm form = TalleZaRecord.SignedInForm();

		public ScannerFormTests()
		{
			Directory.CreateDirectory(cards);
			Environment.SetEnvironmentVariable("SCANSHELL_CARDS", cards);
			TalleZaRecord.SetField(form, "mSDK_SLib", new SLibExClass());
			TalleZaRecord.SetField(form, "mSDK_IDData", new IdDataClass());
			TalleZaRecord.SetField(form, "mSDK_Image", new CImageClass());
			// The image path lies inside the card folder, so the checks that the folder ends up
			// empty cover it too.
			TalleZaRecord.SetField(form, "imgPath", Path.Combine(cards, "Image-a.jpg"));
		}

		public void Dispose()
		{
			// customerEntry1 stays null in tests that never opened an entry.
			CustomerEntry entry = (CustomerEntry)TalleZaRecord.Field(form, "customerEntry1");
			if (entry != null)
				entry.Dispose();
			form.Dispose();
			Directory.Delete(cards, true);
		}

		/// <summary>
		/// Semicolons become newlines, so the text file holds one field per line; the photo bytes
		/// are returned for comparison with the entry's images.
		/// </summary>
		byte[] Card(string name, string fields, int width = 40)
		{
			byte[] photo = CustomerEntryTests.Photo(width);
			File.WriteAllBytes(Path.Combine(cards, name + ".jpg"), photo);
			File.WriteAllText(Path.Combine(cards, name + ".txt"), fields.Replace(";", "\n"));
			return photo;
		}

		// One tick of the timer that watches the tray.
		void Tick()
		{
			// timer1_Tick is private, so it is called by reflection with a null sender.
			typeof(ScannerForm).GetMethod("timer1_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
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
			// Rotation=90 describes a turned card; exactly one dialog is expected and answered OK.
			Card("card1", "NameFirst=Ann;NameLast=Lee;Address=1 Main St;City=Norfolk;State=VA;Zip=23510;license=A1234;DateOfBirth=2/3/1980;Rotation=90");
			int boxes = TalleZaRecord.Answering(box => DialogResult.OK, Tick).Count;

			CustomerEntry entry = (CustomerEntry)TalleZaRecord.Field(form, "customerEntry1");
			Assert.Equal(1, boxes);
			Assert.Equal(new[] { "Ann", "Lee", "1 Main St", "Norfolk", "23510", "A1234", "2/3/1980" },
				new[] { entry.BuyerFirstName, entry.BuyerLastName, entry.MailingAddress, entry.City, entry.Zip, entry.BuyerLicense, entry.BuyerBirthDate });
			Assert.NotEmpty(entry.BuyerImage);
			// The scan removes every card file from the folder.
			Assert.Empty(Directory.GetFiles(cards));
		}

		[Fact]
		public void ASecondCardIsTheCoBuyerOrTheBuyerAsAnswered()
		{
			// Each round writes a 40-pixel first card and a 50-pixel second card and ticks twice.
			// Yes makes the second card the co-buyer; No makes it the buyer and moves the first
			// card to the co-buyer.
			foreach (DialogResult answer in new[] { DialogResult.Yes, DialogResult.No })
			{
				byte[] first = Card("card1", "NameFirst=Ann;NameLast=Lee;Zip=23510;license=A1234;DateOfBirth=2/3/1980", 40);
				byte[] second = Card("card2", "NameFirst=Bob;NameLast=Roe;Zip=23510;license=B5678;DateOfBirth=4/5/1982", 50);
				TalleZaRecord.Answering(dialog => dialog is SetCobuyerInfo ? answer : DialogResult.OK, () =>
				{
					Tick();
					Tick();
				});
				CustomerEntry entry = (CustomerEntry)TalleZaRecord.Field(form, "customerEntry1");
				string[] ann = { "Ann", "Lee", "A1234", "2/3/1980" };
				string[] bob = { "Bob", "Roe", "B5678", "4/5/1982" };
				bool secondIsCoBuyer = answer == DialogResult.Yes;
				Assert.Equal(secondIsCoBuyer ? ann.Concat(bob) : bob.Concat(ann), new[] { entry.BuyerFirstName, entry.BuyerLastName, entry.BuyerLicense, entry.BuyerBirthDate,
					entry.CoBuyerFirstName, entry.CoBuyerLastName, entry.CobuyerLicense, entry.CobuyerBirthDate });
				Assert.Equal(secondIsCoBuyer ? first : second, entry.BuyerImage);
				Assert.Equal(secondIsCoBuyer ? second : first, entry.CoBuyerImage);
				entry.Close();
			}
		}

		[Fact]
		public void ClosingTheMainWindowAsksToConfirm()
		{
			// With test set and the form shown, Close asks for confirmation; No keeps the form and
			// Yes disposes it.
			TalleZaRecord.SetField(form, "test", true);
			form.Show();
			List<string> asked = TalleZaRecord.Answering(box => DialogResult.No, form.Close);
			Assert.False(form.IsDisposed);
			TalleZaRecord.Answering(box => DialogResult.Yes, form.Close);
			Assert.True(form.IsDisposed);
			Assert.StartsWith("Are you sure you wish to shutdown this program?", asked.Single());
		}

		[Fact]
		public void ChangeLoginSavesAndValidatesTheNewLoginThenAsksForARestart()
		{
			// login.config sits next to the assembly and is deleted in finally.
			string login = Path.Combine(Path.GetDirectoryName(typeof(ScannerForm).Assembly.Location), "login.config");
			TalleZaRecord.SetField(form, "loginFile", new FileInfo(login));
			TalleZaRecord.SetField(form, "test", true);
			form.Show();
			int seen = TalleZaRecord.Read("calls.jsonl").Count;
			List<string> told = TalleZaRecord.Answering(dialog =>
			{
				ChangeLoginForm change = dialog as ChangeLoginForm;
				if (change == null)
					return DialogResult.No;
				change.UserName = "desk";
				change.PassWord = "desk456";
				return DialogResult.OK;
			}, ((MenuItem)TalleZaRecord.Field(form, "fileChangeLogin")).PerformClick);
			try
			{
				// The file holds three lines: the dealer id, the user name and the password.
				Assert.Equal(new[] { "1001", "desk", "desk456" }, File.ReadAllLines(login));
			}
			finally
			{
				File.Delete(login);
			}
			var call = TalleZaRecord.Read("calls.jsonl", seen).Single();
			var args = (Dictionary<string, object>)call["args"];
			// The new credentials are also sent in a ValidateLogin call, recorded in calls.jsonl.
			Assert.Equal(new object[] { "ValidateLogin", "1001", "desk", "desk456" }, new[] { call["method"], args["dealerId"], args["userName"], args["password"] });
			Assert.Equal("Please restart the LicenseScanner to work with the updated login", told.First());
		}

		[Fact]
		public void TrayCalibrateAndCleanTakeTheCardOut()
		{
			// The calibrate marker and the calibration card both have to be gone after Calibrate,
			// and the cleaning card after Clean.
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
