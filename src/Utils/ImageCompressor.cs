/*
 * Turns a System.Drawing image into the sample bytes of a PDF image in one of five forms, one per
 * subclass: 8-bit RGB, 8-bit grey, 1-bit black and white, a JPEG file, or CCITT Group 4. All but
 * the JPEG compressor first take the pixels through Pixels as ARGB ints, row by row, and derive
 * grey or black through Grey. The CCITT compressor keeps its output and bit buffer in fields while
 * Compress runs, so one instance can encode only one image at a time.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Obmevel.PDF.Utils
{
	/// <summary>Writes the sample data of an image.</summary>
	public abstract class ImageCompressor
	{
		public abstract void Compress(System.Drawing.Image image, OutputStream output);

		/// <summary>The pixels as 32-bit ARGB values, rows top to bottom.</summary>
		internal static int[] Pixels(System.Drawing.Image image)
		{
			// An image that is not a Bitmap is drawn into a temporary Bitmap, which is disposed at
			// the end. LockBits delivers 32-bit ARGB whatever format the image is stored in.
			Bitmap bitmap = image as Bitmap ?? new Bitmap(image);
			BitmapData data = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height),
				ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			int[] pixels = new int[bitmap.Width * bitmap.Height];
			for (int y = 0; y < bitmap.Height; y++)
			{
				// Rows are copied one at a time because Stride can exceed Width * 4 through
				// padding. This puts pixel (x, y) at index y * Width + x.
				Marshal.Copy(data.Scan0 + y * data.Stride, pixels, y * bitmap.Width, bitmap.Width);
			}
			bitmap.UnlockBits(data);
			if (bitmap != image)
			{
				bitmap.Dispose();
			}
			return pixels;
		}

		/// <summary>Luminance 0..255 of an ARGB pixel.</summary>
		internal static int Grey(int pixel)
		{
			// Weights red 3, green 6 and blue 1 out of 10, and ignores alpha. White gives 255,
			// pure red gives 76 and pure blue gives 25.
			return (((pixel >> 16) & 0xFF) * 3 + ((pixel >> 8) & 0xFF) * 6 + (pixel & 0xFF)) / 10;
		}
	}

	/// <summary>8-bit RGB samples (the data is flated when the image is written).</summary>
	public class FlateRGBImageCompressor : ImageCompressor
	{
		public override void Compress(System.Drawing.Image image, OutputStream output)
		{
			int[] pixels = Pixels(image);
			byte[] samples = new byte[pixels.Length * 3];
			for (int i = 0; i < pixels.Length; i++)
			{
				samples[i * 3] = (byte)(pixels[i] >> 16);
				samples[i * 3 + 1] = (byte)(pixels[i] >> 8);
				samples[i * 3 + 2] = (byte)pixels[i];
			}
			output.WriteUnchecked(samples);
		}
	}

	/// <summary>8-bit grey samples.</summary>
	public class FlateGreyImageCompressor : ImageCompressor
	{
		public override void Compress(System.Drawing.Image image, OutputStream output)
		{
			int[] pixels = Pixels(image);
			byte[] samples = new byte[pixels.Length];
			for (int i = 0; i < pixels.Length; i++)
			{
				samples[i] = (byte)Grey(pixels[i]);
			}
			output.WriteUnchecked(samples);
		}
	}

	/// <summary>1-bit samples, 1 = white (luminance at least half), rows padded to whole bytes.</summary>
	public class FlateBWImageCompressor : ImageCompressor
	{
		public override void Compress(System.Drawing.Image image, OutputStream output)
		{
			int[] pixels = Pixels(image);
			int width = image.Width;
			// Each row starts on a whole byte. Width 10 gives 2 bytes per row, and pixel x = 9
			// sets mask 0x80 >> 1 = 0x40 in byte 1 of its row; pixels left at 0 are black.
			int rowSize = (width + 7) / 8;
			byte[] samples = new byte[rowSize * image.Height];
			for (int i = 0; i < pixels.Length; i++)
			{
				if (Grey(pixels[i]) >= 128)
				{
					int x = i % width;
					samples[i / width * rowSize + x / 8] |= (byte)(0x80 >> (x % 8));
				}
			}
			output.WriteUnchecked(samples);
		}
	}

	/// <summary>A baseline JPEG file from System.Drawing's encoder (DCTDecode).</summary>
	public class JPEGImageCompressor : ImageCompressor
	{
		public override void Compress(System.Drawing.Image image, OutputStream output)
		{
			System.IO.MemoryStream memory = new System.IO.MemoryStream();
			image.Save(memory, ImageFormat.Jpeg);
			// GetBuffer can be longer than the data, so only memory.Length bytes are copied.
			output.WriteUnchecked(memory.GetBuffer(), (int)memory.Length);
		}
	}

	/// <summary>CCITT Group 4 (T.6) data: K -1, no EOL, not byte-aligned, black pixels (luminance below half) coded as black.</summary>
	public class CCITTImageCompressor : ImageCompressor
	{
		// T.4 code words: terminating codes for runs 0..63, make-up codes for 64..1728, then the common make-up codes for 1792..2560
		private static readonly string[] WhiteCodes = {
			"00110101", "000111", "0111", "1000", "1011", "1100", "1110", "1111",
			"10011", "10100", "00111", "01000", "001000", "000011", "110100", "110101",
			"101010", "101011", "0100111", "0001100", "0001000", "0010111", "0000011", "0000100",
			"0101000", "0101011", "0010011", "0100100", "0011000", "00000010", "00000011", "00011010",
			"00011011", "00010010", "00010011", "00010100", "00010101", "00010110", "00010111", "00101000",
			"00101001", "00101010", "00101011", "00101100", "00101101", "00000100", "00000101", "00001010",
			"00001011", "01010010", "01010011", "01010100", "01010101", "00100100", "00100101", "01011000",
			"01011001", "01011010", "01011011", "01001010", "01001011", "00110010", "00110011", "00110100" };
		private static readonly string[] WhiteMakeUp = {
			"11011", "10010", "010111", "0110111", "00110110", "00110111", "01100100", "01100101",
			"01101000", "01100111", "011001100", "011001101", "011010010", "011010011", "011010100", "011010101",
			"011010110", "011010111", "011011000", "011011001", "011011010", "011011011", "010011000", "010011001",
			"010011010", "011000", "010011011" };
		private static readonly string[] BlackCodes = {
			"0000110111", "010", "11", "10", "011", "0011", "0010", "00011",
			"000101", "000100", "0000100", "0000101", "0000111", "00000100", "00000111", "000011000",
			"0000010111", "0000011000", "0000001000", "00001100111", "00001101000", "00001101100", "00000110111", "00000101000",
			"00000010111", "00000011000", "000011001010", "000011001011", "000011001100", "000011001101", "000001101000", "000001101001",
			"000001101010", "000001101011", "000011010010", "000011010011", "000011010100", "000011010101", "000011010110", "000011010111",
			"000001101100", "000001101101", "000011011010", "000011011011", "000001010100", "000001010101", "000001010110", "000001010111",
			"000001100100", "000001100101", "000001010010", "000001010011", "000000100100", "000000110111", "000000111000", "000000100111",
			"000000101000", "000001011000", "000001011001", "000000101011", "000000101100", "000001011010", "000001100110", "000001100111" };
		private static readonly string[] BlackMakeUp = {
			"0000001111", "000011001000", "000011001001", "000001011011", "000000110011", "000000110100", "000000110101", "0000001101100",
			"0000001101101", "0000001001010", "0000001001011", "0000001001100", "0000001001101", "0000001110010", "0000001110011", "0000001110100",
			"0000001110101", "0000001110110", "0000001110111", "0000001010010", "0000001010011", "0000001010100", "0000001010101", "0000001011010",
			"0000001011011", "0000001100100", "0000001100101" };
		private static readonly string[] CommonMakeUp = {
			"00000001000", "00000001100", "00000001101", "000000010010", "000000010011", "000000010100", "000000010101",
			"000000010110", "000000010111", "000000011100", "000000011101", "000000011110", "000000011111" };
		// vertical mode codes for a1 - b1 = -3..3
		private static readonly string[] VerticalCodes = { "0000010", "000010", "010", "1", "011", "000011", "0000011" };

		private OutputStream _output;
		private int _bits;
		private int _bitCount;

		public override void Compress(System.Drawing.Image image, OutputStream output)
		{
			int[] pixels = Pixels(image);
			int width = image.Width;
			// Put, which is called inside EncodeLine and PutRun, reaches the output and the
			// partial byte through these fields, so they are reset for each image.
			_output = output;
			_bits = 0;
			_bitCount = 0;
			// true = black; the reference line above the first row is all white
			bool[] reference = new bool[width];
			bool[] line = new bool[width];
			for (int y = 0; y < image.Height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					line[x] = Grey(pixels[y * width + x]) < 128;
				}
				EncodeLine(line, reference, width);
				// The finished line becomes the reference for the next row, and the old reference
				// array is reused for the next line, so nothing is allocated per row.
				bool[] swap = reference;
				reference = line;
				line = swap;
			}
			// EOFB, then pad the last byte
			Put("000000000001000000000001");
			if (_bitCount > 0)
			{
				Put(new string('0', 8 - _bitCount));
			}
			_output = null;
		}

		private void EncodeLine(bool[] line, bool[] reference, int width)
		{
			// a0 starts on an imaginary white pixel before the line
			int a0 = -1;
			// colour is the colour of the run a0 is in. It flips on a vertical step but not on a
			// pass step, and not on a horizontal step, which codes two runs.
			bool colour = false;
			while (a0 < width)
			{
				int a1 = NextChange(line, a0, width);
				int b1 = NextChange(reference, a0, width);
				// b1 must be a change on the reference line to the colour opposite a0's, so a
				// change to a0's own colour is skipped in favour of the one after it.
				if (b1 < width && reference[b1] == colour)
				{
					b1 = NextChange(reference, b1, width);
				}
				int b2 = NextChange(reference, b1, width);
				// Pass mode: the reference run from b1 to b2 ends before a1, so a0 moves under b2
				// and keeps its colour.
				if (b2 < a1)
				{
					Put("0001");
					a0 = b2;
				}
				else if (a1 - b1 >= -3 && a1 - b1 <= 3)
				{
					Put(VerticalCodes[a1 - b1 + 3]);
					a0 = a1;
					colour = !colour;
				}
				else
				{
					int a2 = NextChange(line, a1, width);
					Put("001");
					// Horizontal mode writes the run a0..a1 in the current colour and the run
					// a1..a2 in the other colour. At the start of a line the first run counts from
					// 0 rather than -1.
					PutRun(a1 - System.Math.Max(a0, 0), colour);
					PutRun(a2 - a1, !colour);
					a0 = a2;
				}
			}
		}

		/// <summary>The first position after x whose colour differs from the pixel before it (x = -1 is white); width if none.</summary>
		private static int NextChange(bool[] line, int x, int width)
		{
			// Positions before 0 count as white, so a black first pixel is a change at 0. For the
			// line F F T T, starting from -1 returns 2, and starting from 2 returns 4, the width.
			bool colour = x >= 0 && x < width && line[x];
			x++;
			while (x < width && line[x] == colour)
			{
				x++;
			}
			return System.Math.Min(x, width);
		}

		private void PutRun(int run, bool black)
		{
			string[] makeUp = black ? BlackMakeUp : WhiteMakeUp;
			// Below 2624, run / 64 - 1 is at most 39, which is the last common code, so longer
			// runs first take the 2560 code until one step is enough. For example, 2700 becomes
			// 2560, then the 128 make-up code, then the terminating code for 12.
			while (run >= 2624)
			{
				Put(CommonMakeUp[12]);
				run -= 2560;
			}
			if (run >= 64)
			{
				// Index 0 is a run of 64. Indexes 0 to 26 cover 64 to 1728 in the colour's own
				// table, and 27 and above are the shared codes from 1792.
				int index = run / 64 - 1;
				Put(index < 27 ? makeUp[index] : CommonMakeUp[index - 27]);
				run %= 64;
			}
			Put(black ? BlackCodes[run] : WhiteCodes[run]);
		}

		private void Put(string code)
		{
			for (int i = 0; i < code.Length; i++)
			{
				// Bits enter most significant first, so the first bit of a code ends up in bit 7
				// of its byte.
				_bits = (_bits << 1) | (code[i] - '0');
				if (++_bitCount == 8)
				{
					_output.Write((byte)_bits);
					_bits = 0;
					_bitCount = 0;
				}
			}
		}
	}
}
