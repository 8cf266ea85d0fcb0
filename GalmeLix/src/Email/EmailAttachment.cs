/*
 * Holds an attachment's file name and raw bytes in serializable form. The array is stored by
 * reference, so the caller's later changes to it show here.
 */
using System;

namespace GalmeLix.Email
{
	/// <summary>
	/// Serializable class containing information about an attachment to an email
	/// </summary>
	[Serializable]
	public class EmailAttachment
	{
		private string _fileName;
		private byte[] _fileBytes;

		public string FileName
		{
			get { return _fileName; }
			set { _fileName = value; }
		}
		
		public byte[] FileBytes
		{
			get { return _fileBytes; }
			set { _fileBytes = value; }
		}

		public EmailAttachment(string FileName, byte[] FileBytes)
		{
			_fileName = FileName;
			_fileBytes = FileBytes;
		}
	}
}
