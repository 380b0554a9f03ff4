/*
 * Turns a filled OutputStream into a new encoded one. FlateEncoder wraps DeflateStream's raw
 * deflate output in a zlib header and an Adler-32 trailer. ASCII85Encoder maps each four bytes to
 * five printable characters.
 */
using System.IO.Compression;

namespace Obmevel.PDF.Utils
{
	/// <summary>Encodes data for the FlateDecode filter: zlib format (RFC 1950).</summary>
	public class FlateEncoder
	{
		public OutputStream Encode(OutputStream input)
		{
			System.IO.MemoryStream memory = new System.IO.MemoryStream();
			using (DeflateStream deflate = new DeflateStream(memory, CompressionMode.Compress, true))
			{
				deflate.Write(input.Buffer, 0, input.Size);
			}
			OutputStream output = new OutputStream((int)memory.Length + 6);
			// zlib header: deflate, 32K window, default level
			output.WriteUnchecked(new byte[] { 0x78, 0x9C });
			output.WriteUnchecked(memory.GetBuffer(), (int)memory.Length);
			// Adler-32 of the uncompressed input, written big-endian after the data. a sums the
			// bytes starting from 1, and b sums the running values of a, both modulo 65521; empty
			// input gives 1.
			uint a = 1, b = 0;
			byte[] data = input.Buffer;
			for (int i = 0, size = input.Size; i < size; i++)
			{
				a = (a + data[i]) % 65521;
				b = (b + a) % 65521;
			}
			uint adler = (b << 16) | a;
			output.WriteUnchecked(new byte[] { (byte)(adler >> 24), (byte)(adler >> 16), (byte)(adler >> 8), (byte)adler });
			return output;
		}
	}

	/// <summary>Encodes data for the ASCII85Decode filter, ending with ~&gt;.</summary>
	public class ASCII85Encoder
	{
		public OutputStream Encode(OutputStream input)
		{
			byte[] data = input.Buffer;
			int size = input.Size;
			OutputStream output = new OutputStream(size * 5 / 4 + size / 64 + 8);
			int column = 0;
			for (int i = 0; i < size; i += 4)
			{
				int count = System.Math.Min(4, size - i);
				uint tuple = 0;
				for (int j = 0; j < 4; j++)
				{
					tuple = (tuple << 8) | (j < count ? data[i + j] : (uint)0);
				}
				// A full all-zero group becomes the single letter z. A final short group of count
				// bytes is zero-padded and only its first count + 1 digits are kept, so 2 trailing
				// bytes give 3 characters.
				if (tuple == 0 && count == 4)
				{
					output.Write((byte)'z');
					column += 1;
				}
				else
				{
					byte[] digits = new byte[5];
					for (int j = 4; j >= 0; j--)
					{
						digits[j] = (byte)(tuple % 85 + 33);
						tuple /= 85;
					}
					output.WriteUnchecked(digits, count + 1);
					column += count + 1;
				}
				if (column >= 72)
				{
					output.Write((byte)10);
					column = 0;
				}
			}
			output.Write((byte)'~');
			output.Write((byte)'>');
			return output;
		}
	}
}
