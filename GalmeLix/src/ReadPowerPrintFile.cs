/*
 * Reads a zip archive whose XML entry serves as a manifest, and rebuilds files stored in it either
 * whole or as line diffs against another entry. Both constructors open the archive and load the
 * manifest at once. LoadFile then finds a file's manifest row: "Uncompressed" returns the entry as
 * stored, and any other value names the base entry that the diff is applied to. Reconstruct
 * applies edit-style diff commands, read by GetChange, to the base lines, and then checks the
 * rebuilt text against the manifest CRC.
 */
using System;
using System.IO;
using System.Collections;
using System.Xml;
using System.Text;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.Zip;
using Fesersoft.Hashing;

namespace GalmeLix
{
	/// <summary>
	/// Thrown by Reconstruct when the checksum of the rebuilt text differs from the expected value.
	/// </summary>
	public class InvalidCRCReconstructionException : Exception
	{
		public InvalidCRCReconstructionException()
		{
		}
	}

	public class ReadPowerPrintFile
	{
		ICSharpCode.SharpZipLib.Zip.ZipFile diffedZipFile;
		/// <summary>
		/// Set by loadManifest when an .xml entry exists; LoadFile needs it to be set.
		/// </summary>
		XmlDocument _fileManifest = null;
		public XmlDocument FileManifest
		{
			get{return _fileManifest;}
		}

		public ReadPowerPrintFile(string zipFileName)
		{
			// The whole file is copied into memory and the handle closed before the archive is
			// opened, so the file on disk is not held open afterwards.
			FileStream fileInputStream = new FileStream(zipFileName, FileMode.Open, FileAccess.Read);
			byte[] ZipContent = new byte[fileInputStream.Length];	
			fileInputStream.Read(ZipContent,0,ZipContent.Length);
			fileInputStream.Close();
			MemoryStream ZipContentBuffer = new MemoryStream(ZipContent);

			diffedZipFile = new ZipFile(ZipContentBuffer);
			loadManifest();
		}

		public ReadPowerPrintFile(Stream zipFileStream)
		{
			// The caller's stream is used directly and must stay open while this object reads from
			// it.
			diffedZipFile = new ZipFile(zipFileStream);
			loadManifest();
		}

		/// <summary>
		/// Every entry ending in .xml is loaded in turn, so with several such entries the last one
		/// in archive order becomes the manifest.
		/// </summary>
		private void loadManifest()
		{
			byte[] xmlContent;
			// read internal xml file manifest

			foreach(ZipEntry ze in diffedZipFile)
				if (ze.Name.EndsWith(".xml"))
				{
					xmlContent = this.GetFileFromZipFile(ze.Name);
					_fileManifest = new XmlDocument();
					_fileManifest.Load(new MemoryStream(xmlContent));
				}
		}

		/// <summary>
		/// Reads the named entry through the archive's decompressing stream in 2048-byte chunks
		/// until Read returns zero.
		/// </summary>
		private byte[] GetFileFromZipFile(string fileName)
		{
			ZipEntry FileEntry = diffedZipFile.GetEntry(fileName);
			Stream iStream = diffedZipFile.GetInputStream(FileEntry);
			byte[] OutputBuffer = new byte[2048];
		
			MemoryStream OutputStream = new MemoryStream();
			while(true)
			{
				int iRead = iStream.Read(OutputBuffer,0,OutputBuffer.Length);
				if (iRead>0)
					OutputStream.Write(OutputBuffer,0,iRead);
				else
					break;
			}
			iStream.Close();
			return OutputStream.ToArray();
		}

		/// <summary>
		/// fileName is the diff entry and uncompressedFileName is the base it applies to. CRC is
		/// the manifest's decimal text, parsed to a long.
		/// </summary>
		private byte[] GetDiffedFileFromZipFile(string fileName, string uncompressedFileName, string CRC)
		{	
			// get original uncompressed file
			byte[] StarterFileContentArray = GetFileFromZipFile(uncompressedFileName);

			// get diff contents
			byte[] DiffContentArray = GetFileFromZipFile(fileName);

			return Reconstruct(StarterFileContentArray, DiffContentArray, Convert.ToInt64(CRC));
		}

		public byte[] LoadFile(string fileName)
		{
			byte[] returnData;
			// Each z:row needs Filename and Compressed attributes, and diffed rows also need CRC.
			XmlNodeList nl = _fileManifest.GetElementsByTagName("z:row");

			foreach (XmlNode n in nl)
				if (n.Attributes["Filename"].Value == fileName)
				{
					// found the right manifest entry, now build and return the file
					if(n.Attributes["Compressed"].Value == "Uncompressed")
						returnData = GetFileFromZipFile(fileName);
					else
						returnData = GetDiffedFileFromZipFile(fileName, n.Attributes["Compressed"].Value, n.Attributes["CRC"].Value);
					return returnData;
				}

			// Reached only when no row's Filename matches exactly; the comparison is
			// case-sensitive.
			throw new ArgumentException("File not found",fileName);
		}

		public byte[] Reconstruct(byte[] originalFile, byte[] diffedFile, long validCRC)
		{
			// Both texts are decoded as ASCII and split on \n, so each line keeps any \r it had.
			// That is why GetChange looks for ".\r" and why \r is stripped only after rebuilding.
			string originalString = System.Text.Encoding.ASCII.GetString(originalFile);
			string[] starterFileArray = originalString.Split('\n');
			string diffFileString = System.Text.Encoding.ASCII.GetString(diffedFile);
			string[] diffFileArray = diffFileString.Split('\n');

			// strip headers from file and store to destination string
			ArrayList starterFileList = new ArrayList(starterFileArray);
			ArrayList diffList = new ArrayList(diffFileArray);

			// interate through difflist
			Change curChange;
			// Stops when one line remains, which skips the empty piece Split leaves after a
			// trailing newline.
			while (diffList.Count > 1)
			{
				// Each change edits the list in place, so later changes see shifted line numbers.
				// A diff that lists changes from the end of the file backwards keeps every number
				// valid.
				curChange = GetChange(diffList);

				// paste curChange into StarterFile contents
				if (curChange.ChangeType=='d')
					for (int i=curChange.EndLine; i>=curChange.StartLine; i--)
						starterFileList.RemoveAt(i-1);
				else if (curChange.ChangeType=='c')
				{
					// Example: "3,4c" removes list indexes 2 and 3, then inserts its new lines
					// starting at index 2.
					int numLinesChanged = curChange.EndLine - curChange.StartLine + 1;
					for (int i = 0; i < numLinesChanged; i++)
						starterFileList.RemoveAt(curChange.StartLine - 1);
					for (int i = 0; i < curChange.ChangedLines.Length;i++)
						starterFileList.Insert(curChange.StartLine+i-1, curChange.ChangedLines[i]);
				}
				else if (curChange.ChangeType=='a')
				{
					// Appending after line N inserts at index N, just below it; "0a" inserts at
					// the top.
					for (int i=0; i< curChange.ChangedLines.Length; i++)
						starterFileList.Insert(curChange.StartLine+i,curChange.ChangedLines[i]);
				}

			}
			string[] reconstructedLines = (string[])starterFileList.ToArray(typeof(System.String));
			string returnString = string.Join("\n",reconstructedLines);
			// strip carriage returns
			StringBuilder stripped = new StringBuilder(returnString);
			// The CRC and the returned bytes therefore see \n line endings only.
			stripped.Replace("\r","");
			returnString = stripped.ToString();

			// run CRC
			crc32 crc = new crc32();
			long CRC = crc.CRC(returnString);
			System.Diagnostics.Trace.WriteLine(String.Format("CRC: {0} -> {1} {2}", validCRC,CRC, (CRC==validCRC)));
			// The trace line logs both checksums whether or not they match.
			if (CRC != validCRC)
				throw new InvalidCRCReconstructionException();
			return System.Text.Encoding.ASCII.GetBytes(returnString);
		}

		/// <summary>
		/// Small class describing a single diff change
		/// </summary>
		private class Change
		{
			/// <summary>
			/// One of 'a', 'c' or 'd'.
			/// </summary>
			public char ChangeType;
			/// <summary>
			/// One-based line numbers; a header with a single number sets both to it.
			/// </summary>
			public int StartLine = 0;
			public int EndLine = 0;
			/// <summary>
			/// Stays empty for deletions.
			/// </summary>
			public string[] ChangedLines = new string[0];
		}

		private Change GetChange(ArrayList diffs)
		{
			Change retval = new Change();
			// Header form is start[,end] followed by a, c or d. For example, "12,15c" gives 12 to
			// 15, and "7a" gives 7 to 7.
			Regex beginRegex = new Regex(@"^(\d+),?(\d*)(a|c|d)", RegexOptions.Compiled);
			Match m = beginRegex.Match((string)diffs[0]);
			retval.StartLine = Convert.ToInt32(m.Groups[1].Value);
			if (m.Groups[2].Value=="")
				retval.EndLine = retval.StartLine;
			else
				retval.EndLine = Convert.ToInt32(m.Groups[2].Value);

			retval.ChangeType = m.Groups[3].Value[0];

			// pop first element

			diffs.RemoveAt(0);

			// find the end of the change, and create an array of that many strings
			// if delete, nothing within the block til the .
			if (retval.ChangeType=='c' ||retval.ChangeType=='a')
			{
				ArrayList changeString = new ArrayList();
				while(true)
				{
					string next = diffs[0].ToString();
					diffs.RemoveAt(0);

					// The block ends at a line that is exactly "." followed by \r, as left by
					// splitting CRLF text on \n.
					if (next == ".\r")
					{
						break;
					}
					changeString.Add(next);
				}
				retval.ChangedLines = (string[])changeString.ToArray(typeof(System.String));
			}
			return retval;
		}
	}
}
