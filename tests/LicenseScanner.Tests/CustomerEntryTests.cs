/*
 * Fills a CustomerEntry, picks combo entries by index, clicks Save and reads the record appended
 * to customers.jsonl. It checks each saved id, the photo stored as base64, and that the form
 * disposed of itself. Photo is also used by ScannerFormTests.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LicenseScanner.Controls;
using Xunit;

namespace LicenseScanner.Tests
{
	public class CustomerEntryTests
	{
		/// <summary>
		/// A blank JPEG 25 pixels high; different widths give different bytes, so two photos can be
		/// told apart.
		/// </summary>
		internal static byte[] Photo(int width = 40)
		{
			MemoryStream ms = new MemoryStream();
			new Bitmap(width, 25).Save(ms, ImageFormat.Jpeg);
			return ms.ToArray();
		}

		[Fact]
		public void SaveUploadsTheBuyerTheChosenEntriesAndThePhoto()
		{
			var service = TalleZaRecord.Service();
			CustomerEntry entry = new CustomerEntry();
			entry.SetInfo("1001", service, service.GetStates(), service.GetTitles(), service.GetMakes(), service.GetModels(),
				service.GetSalespeople("1001"), service.GetDeskManagers("1001"), service.GetLocations("1001"));
			byte[] photo = Photo();
			entry.BuyerFirstName = "Jane";
			entry.BuyerLastName = "Roe";
			entry.BuyerLicense = "T12-345";
			entry.MailingAddress = "9 Elm Road";
			entry.State = "MD";
			entry.BuyerImage = photo;
			// Indexes are picked, not ids. Title index 2 saves as titleId 3, model index 3 as 4,
			// salesperson index 1 as 13 and location index 1 as 2. The untouched desk manager
			// saves as 0.
			foreach (var pick in new[] { Tuple.Create("comboTitle", 2), Tuple.Create("comboModel", 3), Tuple.Create("comboSalesperson", 1), Tuple.Create("comboLocation", 1) })
				((ComboBox)TalleZaRecord.Field(entry, pick.Item1)).SelectedIndex = pick.Item2;
			// The record count taken before the save lets Read return only the lines added after
			// it.
			int seen = TalleZaRecord.Read("customers.jsonl").Count;
			// Button.PerformClick does nothing unless the button can be selected, so the form must
			// be shown first.
			entry.Show();
			((Button)TalleZaRecord.Field(entry, "buttonSave")).PerformClick();

			var customer = TalleZaRecord.Read("customers.jsonl", seen).Single();
			Assert.Equal(new object[] { "1001", "Jane", "Roe", "T12-345", "9 Elm Road", "MD", "3", "4", "13", "0", "2" },
				new[] { "dealerId", "buyerFirstName", "buyerLastName", "buyerLicense", "mailingAddress", "state", "titleId", "modelId", "salespersonId", "deskManagerId", "locationId" }.Select(k => customer[k]));
			Assert.Equal(Convert.ToBase64String(photo), customer["buyerImage"]);
			Assert.True(entry.IsDisposed);
		}
	}
}
