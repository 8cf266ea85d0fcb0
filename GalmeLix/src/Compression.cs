/*
 * Static helpers that move data through memory. They serialize an object to a stream with
 * BinaryFormatter and back, zip a stream into a one-entry archive held as bytes, and unzip the
 * first entry of such bytes into a stream. A round trip is SerializeObjectToStream, then
 * ZipDataFromStream, and later UnzipDataToStream, then DeserializeFromStream.
 */
#region Using Statements
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using ICSharpCode.SharpZipLib.Zip;
#endregion

namespace GalmeLix
{
	/// <summary>
	/// A static utility class, the Compression class handles serialization/deserialization of objects
	/// and zipping/unzipping of data.
	/// </summary>
	public class Compression
	{
		/// <summary>
		/// Define and mark a private constructor to avoid inheritance
		/// </summary>
		private Compression()
		{
			
		}

		public static System.IO.MemoryStream UnzipDataToStream(byte[] data)
		{
			MemoryStream msIn = new MemoryStream(data);
			ZipInputStream zis = new ZipInputStream(msIn);
			// Only the first entry is positioned and read; any further entries in the archive are
			// ignored.
			zis.GetNextEntry();

			int bytesRead;
			byte[] OutputData = new byte[2048];
			MemoryStream msOut = new MemoryStream();

			//Read in blocks from the in memory file until you exhaust the in memory file.
			while(true)
			{
				bytesRead = zis.Read(OutputData,0,OutputData.Length);
				if(bytesRead > 0)
					msOut.Write(OutputData, 0, bytesRead);
				else
				{
					// Rewinds the result so the caller can read it from the start without seeking.
					msOut.Position = 0;
					break;
				}
			}
			return msOut;
		}

		public static byte[] GetDataFromStream(MemoryStream stream)
		{
			return stream.ToArray();
		}
		

		#region DeserializeFromStream
		/// <summary>
		/// Deserializes an object from the given stream.  
		/// </summary>
		/// <param name="stream">The stream holding the serialized object</param>
		/// <returns>The deserialized object</returns>
		public static object DeserializeFromStream(Stream stream)
		{
			BinaryFormatter serializer = new BinaryFormatter();
			return serializer.Deserialize(stream);
		}
		#endregion

		#region ZipDataFromStream
		/// <summary>
		/// The ZipDataFromStream method compresses the contents of the given stream
		/// into a single zip entry and returns the bytes of the zip file.
		/// </summary>
		/// <param name="stream">The stream to compress</param>
		public static byte[] ZipDataFromStream(Stream stream)
		{
			//Create a buffer for the fileIO
			byte[] buffer = new byte[1000];
			MemoryStream baseStream = new MemoryStream();

			//Generate the zip file
			ZipOutputStream s = new ZipOutputStream(baseStream);
			// Every archive gets one entry under this fixed name, whatever the content;
			// UnzipDataToStream ignores the name and simply reads the first entry.
			ZipEntry entry = new ZipEntry("data.xml");
			s.PutNextEntry(entry);

			int sourceBytes;
			while((sourceBytes = stream.Read(buffer, 0, buffer.Length)) > 0)
			{
				s.Write(buffer, 0, sourceBytes);
			}
			// Finish writes the zip trailer. The bytes are taken after closing, which works
			// because MemoryStream.ToArray still works on a closed stream.
			s.Finish();
			s.Close();
			return baseStream.ToArray();
		}
		#endregion

		public static Stream CreateStreamFromData(byte[] data)
		{
			return new MemoryStream(data);
		}

		public static Stream SerializeObjectToStream(object obj)
		{
			BinaryFormatter serializer = new BinaryFormatter();
			MemoryStream baseStream = new MemoryStream();
			serializer.Serialize(baseStream, obj);
			// Rewound so a following ZipDataFromStream or Deserialize call reads from the first
			// byte.
			baseStream.Position = 0;
			return baseStream;
		}
	}
}
