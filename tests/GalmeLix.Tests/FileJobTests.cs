/*
 * Covers the file helpers. Compression round-trips zipped and serialised data. SaveProperties
 * stores and reloads an object of a type tagged [SaveProperties]. ReadPowerPrintFile rebuilds
 * files from a zip whose manifest marks each entry either as stored as is or as a diff against
 * another entry, checked by CRC. The licence setup refuses to run when no licence is installed.
 */
using System;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace GalmeLix.Tests
{
	/// <summary>
	/// A public string field, a public object field and a property backed by a private field, so
	/// that loading is checked for each kind of member.
	/// </summary>
	[SaveProperties]
	public class SavedSettings
	{
		public string Printer;
		public object Paper;
		private int copies;
		public int Copies { get { return copies; } set { copies = value; } }
	}

	public class FileJobTests
	{
		[Fact]
		public void CompressionZipsAndSerializesRoundTrip()
		{
			byte[] text = Encoding.ASCII.GetBytes("<data>hello hello hello</data>");
			byte[] zipped = Compression.ZipDataFromStream(new MemoryStream(text));
			Assert.Equal(text, Compression.GetDataFromStream(Compression.UnzipDataToStream(zipped)));

			Stream serialized = Compression.SerializeObjectToStream(new[] { "a", "b" });
			Assert.Equal(new[] { "a", "b" }, Compression.DeserializeFromStream(serialized));
		}

		[Fact]
		public void SavePropertiesSavesAndLoadsTaggedObject()
		{
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			SavedSettings settings = new SavedSettings();
			settings.Printer = "Front desk";
			settings.Copies = 3;
			settings.Paper = "Letter";

			SaveProperties.SaveObject(settings, folder, "test.options");
			SavedSettings loaded = (SavedSettings)SaveProperties.LoadObject(folder, "test.options");

			Assert.Equal("Front desk", loaded.Printer);
			Assert.Equal(3, loaded.Copies);
			Assert.Equal("Letter", loaded.Paper);
			Assert.Null(SaveProperties.LoadObject(folder, "missing.options"));
			Directory.Delete(folder, true);
		}

		/// <summary>
		/// A Compressed value of 'Uncompressed' means the entry is stored as is; a file name there
		/// means the entry is a diff against that file. The CRC for new.txt is filled in by each
		/// test.
		/// </summary>
		const string Manifest = "<xml xmlns:rs='urn:schemas-microsoft-com:rowset' xmlns:z='#RowsetSchema'><rs:data>"
			+ "<z:row Filename='base.txt' Compressed='Uncompressed' CRC='0'/>"
			+ "<z:row Filename='new.txt' Compressed='base.txt' CRC='{0}'/>"
			+ "</rs:data></xml>";

		// ed-style diff, last change first, lines ended by CR LF: append "d" after line 3, change line 2, delete line 1.
		const string Diff = "3a\r\nd\r\n.\r\n2c\r\nB\r\n.\r\n1d\r\n";

		/// <summary>
		/// IsStreamOwner false keeps Finish from closing the MemoryStream, which is then rewound to
		/// 0 so ReadPowerPrintFile reads from the start.
		/// </summary>
		static ReadPowerPrintFile MakeUpdate(long crc)
		{
			MemoryStream zip = new MemoryStream();
			ZipOutputStream zos = new ZipOutputStream(zip);
			zos.IsStreamOwner = false;
			foreach (string[] entry in new[] { new[] { "base.txt", "a\nb\nc\n" }, new[] { "new.txt", Diff }, new[] { "manifest.xml", string.Format(Manifest, crc) } })
			{
				zos.PutNextEntry(new ZipEntry(entry[0]));
				byte[] data = Encoding.ASCII.GetBytes(entry[1]);
				zos.Write(data, 0, data.Length);
			}
			zos.Finish();
			zip.Position = 0;
			return new ReadPowerPrintFile(zip);
		}

		[Fact]
		public void ReadPowerPrintFileLoadsPlainAndRebuildsDiffedFiles()
		{
			// 2091026659 is the CRC-32 of "B\nc\nd\n".
			ReadPowerPrintFile update = MakeUpdate(2091026659);
			Assert.Equal("a\nb\nc\n", Encoding.ASCII.GetString(update.LoadFile("base.txt")));
			Assert.Equal("B\nc\nd\n", Encoding.ASCII.GetString(update.LoadFile("new.txt")));
		}

		[Fact]
		public void ReadPowerPrintFileRefusesWrongCrcAndUnknownName()
		{
			ReadPowerPrintFile update = MakeUpdate(12345);
			// Content rebuilt with a mismatching CRC throws InvalidCRCReconstructionException; a
			// name not in the manifest throws ArgumentException.
			Assert.Throws<InvalidCRCReconstructionException>(() => update.LoadFile("new.txt"));
			Assert.Throws<ArgumentException>(() => update.LoadFile("other.txt"));
		}

		[Fact]
		public void AsposeLicensesStayRefused()
		{
			// With no licence resource present, the setup throws InvalidOperationException naming
			// the resource it looked for.
			Exception e = Assert.Throws<InvalidOperationException>(() => GalmeLix.AsposeProducts.SetLicenses.License());
			Assert.Equal("No Aspose licence is installed: GalmeLix.AsposeProducts.Aspose.Custom.lic", e.Message);
		}
	}
}
