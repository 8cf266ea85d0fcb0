using System.Runtime.Remoting;
namespace GalmeLix
{
	/// <summary>
	/// Called through .NET Remoting, so the whole file travels in memory as one byte array each
	/// way.
	/// </summary>
	public interface RemotingFileTransfer
	{
		/// <summary>
		/// converts a file based on the instructions and returns the binary result...
		/// </summary>
		/// <param name="fileName">the filename to use as reference for conversion...</param>
		/// <param name="instruction">the instruction on how to convert the file.</param>
		/// <param name="fileToConvert">the binary data of the file to convert.</param>
		byte[] ConvertFile(string fileName, string instruction, byte[] fileToConvert);
	}
}
