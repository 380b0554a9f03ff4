/*
 * Draws text through Obmevel.PDF.Graphics with a System.Drawing.Font and with a LocalFont, saves,
 * and reads the result back with pdftotext, pdffonts, a qdf dump and a 144 dpi render. The tests
 * cover several things: Latin, Cyrillic, Greek and a symbol in embedded and unembedded TrueType
 * faces, char widths and spacing against where ink ends, underline length, and the split of more
 * than 256 distinct chars across font references.
 */
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using Obmevel.PDF.Utils;
using Xunit;

namespace Obmevel.PDF.Tests
{
	public class TextTests
	{
		/// <summary>
		/// Each word is drawn once per font, so pdftotext must find it exactly twice.
		/// </summary>
		private static readonly string[] Words = { "Hello, world", "Привет", "Καλημέρα", "●" };

		/// <summary>
		/// pdftotext with no options writes path plus .txt, which is read back as UTF-8 so the
		/// non-Latin words compare.
		/// </summary>
		private static string Text(string path)
		{
			Tool.Run("pdftotext", path + " " + path + ".txt");
			return File.ReadAllText(path + ".txt", System.Text.Encoding.UTF8);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void DrawsUnicodeTextInBothFontKinds(bool embed)
		{
			Document document = new Document();
			Obmevel.PDF.Graphics graphics = document.Pages.AddPage().Graphics;
			graphics.Font = new System.Drawing.Font("DejaVu Sans", 14);
			for (int i = 0; i < Words.Length; i++)
				graphics.DrawString(50, 50 + 20 * i, Words[i]);
			// The bold LocalFont used with DrawSolidString gives the DejaVuSans-Bold entry that
			// pdffonts must list beside the regular face.
			graphics.LocalFont = new LocalFont("DejaVu Sans", FontStyle.Bold, 14);
			for (int i = 0; i < Words.Length; i++)
				graphics.DrawSolidString(50, 200 + 20 * i, Words[i].ToCharArray());
			string path = Tool.TempPath(embed ? "font-text-embedded.pdf" : "font-text.pdf");
			// the options as they stand at Save rule, embedding too
			document.Options = DocumentOption.Compress | (embed ? DocumentOption.EmbedFonts : DocumentOption.None);
			document.Save(path);

			Tool.Run("qpdf", "--check " + path);
			string text = Text(path);
			foreach (string word in Words)
				Assert.Equal(2, Regex.Matches(text, Regex.Escape(word)).Count);
			string fonts = Tool.Run("pdffonts", path);
			string emb = embed ? "yes" : "no ";
			// Both faces must be listed as TrueType, with the emb column reading yes or no to
			// match the option chosen.
			Assert.Matches(@"DejaVuSans +TrueType +\S+ +" + emb, fonts);
			Assert.Matches(@"DejaVuSans-Bold +TrueType +\S+ +" + emb, fonts);
		}

		[Fact]
		public void MeasuredLineAndUnderlineEndWhereMeasured()
		{
			Document document = new Document();
			document.Options = DocumentOption.EmbedFonts;
			Obmevel.PDF.Graphics graphics = document.Pages.AddPage(300, 150).Graphics;
			graphics.Font = new System.Drawing.Font("DejaVu Sans", 20);
			// W must be wider than i, so the mixed string below shows that widths are taken per
			// char.
			Assert.True(graphics.CharWidth('W') > graphics.CharWidth('i'));
			// Widths are summed while the 2-point spacing is set, so each char counts its spacing;
			// eight chars add 16 points.
			graphics.CharSpacing = 2;
			float width = 0;
			foreach (char ch in "iiiiWWWW")
				width += graphics.CharWidth(ch);
			graphics.DrawString(20, 20, "iiiiWWWW");
			graphics.CharSpacing = 0;
			// The bottom of the first line bounds the rows scanned for its ink.
			float top = 20 + graphics.FontMetrics.Height;

			graphics.LocalFont = new LocalFont("DejaVu Sans", FontStyle.Regular, 20);
			graphics.StartUnderline();
			// Only the first 10 chars, "underlined", are drawn; the underline measured below must
			// match their summed widths.
			graphics.DrawSolidString(20, 80, "underlined and more".ToCharArray(), 10);
			graphics.EndUnderline();
			float underline = 0;
			foreach (char ch in "underlined")
				underline += graphics.CharWidth(ch);
			// The baseline is the line's top plus the ascent, and the underline is searched for in
			// the 5 points beneath it.
			float baseline = 80 + graphics.FontMetrics.Ascent;
			string path = Tool.TempPath("font-measure.pdf");
			document.Save(path);

			Tool.Run("pdftoppm", "-r 144 -png -singlefile " + path + " " + path);
			using (Bitmap bitmap = new Bitmap(path + ".png"))
			{
				// rightmost ink of the first line, in points (2 pixels a point); the spacing after the last W has no ink
				int right = 0;
				for (int y = 40; y < top * 2; y++)
					for (int x = 0; x < bitmap.Width; x++)
						if (bitmap.GetPixel(x, y).GetBrightness() < 0.5f && x > right)
							right = x;
				// Expected right edge: the start at 20 plus the summed widths, less the last
				// char's 2-point spacing, within 2 points.
				Assert.InRange(right / 2f, 20 + width - 2 - 2, 20 + width - 2 + 2);

				// "underlined" has no descenders: ink below the baseline is the underline
				int longest = 0;
				// The widest row of dark pixels below the baseline is the underline, halved to
				// points.
				for (int y = (int)(baseline * 2) + 1; y < (baseline + 5) * 2; y++)
				{
					int count = 0;
					for (int x = 0; x < bitmap.Width; x++)
						if (bitmap.GetPixel(x, y).GetBrightness() < 0.5f)
							count++;
					longest = System.Math.Max(longest, count);
				}
				Assert.InRange(longest / 2f, underline - 2, underline + 2);
			}
		}

		[Fact]
		public void CharsBeyondTheFirst256OpenTheNextReference()
		{
			Document document = new Document();
			Obmevel.PDF.Graphics graphics = document.Pages.AddPage().Graphics;
			graphics.LocalFont = new LocalFont("DejaVu Sans", FontStyle.Regular, 10);
			System.Text.StringBuilder all = new System.Text.StringBuilder();
			// Printable ASCII gives 94 chars, À to ÿ gives 64, Α to ω gives 56 without U+03A2,
			// which has no character, and А to я gives 64.
			for (char ch = '!'; ch <= '~'; ch++)
				all.Append(ch);
			for (char ch = 'À'; ch <= 'ÿ'; ch++)
				all.Append(ch);
			for (char ch = 'Α'; ch <= 'ω'; ch++)
				if (ch != '\u03A2')
					all.Append(ch);
			for (char ch = 'А'; ch <= 'я'; ch++)
				all.Append(ch);
			// 278 distinct chars, 40 a line
			string[] lines = new string[7];
			for (int i = 0; i < lines.Length; i++)
			{
				// The last of the 7 lines takes the remaining 278 - 240 = 38 chars.
				lines[i] = all.ToString(40 * i, System.Math.Min(40, all.Length - 40 * i));
				graphics.DrawString(20, 20 + 15 * i, lines[i]);
			}
			string path = Tool.TempPath("font-references.pdf");
			document.Save(path);

			// With more than 256 distinct chars, the content stream must select a second
			// reference, F1R1, at size 10.
			Assert.Contains("/F1R1 10 Tf", Tool.Qdf(path));
			string text = Text(path);
			foreach (string line in lines)
				Assert.Contains(line, text);
		}
	}
}
