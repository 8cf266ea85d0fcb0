/*
 * Checks the PostScript-to-PDF conversion in two ways: the local ConvertPSFileToPDF.ConvertFile
 * and RemoteFileProcessClient.ProcessFile. It also checks the exception thrown when GhostScript
 * cannot be found. One test changes the process-wide working directory, so these tests must not
 * run alongside any others.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

namespace GalmeLix.Tests
{
	/// <summary>
	/// DisableParallelization keeps this collection from running at the same time as any other test
	/// collection.
	/// </summary>
	[CollectionDefinition("WorkingDirectory", DisableParallelization = true)]
	public class WorkingDirectoryCollection
	{
	}

	// ConvertPSFileToPDF finds GhostScript from the working directory, bin/ here, where
	// stubs/GhostScript/start.sh puts the stand-in; one test moves away from it, so nothing runs beside these.
	[Collection("WorkingDirectory")]
	public class ConversionTests
	{
		/// <summary>
		/// A one-page PostScript program; both conversions must turn it into output that starts
		/// with the PDF header.
		/// </summary>
		const string PostScript = "%!PS\n/Helvetica findfont 12 scalefont setfont 72 720 moveto (Hello) show showpage\n";

		[Fact]
		public void ConvertFileWritesPdf()
		{
			string input = Path.GetTempFileName();
			// Deriving the output name from the temp file name gives each run its own output path.
			string output = input + " out.pdf";
			File.WriteAllText(input, PostScript);
			ConvertPSFileToPDF.ConvertFile(input, output);
			Assert.StartsWith("%PDF", File.ReadAllText(output));
			File.Delete(input);
			File.Delete(output);
		}

		[Fact]
		public void ConvertFileWithoutGhostScriptThrows()
		{
			string cwd = Environment.CurrentDirectory;
			// Switches to a new, empty temp folder, so GhostScript cannot be found relative to the
			// working directory.
			Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
			try
			{
				Exception e = Assert.Throws<Exception>(() => ConvertPSFileToPDF.ConvertFile("in.ps", "out.pdf"));
				Assert.Equal("GhostScript not available!", e.Message);
			}
			finally
			{
				// Restoring the folder matters because the other tests in this class find
				// GhostScript from the original working directory.
				Environment.CurrentDirectory = cwd;
			}
		}

		[Fact]
		public void ProcessFileReturnsPdf()
		{
			// ProcessFile takes a file name, a target format and the raw file bytes, and returns
			// the converted bytes.
			byte[] pdf = new RemoteFileProcessClient().ProcessFile("hello.ps", "pdf", Encoding.ASCII.GetBytes(PostScript));
			Assert.StartsWith("%PDF", Encoding.ASCII.GetString(pdf));
		}
	}
}
