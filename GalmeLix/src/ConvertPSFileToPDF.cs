/*
 * Converts a PostScript file to PDF by running the GhostScript console executable from a fixed
 * install path as a child process, and blocks until that process exits.
 */
namespace GalmeLix
{
	using System;
	using System.Diagnostics;
	using System.IO;

	public class ConvertPSFileToPDF
	{
		/// <summary>
		/// Private constructor to prevent the class from being instantiated.
		/// </summary>
	
		private ConvertPSFileToPDF()
		{

		}

		public static void ConvertFile(string inputFileName, string outputFileName)
		{
			FileInfo lGhostScript = new FileInfo("c:\\program files\\GhostScript\\gs7.05\\bin\\gswin32c.exe");

			// Throws before starting any process if the executable is not at that path.
			if(!lGhostScript.Exists)
				throw new Exception("GhostScript not available!");

			ProcessStartInfo psi = new ProcessStartInfo(lGhostScript.FullName);
			psi.WorkingDirectory = lGhostScript.Directory.FullName;
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;


			// Batch mode with no pauses lets the process end by itself once the output is written;
			// the output path comes before the input path.
			psi.Arguments = string.Format
				(
				"-dCompatibilityLevel=1.2 -q -dSAFER -dNOPAUSE -dBATCH -sDEVICE=pdfwrite -sOutputFile=\"{0}\" -c .setpdfwrite -f \"{1}\"",
				outputFileName,inputFileName
				);

			Process p = Process.Start(psi);

			// read what it writes, so a full pipe cannot stop it
			p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			p.Close();

		}
	}
}
