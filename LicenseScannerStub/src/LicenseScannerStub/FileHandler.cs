/*
 * Simple file helpers that swallow errors. GetLine reads only the first line of a file. UpdateFile
 * replaces a file's whole content with one line. DownloadFile saves an HTTP response body to disk
 * and reports success as a bool.
 */
using System;
using System.Net;
using System.IO;

namespace LicenseScannerStub
{
	/// <summary>
	/// Summary description for FileHandler.
	/// </summary>
	public class FileHandler
	{
		/// <summary>
		/// Read file
		/// </summary>
		public string GetLine(string FileName)
		{
			try
			{
				// Open it for reading
				StreamReader sr = File.OpenText(FileName);
				// Read the file
				string s = null;
				// Only the first line is read. An empty file gives null.
				s = sr.ReadLine();

				// Close it
				sr.Close();

				return s;
			}
			catch (Exception)
			{
				// Any failure, such as a missing file, returns the text "0". Callers cannot tell
				// this apart from a file whose first line is "0".
				return "0";
			}
		} // end GetLine

		/// <summary>
		/// Write a file. This will over write file.
		/// </summary>
		public void UpdateFile(string fileName,string value)
		{
			try
			{
				// The old file is removed first, so a failure after this point leaves no file at
				// all. All errors are silently ignored.
				File.Delete(fileName);

				// Open it for writing
				StreamWriter sw = File.CreateText(fileName);
				// Write the file
				sw.WriteLine(value);

				// Close it
				sw.Close();
			}
			catch (Exception)
			{}
		} // end UpdateFile

		/// <summary>
		/// Download a file
		/// </summary>
		public bool DownloadFile(string from, string to) 
		{ 
            try
            {
                // Create a new webrequest object using the url parameter                
                HttpWebRequest wreq = System.Net.WebRequest.Create(@from) as System.Net.HttpWebRequest;
                // GetResponse throws on error status codes. The catch below turns that into false.
                using (HttpWebResponse wresp = wreq.GetResponse() as System.Net.HttpWebResponse)
                {
                    byte[] buffer = new byte[1000];
                    int byteCnt = 0;
                    int byteTotal = 0;
                    // The whole body is held in memory before anything is written, so a failed
                    // read never leaves a partial file.
                    MemoryStream memstream = new MemoryStream();

                    // -1 is an answer of unknown length, as a chunked one
                    if (wresp.ContentLength != 0)
                    {
                        // Download file in chunks
                        while ((byteCnt = wresp.GetResponseStream().Read(buffer, 0, buffer.Length)) != 0)
                        {
                            byteTotal = byteTotal + byteCnt;
                            memstream.Write(buffer, 0, byteCnt);
                        }
                    }
                    // FileMode.Create truncates an existing file. A response with ContentLength 0
                    // therefore produces an empty file.
                    using (FileStream fs = new FileStream(to, FileMode.Create))
                    {
                        buffer = memstream.ToArray();
                        fs.Write(buffer, 0, buffer.Length);
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                // Any network or disk error returns false, and the exception is dropped.
                return false;
            }
        } // end DownloadFile
	}
}
