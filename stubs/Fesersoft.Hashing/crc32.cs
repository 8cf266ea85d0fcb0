// Stand-in for Fesersoft.Hashing's crc32 class, which no package registry serves.
// Only the member GalmeLix calls: the CRC-32 of a string, handed on to the Crc32.NET package.
namespace Fesersoft.Hashing
{
	public class crc32
	{
		/// <summary>
		/// The CRC-32 of the string's ASCII bytes, as a non-negative long.
		/// </summary>
		public long CRC(string value)
		{
			return Force.Crc32.Crc32Algorithm.Compute(System.Text.Encoding.ASCII.GetBytes(value));
		}
	}
}
