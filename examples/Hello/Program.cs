/*
 * Builds a one-page PDF and saves it to the path given as the first argument. It sets the document
 * options and title, then draws shapes, a line of text, a bitmap painted in memory, a link area
 * and a bookmark straight onto the page's graphics. Next it measures and draws a justified
 * paragraph, and places a 2×3 bordered table just below it. The table's top is read from the
 * paragraph's Height only after the paragraph has been measured, and Save comes last, after
 * everything is on the page.
 */
using System.Drawing;
using Obmevel.PDF;
using Obmevel.PDF.Layout.Table;
using Obmevel.PDF.Layout.Text;

namespace Hello
{
	/// <summary>Writes hello.pdf (or the path given) with shapes, text, an image, a link, a bookmark, a paragraph and a table.</summary>
	public static class Program
	{
		public static void Main(string[] args)
		{
			string path = args.Length > 0 ? args[0] : "hello.pdf";
			Document document = new Document();
			// Document.Save reads these options when it runs: Compress gives every stream the
			// FlateDecode filter, and EmbedFonts embeds every font the document holds.
			document.Options = DocumentOption.Compress | DocumentOption.EmbedFonts;
			document.Info.Title = "Hello from Obmevel.PDF";
			Page page = document.Pages.AddPage();
			Obmevel.PDF.Graphics graphics = page.Graphics;

			// shapes
			graphics.Pen = new Pen(Color.DarkBlue, 2);
			graphics.Brush = new SolidBrush(Color.LightSkyBlue);
			graphics.FillRectangle(50, 50, 120, 60);
			graphics.Brush = new SolidBrush(Color.Orange);
			graphics.FillEllipse(200, 50, 80, 60);

			// text in a TrueType font
			graphics.Brush = new SolidBrush(Color.Black);
			graphics.Font = new System.Drawing.Font("DejaVu Sans", 18);
			graphics.DrawString(50, 130, "Hello, world");

			// an image
			Bitmap bitmap = new Bitmap(40, 40);
			// The using block disposes the painter before DrawImage reads the bitmap.
			using (System.Drawing.Graphics painter = System.Drawing.Graphics.FromImage(bitmap))
			{
				painter.Clear(Color.Green);
				painter.FillEllipse(Brushes.Yellow, 5, 5, 30, 30);
			}
			graphics.DrawImage(bitmap, 320, 50, 60, 60);

			// a link
			graphics.Font = new System.Drawing.Font("DejaVu Sans", 12);
			graphics.Brush = new SolidBrush(Color.Blue);
			graphics.DrawString(50, 165, "Visit example.com");
			graphics.StartHyperlink("https://example.com/");
			// The clickable area is given as its own rectangle with the same origin as the text,
			// and is not derived from the drawn string.
			graphics.HyperlinkArea(50, 165, 110, 14);
			graphics.EndHyperlink();

			// a bookmark
			document.Outlines.Content.Add(new Outline("Hello", new Destination(page, 0, 0), true));

			// a laid-out paragraph
			Text paragraph = new Text();
			paragraph.Left = 50;
			paragraph.Top = 200;
			paragraph.Width = 400;
			paragraph.Alignment = TextAlignment.Justify;
			paragraph.AddContent("Obmevel.PDF lays out blocks of text: this paragraph is wrapped to its width and justified, "
				+ "and the table below sizes its cells to their content.");
			paragraph.Measure(graphics);
			paragraph.Draw(graphics);

			// a table
			Table table = new Table();
			table.Left = 50;
			// With a paragraph 40 high, whose bottom is at 240, the table starts at 260, which
			// leaves the same 20-unit gap as between the paragraph's top (200) and 220.
			table.Top = 220 + paragraph.Height;
			table.Width = 400;
			table.CellBorders.Left.Width = 1;
			table.CellBorders.Top.Width = 1;
			table.CellBorders.Right.Width = 1;
			table.CellBorders.Bottom.Width = 1;
			table.CellPaddings.Left = 4;
			for (int r = 0; r < 2; r++)
			{
				Row row = table.AddRow();
				for (int c = 0; c < 3; c++)
				{
					// r and c count from zero, so the labels run from "Cell 1.1" to "Cell 2.3".
					row.AddCell().AddText().AddContent("Cell " + (r + 1) + "." + (c + 1));
				}
			}
			table.Measure(graphics);
			table.Draw(graphics);

			document.Save(path);
			System.Console.WriteLine("Wrote " + System.IO.Path.GetFullPath(path));
		}
	}
}
