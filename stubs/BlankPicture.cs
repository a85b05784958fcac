// Blank placeholder pictures for the stand-ins (the map store's pictures, the photo album's picture): a white greyscale PNG of a given size.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace StandIns
{
	public static class BlankPicture
	{
		// A white greyscale PNG of the given size.
		public static byte[] Png(int width, int height)
		{
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian(header, 0, width);
			BigEndian(header, 4, height);
			header[8] = 8;	// bit depth; colour type 0 = greyscale
			Chunk(png, "IHDR", header);
			MemoryStream pixels = new MemoryStream();
			using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[width + 1];
				for (int i = 1; i < row.Length; i++) row[i] = 255;
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			}
			Chunk(png, "IDAT", pixels.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream png, string type, byte[] data)
		{
			byte[] chunk = new byte[data.Length + 12];
			BigEndian(chunk, 0, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
			data.CopyTo(chunk, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < chunk.Length - 4; i++)
			{
				crc ^= chunk[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			BigEndian(chunk, chunk.Length - 4, (int)~crc);
			png.Write(chunk, 0, chunk.Length);
		}

		static void BigEndian(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}
	}
}
