/*
 * Exercises the Layout.Text path: Text, Flow and Area objects are built from styled runs, rich
 * markup and hyperlinks, then measured against a page's Graphics, drawn and saved. Results are
 * read back in several ways: pdftotext in -layout and -bbox modes, a qdf dump for link rectangles,
 * URIs and colour operators, pdffonts for faces, and a 144 dpi render for where ink ends. Shared
 * helpers build an 11-point DejaVu Sans style and a justified 300-point text box, save and check a
 * document, and parse link and word boxes. One test covers collections growing from zero capacity.
 */
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Obmevel.PDF.Layout;
using Obmevel.PDF.Layout.Text;
using Xunit;

namespace Obmevel.PDF.Tests
{
	public class TextLayoutTests
	{
		/// <summary>
		/// The words each paragraph here must produce, compared word by word so line breaks and
		/// extra spaces do not matter.
		/// </summary>
		private const string Paragraph = "Justified text wraps over several lines of the page, and bold words stay in the flow while"
			+ " underlined words follow; water is H2O and this linked text points to an example site, and the last line ends short.";

		/// <summary>
		/// A fresh Style on each call, so one test can change its copy, such as the subscript
		/// variant, without touching the others.
		/// </summary>
		private static Style Style(FontStyle fontStyle)
		{
			Style style = new Style();
			style.Font = new System.Drawing.Font("DejaVu Sans", 11, fontStyle);
			style.Brush = Brushes.Black;
			return style;
		}

		/// <summary>
		/// A justified box at (40,40) with 2 points between lines. The rendering check steps down
		/// by each line's height plus this Interval.
		/// </summary>
		private static Layout.Text.Text NewText()
		{
			Layout.Text.Text text = new Layout.Text.Text();
			text.Left = 40;
			text.Top = 40;
			text.Width = 300;
			text.Alignment = TextAlignment.Justify;
			text.Interval = 2;
			text.Style = Style(FontStyle.Regular);
			return text;
		}

		private static string Save(Document document, string name)
		{
			string path = Tool.TempPath(name);
			document.Save(path);
			Tool.Run("qpdf", "--check " + path);
			return path;
		}

		/// <summary>
		/// Runs pdftotext with the given options into path plus .txt, then reads it back as UTF-8
		/// and trims it.
		/// </summary>
		private static string PdfText(string path, string options)
		{
			Tool.Run("pdftotext", options + " " + path + " " + path + ".txt");
			return File.ReadAllText(path + ".txt", System.Text.Encoding.UTF8).Trim();
		}

		/// <summary>
		/// Splits on runs of whitespace after trimming, so layout padding and newlines compare
		/// equal.
		/// </summary>
		private static string[] Words(string text)
		{
			return Regex.Split(text.Trim(), @"\s+");
		}

		// link annotation rectangles in PDF space (y up): x1 y1 x2 y2
		private static float[][] LinkRects(string path)
		{
			// Captures the four numbers of each /Rect that directly precedes /Subtype /Link in the
			// qdf text.
			MatchCollection matches = Regex.Matches(Tool.Qdf(path), @"/Rect \[\s*([-\d.]+)\s+([-\d.]+)\s+([-\d.]+)\s+([-\d.]+)\s*\]\s*/Subtype /Link");
			float[][] rects = new float[matches.Count][];
			for (int i = 0; i < matches.Count; i++)
			{
				rects[i] = new float[4];
				for (int j = 0; j < 4; j++)
					rects[i][j] = float.Parse(matches[i].Groups[j + 1].Value, CultureInfo.InvariantCulture);
			}
			return rects;
		}

		// whether a link rectangle covers the word's box (top-down, as pdftotext -bbox gives it), within a point
		private static bool Linked(float[][] rects, Match word, float pageHeight)
		{
			float[] box = new float[4];
			for (int j = 0; j < 4; j++)
				box[j] = float.Parse(word.Groups[j + 1].Value, CultureInfo.InvariantCulture);
			foreach (float[] r in rects)
				if (r[0] <= box[0] + 1 && r[2] >= box[2] - 1 && r[1] <= pageHeight - box[3] + 1 && r[3] >= pageHeight - box[1] - 1)
					return true;
			return false;
		}

		[Fact]
		public void JustifiedParagraphWrapsAlignsAndLinks()
		{
			Document document = new Document();
			Page page = document.Pages.AddPage(400, 300);
			Layout.Text.Text text = NewText();
			Style sub = Style(FontStyle.Regular);
			sub.FontVariant = FontVariant.Subscript;
			text.AddContent("Justified text wraps over several lines of the page, and ");
			text.AddContent("bold words", Style(FontStyle.Bold));
			text.AddContent(" stay in the flow while ");
			text.AddContent("underlined words", Style(FontStyle.Underline));
			text.AddContent(" follow; water is H");
			// A single-char run in the subscript style; the extracted words must still join it as
			// H2O.
			text.AddContent('2', sub);
			text.AddContent("O and this ");
			// Only these two words carry the hyperlink, and the bbox check below expects exactly
			// them inside a link rectangle.
			text.AddContent("linked text", new Hyperlink("http://example.com/"));
			text.AddContent(" points to an example site, and the last line ends short.");
			text.Measure(page.Graphics);
			text.Draw(page.Graphics);
			string path = Save(document, "layout-justified.pdf");

			string[] lines = PdfText(path, "-layout").Split('\n');
			// At least three lines leave middle lines to test justification on, and pdftotext must
			// give one text line per laid-out line.
			Assert.True(text.Lines.Size >= 3);
			Assert.Equal(text.Lines.Size, lines.Length);
			Assert.Equal(Words(Paragraph), Words(string.Join(" ", lines)));

			// rightmost ink of each line, in points (2 pixels a point)
			Tool.Run("pdftoppm", "-r 144 -png -singlefile " + path + " " + path);
			float[] ends = new float[text.Lines.Size];
			using (Bitmap bitmap = new Bitmap(path + ".png"))
			{
				float top = text.Top;
				for (int i = 0; i < text.Lines.Size; i++)
				{
					float bottom = top + text.Lines[i].Height;
					// At 144 dpi, two pixels make a point. The scan starts one pixel below each
					// line's top and covers the line's height, keeping the rightmost dark pixel.
					for (int y = (int)(top * 2) + 1; y < bottom * 2; y++)
						for (int x = 0; x < bitmap.Width; x++)
							if (bitmap.GetPixel(x, y).GetBrightness() < 0.5f && x / 2f > ends[i])
								ends[i] = x / 2f;
					top = bottom + text.Interval;
				}
			}
			// Middle lines must end within 2 points of the first, filled to full width; the last
			// line must stop over 20 points short.
			for (int i = 1; i < ends.Length - 1; i++)
				Assert.InRange(ends[i], ends[0] - 2, ends[0] + 2);
			Assert.True(ends[ends.Length - 1] < ends[0] - 20);

			float[][] rects = LinkRects(path);
			Assert.NotEmpty(rects);
			string boxes = PdfText(path, "-bbox");
			foreach (Match word in Regex.Matches(boxes, "xMin=\"([\\d.]+)\" yMin=\"([\\d.]+)\" xMax=\"([\\d.]+)\" yMax=\"([\\d.]+)\">(\\w+)<"))
			{
				string w = word.Groups[5].Value;
				// Only "linked" and the "text" after it may lie in a link box; the earlier "text"
				// in "Justified text" must not.
				Assert.Equal(w == "linked" || w == "text" && word.Index > boxes.IndexOf(">linked<"), Linked(rects, word, 300));
			}
		}

		[Fact]
		public void RichContentGivesTheSameWordsAndALink()
		{
			Document document = new Document();
			Page page = document.Pages.AddPage(400, 300);
			Layout.Text.Text text = NewText();
			// The markup mirrors the first test. <i> and <b> bring in the oblique and bold faces,
			// an unparsable colour still yields its word, &amp; becomes & in the URI, and <br>
			// puts "points to" on a new line.
			text.AddRichContent("Justified text wraps over <i>several</i> lines of the page, and <b>bold words</b> stay in the"
				+ " <font color=\"#ff0000\">flow</font> <font color=\"notacolor\">while</font> <u>underlined words</u> follow; water is H<sub>2</sub>O and this"
				+ " <a href=\"http://example.com/rich?a=1&amp;b=2\">linked text</a><br>points to an example site, and the last line ends short.");
			text.Measure(page.Graphics);
			text.Draw(page.Graphics);
			string path = Save(document, "layout-rich.pdf");

			string layout = PdfText(path, "-layout");
			Assert.Equal(Words(Paragraph), Words(layout));
			Assert.Matches(@"\n\s*points to", layout);
			string qdf = Tool.Qdf(path);
			Assert.Contains("/URI (http://example.com/rich?a=1&b=2)", qdf);
			// 1 0 0 rg sets the fill colour to red; it comes from the #ff0000 font tag.
			Assert.Contains("1 0 0 rg", qdf);
			Assert.NotEmpty(LinkRects(path));
			string fonts = Tool.Run("pdffonts", path);
			Assert.Contains("DejaVuSans-Bold", fonts);
			Assert.Contains("DejaVuSans-Oblique", fonts);
		}

		[Fact]
		public void CollectionsMadeWithNoRoomGrowWhenAdded()
		{
			// one entry first: with no room it throws, where an array would loop for ever
			Layout.Text.Atoms.AtomCollection atoms = new Layout.Text.Atoms.AtomCollection(0);
			atoms.Add((Layout.Text.Atoms.Atom)null);
			atoms.Add(new Layout.Text.Atoms.Atom[2]);
			Layout.Text.Blocks.BrickCollection bricks = new Layout.Text.Blocks.BrickCollection(0);
			bricks.Add((Layout.Text.Blocks.Brick)null);
			bricks.Add(new Layout.Text.Blocks.Brick[2]);
			BlockCollection blocks = new BlockCollection(0);
			blocks.Add((Block)null);
			blocks.Add(new Block[2]);
			ElementCollection elements = new ElementCollection(0);
			elements.Add((Element)null);
			elements.Add(new Element[2]);
			Layout.List.ItemCollection items = new Layout.List.ItemCollection(0);
			items.Add((Layout.List.Item)null);
			items.Add(new Layout.List.Item[2]);
			Layout.Shape.Commands.CommandCollection commands = new Layout.Shape.Commands.CommandCollection(0);
			commands.Add((Layout.Shape.Commands.Command)null);
			commands.Add(new Layout.Shape.Commands.Command[2]);
			// Each collection grew from no room to hold 1 + 2 = 3 entries, with null entries
			// counted like any other.
			Assert.Equal(new int[] { 3, 3, 3, 3, 3, 3 }, new int[] { atoms.Size, bricks.Size, blocks.Size, elements.Size, items.Size, commands.Size });
		}

		[Fact]
		public void FlowFillsAnAreaOnEachPage()
		{
			Document document = new Document();
			Page page1 = document.Pages.AddPage(300, 300);
			Page page2 = document.Pages.AddPage(300, 300);
			// The Flow holds the content. The Areas added to it are filled in the order they were
			// added.
			Flow flow = new Flow();
			flow.Style = Style(FontStyle.Regular);
			// no such font installed: System.Drawing gives a face of its own
			flow.Style.LocalFont = new Obmevel.PDF.Utils.LocalFont("No Such Family", FontStyle.Regular, 11);
			flow.Interval = 2;
			string all = "";
			for (int i = 1; i <= 30; i++)
				all += "word" + i + " ";
			flow.AddContent(all);
			// "dropped" follows the end-of-page mark. The final check compares both pages against
			// the 30 words alone, so it must not appear.
			flow.AddEOP();
			flow.AddContent("dropped");
			Area first = new Area();
			first.Left = 40;
			first.Top = 40;
			first.Width = 200;
			// The page 1 check expects exactly two lines to fit in this 45-point height with its
			// 4-point top padding.
			first.Height = 45;
			first.Paddings.Top = 4;
			Area second = new Area();
			second.Left = 40;
			second.Top = 40;
			second.Width = 120;
			second.Height = 220;
			flow.AddArea(first);
			flow.AddArea(second);
			// One Measure on page 1's Graphics lays out both areas; each area is then drawn onto
			// its own page.
			flow.Measure(page1.Graphics);
			first.Draw(page1.Graphics);
			second.Draw(page2.Graphics);
			string path = Save(document, "layout-flow.pdf");

			string text1 = PdfText(path, "-layout -f 1 -l 1");
			string text2 = PdfText(path, "-layout -f 2 -l 2");
			Assert.Equal(2, text1.Split('\n').Length);
			Assert.StartsWith("word1 ", text1);
			Assert.True(text2.Split('\n').Length > 2);
			// All 30 words must appear in order across the two pages, none lost or repeated at the
			// area break.
			Assert.Equal(Words(all), Words(text1 + " " + text2));
		}
	}
}
