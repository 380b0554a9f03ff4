/*
 * Draws three generated bitmaps through each image compressor, with and without the TempFile
 * option, then inspects the saved PDF three ways. pdfimages -list gives each image's size, colour
 * space, depth and encoding; a qdf dump gives the count of image objects; a 72 dpi render gives
 * colours at known points. The temp folder is counted before and after Save. Near accepts a summed
 * channel difference under 60.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using Obmevel.PDF.Utils;
using Xunit;

namespace Obmevel.PDF.Tests
{
	public class ImageTests
	{
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void DrawsImagesWithEachCompressor(bool tempFile)
		{
			// quarters has four 20 by 20 blocks: red top-left, lime top-right, blue bottom-left,
			// yellow bottom-right. pattern is an 8-pixel checkerboard with a black anti-diagonal,
			// and holed is red with a fully transparent 20 by 20 centre.
			Bitmap quarters = new Bitmap(40, 40);
			Bitmap pattern = new Bitmap(64, 64);
			Bitmap holed = new Bitmap(40, 40, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			Color[] colours = { Color.Red, Color.Lime, Color.Blue, Color.Yellow };
			for (int y = 0; y < 64; y++)
			{
				for (int x = 0; x < 64; x++)
				{
					pattern.SetPixel(x, y, (x / 8 + y / 8) % 2 == 0 || x + y == 63 ? Color.Black : Color.White);
					if (x < 40 && y < 40)
					{
						quarters.SetPixel(x, y, colours[x / 20 + y / 20 * 2]);
						holed.SetPixel(x, y, x >= 10 && x < 30 && y >= 10 && y < 30 ? Color.FromArgb(0, 0, 0, 255) : Color.Red);
					}
				}
			}
			// Counted before the document exists, so the count after Save can show that no
			// tmp*.tmp file was left behind.
			int temporaryFiles = System.IO.Directory.GetFiles(System.IO.Path.GetTempPath(), "tmp*.tmp").Length;
			Document document = new Document();
			if (tempFile)
			{
				document.Options = DocumentOption.TempFile;
			}
			Page page = document.Pages.AddPage(400, 200);
			Graphics graphics = page.Graphics;
			graphics.DrawImage(quarters, 0, 0, 80, 80);
			// A null compressor encodes like the overload without one, as 8-bit RGB.
			graphics.DrawImage(quarters, null, 0, 100, 80, 80);
			graphics.DrawImage(quarters, new FlateGreyImageCompressor(), 100, 0, 80, 80);
			graphics.DrawImage(quarters, new JPEGImageCompressor(), 100, 100, 80, 80);
			graphics.DrawImage(pattern, new FlateBWImageCompressor(), 200, 0, 64, 64);
			graphics.DrawImage(pattern, new CCITTImageCompressor(), 200, 100, 64, 64);
			graphics.DrawImage(holed, 300, 0, 80, 80);
			string path = Tool.TempPath("images" + tempFile + ".pdf");
			document.Save(path);
			// the temporary file is gone once the document is saved
			Assert.Equal(temporaryFiles, System.IO.Directory.GetFiles(System.IO.Path.GetTempPath(), "tmp*.tmp").Length);

			Tool.Run("qpdf", "--check " + path);
			string list = Tool.Run("pdfimages", "-list " + path);
			// One entry per draw, in drawing order, matching pdfimages columns: type, width,
			// height, colour space, components, bits per component, encoding. The holed bitmap
			// adds an RGB image plus a 1-bit mask for its transparency.
			string[] expected = {
				"image +40 +40 +rgb +3 +8 +image", "image +40 +40 +rgb +3 +8 +image", "image +40 +40 +gray +1 +8 +image",
				"image +40 +40 +rgb +3 +8 +jpeg", "image +64 +64 +gray +1 +1 +image", "image +64 +64 +gray +1 +1 +ccitt",
				"image +40 +40 +rgb +3 +8 +image", "mask +40 +40 +- +1 +1 +image" };
			// Takes each page-1 row and captures everything after the page and image number
			// columns.
			MatchCollection lines = Regex.Matches(list, @"^ +1 +\d+ +(.*)$", RegexOptions.Multiline);
			Assert.Equal(expected.Length, lines.Count);
			for (int i = 0; i < expected.Length; i++)
			{
				Assert.Matches("^" + expected[i], lines[i].Groups[1].Value);
			}
			// the quarters drawn twice are one image object
			Assert.Equal(7, Regex.Matches(Tool.Qdf(path), "/Subtype /Image").Count);

			Tool.Run("pdftoppm", "-r 72 -png -singlefile " + path + " " + path);
			using (Bitmap render = new Bitmap(path + ".png"))
			{
				for (int i = 0; i < 4; i++)
				{
					// Centre of block i: i from 0 to 3 gives (20,20), (60,20), (20,60) and
					// (60,60).
					int x = 20 + i % 2 * 40, y = 20 + i / 2 * 40;
					Color c = colours[i];
					// The grey expected from the grey compressor weights red 0.3, green 0.6 and
					// blue 0.1; red gives 76 and lime gives 153.
					int grey = (c.R * 3 + c.G * 6 + c.B) / 10;
					Near(render.GetPixel(x, y), c.R, c.G, c.B);
					Near(render.GetPixel(x, y + 100), c.R, c.G, c.B);
					Near(render.GetPixel(x + 100, y), grey, grey, grey);
					Near(render.GetPixel(x + 100, y + 100), c.R, c.G, c.B);
				}
				foreach (int y in new[] { 0, 100 })
				{
					// Both bilevel copies must keep the checkerboard. (204,4) is in the first
					// black square, (212,4) in the white one beside it, (220,12) white, and
					// (212,12) black one square down.
					Near(render.GetPixel(204, y + 4), 0, 0, 0);
					Near(render.GetPixel(212, y + 4), 255, 255, 255);
					Near(render.GetPixel(220, y + 12), 255, 255, 255);
					Near(render.GetPixel(212, y + 12), 0, 0, 0);
				}
				// The holed image is doubled to 80 points, so (305,40) is in its red rim and
				// (340,40) is in the transparent centre, where the white page shows through.
				Near(render.GetPixel(305, 40), 255, 0, 0);
				Near(render.GetPixel(340, 40), 255, 255, 255);
			}
		}

		private static void Near(Color colour, int r, int g, int b)
		{
			Assert.True(Math.Abs(colour.R - r) + Math.Abs(colour.G - g) + Math.Abs(colour.B - b) < 60,
				colour + " is not near " + r + "," + g + "," + b);
		}
	}
}
