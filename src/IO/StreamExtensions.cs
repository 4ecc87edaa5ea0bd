using System.IO;
using System.Text;

namespace MyLib.IO
{
	public static class StreamExtensions
	{
		/// <summary>
		/// Reads the byte-order mark and leaves the stream just past it; with no mark the stream
		/// goes back to where it was and UTF-8 is assumed.
		/// </summary>
		public static Encoding ReadTextEncoding(this Stream stream)
		{
			var start = stream.Position;
			var bom = new byte[3];
			int count = stream.Read(bom, 0, bom.Length);
			if (count == 3 && bom[0] == 0xEF && bom[1] == 0xBB && bom[2] == 0xBF)
			{
				return Encoding.UTF8;
			}
			if (count >= 2 && bom[0] == 0xFF && bom[1] == 0xFE)
			{
				stream.Position = start + 2;
				return Encoding.Unicode;
			}
			if (count >= 2 && bom[0] == 0xFE && bom[1] == 0xFF)
			{
				stream.Position = start + 2;
				return Encoding.BigEndianUnicode;
			}
			stream.Position = start;
			return Encoding.UTF8;
		}
	}
}
